/*
 * Result of handling a sold notification. It pairs a product instance id with the result code
 * reported for that instance.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    ///     Application model of <see cref="Qualara.Inventory.Model.ProductInstanceSoldNotificationResult" />
    /// </summary>
    public class ProductInstanceSoldNotificationResult
    {
        #region Instantiation

        #endregion

        #region Public properties

        public int ProductInstanceId { get; set; }

        public ProductInstanceSoldNotificationResultCode ResultCode { get; set; }

        #endregion
    }
}
