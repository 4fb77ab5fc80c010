/*
 * Describes a metadata record by id, system name and display name, with modification info for its
 * creation and last update. The debugger shows its Id and SystemName.
 */
using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    [DebuggerDisplay($"StockMetadataRecord Id={{{nameof(Id)}}} SystemName={{{nameof(SystemName)}}}")]
    public class StockMetadataRecord
    {
        public ModificationInfo CreatedInfo { get; set; } = default!;

        public string DisplayName { get; set; } = default!;

        public int Id { get; set; }

        public string SystemName { get; set; } = default!;

        public ModificationInfo UpdatedInfo { get; set; } = default!;
    }
}
