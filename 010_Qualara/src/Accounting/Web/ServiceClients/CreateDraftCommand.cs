/*
 * Command that creates a draft and returns an int. It links an appendix number series and a draft
 * type by id, sets the default selected cell kind and takes a string Identifier. Only the
 * organizational unit is Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class CreateDraftCommand : ICommandWithResult<int>
    {
        public required int AppendixNumberSeriesId { get; set; }
        public required DefaultSelectedCellKind DefaultSelectedCell { get; set; }
        public required string DisplayName { get; set; }
        public required int DraftTypeId { get; set; }
        public required string Identifier { get; set; }
        public List<IModelUpdateContract<Draft>> ModelUpdates { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }

        public CreateDraftCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<Draft>>();
        }
    }
}
