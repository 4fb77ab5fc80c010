namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Represents an instance without movement of type location.
    /// </summary>
    public class InstanceWithNotBookedTransfer
    {
        /// <summary>
        /// The instance display.
        /// </summary>
        public string InstanceDisplay { get; set; }

        /// <summary>
        /// The OUId where the instance is available.
        /// </summary>
        public int OuIdNotBookedIn { get; set; }
    }
}
