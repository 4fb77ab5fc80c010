/*
 * Pairs two product instances that share a serial number, as a source and a target, each with its
 * object and its identifier string.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductInstancesWithSameSerialNumberPair
    {
        #region Public properties

        public string SerialNumber { get; set; }

        public ProductInstance SourceProductInstance { get; set; }

        public string SourceProductInstanceIdentifier { get; set; }

        public ProductInstance TargetProductInstance { get; set; }

        public string TargetProductInstanceIdentifier { get; set; }

        #endregion
    }
}
