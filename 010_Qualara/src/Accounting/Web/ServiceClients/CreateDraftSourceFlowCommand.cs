/*
 * Command that creates a draft source flow from a required list of appendix sources, for the draft
 * named by a string identifier within a required organizational unit. The external appendix
 * reference is Optional. The result is CreateDraftSourceFlowResult.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class CreateDraftSourceFlowCommand : ICommandWithResult<CreateDraftSourceFlowResult>
    {
        public required IList<AppendixSource> Appendices { get; set; }
        public required string DraftIdentifier { get; set; }
        public Optional<ExternalAppendixReferenceModel> ExternalAppendixReference { get; set; }
        public List<IModelUpdateContract<DraftSourceFlow>> ModelUpdates { get; set; }
        public required int OrganizationalUnitId { get; set; }

        public CreateDraftSourceFlowCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<DraftSourceFlow>>();
        }
    }
}
