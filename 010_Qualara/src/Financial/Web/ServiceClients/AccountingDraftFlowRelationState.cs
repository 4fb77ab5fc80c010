namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    ///     Ein Zustand einer Beziehung zwischen dem Auftrag und der Finanzübersicht.
    /// </summary>
    public enum AccountingDraftFlowRelationState
    {
        /// <summary>
        /// States start at 1, so a default zero value is not Submitted.
        /// </summary>
        Submitted = 1,
        Succeeded,
        Failed
    }
}
