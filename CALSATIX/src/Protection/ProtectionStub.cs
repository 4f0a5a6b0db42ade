/*
 * Declares an internal class in which every constructor and method has an empty body, so using the
 * type has no runtime effect.
 */
using System;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime;
namespace Protection
{
    internal class ProtectionStub
    {
        private static bool initialized;
        /// <summary>
        /// NoInlining keeps Initialize a real call that the JIT cannot fold into its callers, even
        /// though the body is empty.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public ProtectionStub()
        {
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        static ProtectionStub()
        {
        }
    }
}
