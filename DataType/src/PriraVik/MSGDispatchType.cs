using System;

namespace PriraVik
{
    /// <summary>
    /// The channel a plug-in sends its messages to the host through.
    /// </summary>
    public class MSGDispatchType
    {
        public Action<MSGType, object> dispatch_func;

        public MSGDispatchType(Action<MSGType, object> func)
        {
            dispatch_func = func;
        }
    }
}
