using PriraVik;

namespace JMDLogic
{
    /// <summary>
    /// Error codes of the WG box update reply (error_code of BradeVikUpgradeEntity).
    /// </summary>
    public static class ErrorType
    {
        public const ZALDANOErrorCode UpdateWG610 = (ZALDANOErrorCode)610;
        public const ZALDANOErrorCode UpdateWG611 = (ZALDANOErrorCode)611;
        public const ZALDANOErrorCode UpdateWG612 = (ZALDANOErrorCode)612;
        public const ZALDANOErrorCode UpdateWG613 = (ZALDANOErrorCode)613;
    }
}
