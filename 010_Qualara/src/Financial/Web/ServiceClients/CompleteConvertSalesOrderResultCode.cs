namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Codes start at 1, so a default zero value never reads as Success.
    /// </summary>
    public enum CompleteConvertSalesOrderResultCode
    {
        Success = 1,
        SalesOrderNotExists,

        /// <summary>
        ///     Die <see cref="Entities.FinancialSalesOrder" /> befindet sich im falschen Status.
        /// </summary>
        SalesOrderIsIncorrectState
    }
}
