/*
 * Holds the data gathered for one transfer, with no logic of its own: the stock transfer entries;
 * customer and supplier actors with their organizational units, identifiers and product infos;
 * cost and invoice amounts; a date range; and invoice keys.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.InternalTransferImportAction
{
	public class TransferInfo
	{
		public List<StockTransferEntry> Entries { get; set; }
        public Qualara.Actors.Web.ServiceClients.Actor Customer { get; set; }
		public ProductInfo CustomerProductInfo { get; set; }
		public ProductInfo CustomerTextProductInfo { get; set; }
		public ProductInfo SupplierProductInfo { get; set; }
		public ProductInfo SupplierTextProductInfo { get; set; }
        /// <summary>
        /// All are plain settable properties with no validation. Reference-typed ones stay null and
        /// amounts stay zero until a caller assigns them.
        /// </summary>
        public decimal CostPrice { get; set; }
        public decimal InvoiceAmountExVat { get; set; }
        public string CustomerIdentifier { get; set; }
        public string SupplierIdentifier { get; set; }

        public Qualara.Actors.Web.ServiceClients.Actor Supplier { get; set; }
        public DateTimeOffset MinDate { get; set; }
        public DateTimeOffset MaxDate { get; set; }
        public OrganizationalUnit CustomerOrganizationalUnit { get; set; }
        public OrganizationalUnit SupplierOrganizationalUnit { get; set; }

		public string InvoiceKey { get; set; }
		public string PurchaseInvoiceKey { get; set; }
        public decimal InvoiceAmountWithVat { get; set; }
	}
}
