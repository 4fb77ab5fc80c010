/*
 * Update for a draft's settings: numbering series, default entry type and selected cell, texts,
 * draft type, organizational unit and behaviour flags. The series, entry type and draft type ids
 * take no null because their inner types are not nullable, whereas OrganizationalUnitId and the
 * text fields can be set to null.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ChangeDraftModelUpdate : IModelUpdateContract<Draft>
    {
        public Optional<int> AppendixNumberSeriesId { get; set; }
        public Optional<int> DefaultEntryTypeId { get; set; }
        public Optional<DefaultSelectedCellKind> DefaultSelectedCell { get; set; }
        public Optional<string?> Description { get; set; }
        public Optional<string?> DisplayName { get; set; }
        public Optional<int> DraftTypeId { get; set; }
        public Optional<string?> Identifier { get; set; }
        public Optional<bool> IsAutoBookPossible { get; set; }
        public Optional<bool> IsCostDraft { get; set; }
        public Optional<bool> IsHidden { get; set; }
        public Optional<int?> OrganizationalUnitId { get; set; }
        public Optional<bool> SkipSetDraftEntriesVatTypeAutomatically { get; set; }
    }
}
