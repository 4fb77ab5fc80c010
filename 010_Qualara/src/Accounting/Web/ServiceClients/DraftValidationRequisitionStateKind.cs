namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// States of validation request.
    /// </summary>
    public enum DraftValidationRequisitionStateKind
    {
        /// <summary>
        /// Values start at 1 and follow declaration order.
        /// </summary>
        InProgress = 1,
        Success,
        Failed,
        Obsolete
    }
}
