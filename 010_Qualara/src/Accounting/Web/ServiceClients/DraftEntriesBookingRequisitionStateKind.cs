namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// States of booking operations.
    /// </summary>
    public enum DraftEntriesBookingRequisitionStateKind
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
