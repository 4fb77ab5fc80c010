namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Represents the multiple <see cref="DataExistenceResult" /> which are necessary to proof that the instance does not belong to reservation, rental or failure.
    /// </summary>
    public class InstanceCanBeRentedCheckResult
    {
        /// <summary>
        /// Single code summarising the reservation, rental and failure checks on the instance.
        /// </summary>
        public InstanceCanBeRentedCheckResultCode Code { get; set; }
    }
}
