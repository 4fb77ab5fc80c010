/*
 * Notice that a product instance's sale was cancelled. It gives both the original sale time and
 * the cancellation time, with an optional reference to the cancelling stock entry and an optional
 * external reference.
 */
using Qualara.Core.Contract.Api;
using Qualara.Inventory.Web.ServiceClients;
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductInstanceSaleCancelledNotification
    {
        #region Public properties

        public DateTimeOffset CancelledAt { get; set; }

        public Optional<ExternalStockEntryReference> CancellingEntryReference { get; set; }

        public Optional<ExternalEntityReference> ExternalReference { get; set; }

        public int ProductInstanceId { get; set; }

        public DateTimeOffset SoldAt { get; set; }

        #endregion
    }
}
