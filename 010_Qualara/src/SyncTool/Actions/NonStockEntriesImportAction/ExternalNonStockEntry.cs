/*
 * Public-field records for importing non-stock entries. ExternalNonStockEntry holds the values of
 * one source line, and ExtendedNonStockEntry pairs an external reference with a NonStockEntry,
 * either of which may be null.
 */
using Qualara.Inventory.Web.ServiceClients;
using System;

namespace Qualara.SyncTool.Actions.NonStockEntriesImportAction
{
    public class ExternalNonStockEntry
    {
        public int LineNumber;

        public string OrganizationalUnit;

        /// <summary>
        /// Nullable, so a missing registration date stays distinct from any real date; SalesPrice
        /// is nullable in the same way, unlike CostPrice.
        /// </summary>
        public DateTimeOffset? RegistrationDate;

        public string ProductIdentifier;

        public decimal CostPrice;

        public decimal? SalesPrice;

        public string SupplierIdentifier;

        public string CustomerIdentifier;

        public string Description;

        public string VariantIdentifier;

        public string ProductInstanceIdentifier;

        public string ExternalReference;

        public decimal DiscountPerUnit;

        public decimal Quantity;
    }

    public class ExtendedNonStockEntry
    {
        public string? ExternalReference;

        public NonStockEntry? NonStockEntry;
    }
}
