using System.Collections.Generic;

using Qualara.Inventory.Web.ServiceClients;
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Result of collecting a sales order: a code plus the reasons collecting was aborted.
    /// </summary>
    public class CollectSalesOrderResult
    {

        public CollectSalesOrderResultCode Code { get; set; }

        ///<summary> Collecting is aborted if all OUs are not setup for stock transfer between them! </summary>
        public IList<int> OrganizationalUnitIdsWithMissingSetupForStockTransfer { get; set; }

        ///<summary> Consists of InvoiceItemId and stockitemid and quantity needed
        ///  Collecting is aborted if all stock items are not available! </summary>
        public IList<TransferEntryDescriptor> StockItemsWithMissingStock { get; set; }

        /// <summary>
        /// Both lists start empty, so readers can enumerate them without a null check when nothing
        /// was missing.
        /// </summary>
        public CollectSalesOrderResult()
        {
           OrganizationalUnitIdsWithMissingSetupForStockTransfer = new List<int>();
           StockItemsWithMissingStock = new List<TransferEntryDescriptor>();
        }
    }
}
