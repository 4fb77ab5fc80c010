/*
 * Summarises a stock draft by id, display name, kind, metadata record and optional organizational
 * unit. Flags record whether it is deleted, whether auto booking is possible and whether zero or
 * negative entry counts are allowed.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockDraftDescriptor
    {
        public string DisplayName { get; set; } = default!;

        public int Id { get; set; }

        public bool IsAutoBookPossible { get; set; }

        public bool IsDeleted { get; set; }

        public bool IsNegativeCountInEntryAllowed { get; set; }

        public bool IsZeroCountInEntryAllowed { get; set; }

        public StockDraftKind Kind { get; set; }

        public int MetadataRecordId { get; set; }

        public int? OrganizationalUnitId { get; set; }
    }
}
