/*
 * Common set of properties for an allocate or reserve request. Operator, organizational unit,
 * product location, source unit and the stock item are plain members that must always be given.
 * Every other member is wrapped in Optional, so a caller can leave it unset.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface IAllocateReserveSourceBase
    {
        Optional<ExternalStockEntryReference> CreditNoteExternalReference { get; set; }

        /// <summary>
        /// CustomerActorId and FinancialDate wrap nullable types, so null is itself a value the
        /// Optional can hold, separate from leaving it unset.
        /// </summary>
        Optional<int?> CustomerActorId { get; set; }

        Optional<string> Description { get; set; }

        Optional<decimal> DiscountPerUnit { get; set; }

        Optional<ExternalStockEntryReference> ExternalReference { get; set; }

        Optional<System.DateTimeOffset?> FinancialDate { get; set; }

        Optional<bool> IncludeInDbOverride { get; set; }

        Optional<bool> IncludeInRevenueOverride { get; set; }

        Optional<bool> IsInstancePurchase { get; set; }

        int OperatorId { get; set; }

        int OrganizationalUnitId { get; set; }

        /// <summary>
        /// OriginalOperatorId is optional, unlike the required OperatorId above.
        /// </summary>
        Optional<int> OriginalOperatorId { get; set; }

        int ProductLocationId { get; set; }

        int SourceOrganizationalUnitId { get; set; }

        Optional<System.DateTimeOffset> StockDate { get; set; }

        /// <summary>
        /// StockItem is the only member of a non-primitive, non-wrapped type.
        /// </summary>
        StockItem StockItem { get; set; }
    }
}
