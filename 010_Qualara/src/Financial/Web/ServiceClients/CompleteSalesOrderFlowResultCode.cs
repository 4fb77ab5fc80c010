namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Values are numbered in the order listed from 1, so inserting a member shifts every value
    /// after it.
    /// </summary>
    public enum CompleteSalesOrderFlowResultCode
    {
        /// <summary>
        /// The Failed values name the step of the flow that stopped the whole completion.
        /// </summary>
        Success = 1,
        FailedToDispatch,
        FailedToApplyDispatch,
        FailedToInvoice,
        FailedToBookInvoice,
        SalesOrderNotExists,
        AlreadyPartlyDispatched,
        AlreadyInvoiced,
        NoDispatchToApply,
        MultipleDispatchesCoverSalesOrder,

        /// <summary>
        ///     Beim SalesOrder dem Verkaufsauftrag wurde keine Rechnung angelegt weil es sich <seealso cref="CalculationKind.Exclusive" />
        ///     handelt
        ///     und deswegen es gibt mehrere IDispatched-Belege dazu. Diese Fehler kommt hier weil es sich nicht um Belege handelt,
        ///     sondern
        ///     um vollständigen Verkaufsauftrag.
        /// </summary>
        DispatchCoversNotOnlySalesOrderInQuestion,

        /// <summary>
        ///     Beim SalesOrder dem Verkaufsauftrag wurde keine Rechnung angelegt weil es sich <seealso cref="CalculationKind.Exclusive" />
        ///     handelt
        ///     und deswegen es gibt mehrere IDispatched-Belege dazu. Diese Fehler kommt hier weil es sich nicht um Belege handelt,
        ///     sondern
        ///     um vollständigen Verkaufsauftrag.
        /// </summary>
        InvoiceCoversNotOnlySalesOrderInQuestion,
        /// <summary>
        /// These values follow the two documented ones, so their numbers depend on everything
        /// declared above them.
        /// </summary>
        MultipleInvoicesCoverSalesOrder,
        NoInvoiceToBook,
        SalesOrderNotInProgress,
        /// <summary>
        /// The metadata checks fail the flow when the documents involved use different records.
        /// </summary>
        DifferentAccountingMetadataRecordsUsed,
        DifferentStockMetadataRecordsUsed
    }
}
