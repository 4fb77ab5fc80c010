/*
 * Describes a request to create a stock draft and is answered with an int. Nearly every setting is
 * required, including Kind, AppendixNumberSeriesId and the accounting, VAT, negative stock and
 * auto-book flags. Only AccountingDraftIdentifier and OrganizationalUnitId are Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateStockDraftCommand : ICommandWithResult<int>
    {
        /// <summary>
        /// ModelUpdates starts empty; it is the only member that is neither required nor Optional.
        /// </summary>
        public CreateStockDraftCommand()
        {
            ModelUpdates = new System.Collections.Generic.List<IModelUpdateContract<StockDraft>>();
        }

        public Optional<string> AccountingDraftIdentifier { get; set; }
        public required int AppendixNumberSeriesId { get; set; }
        public required string Description { get; set; }
        public required string DisplayName { get; set; }
        /// <summary>
        /// EndDate and StartDate are required yet nullable: each must be assigned in the
        /// initializer, though null is an accepted value.
        /// </summary>
        public required System.DateTimeOffset? EndDate { get; set; }
        public required bool GenerateAccountingEntries { get; set; }
        public required bool IsAutoBookPossible { get; set; }
        public required bool IsExemptVat { get; set; }
        public required bool IsNegativeStockAllowed { get; set; }
        public required StockDraftKind Kind { get; set; }
        public System.Collections.Generic.List<IModelUpdateContract<StockDraft>> ModelUpdates { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }
        public required System.DateTimeOffset? StartDate { get; set; }
    }
}
