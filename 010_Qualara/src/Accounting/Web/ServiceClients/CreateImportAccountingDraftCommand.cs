/*
 * Command that creates an import accounting draft from a required display name and
 * ImportAccountingDraftMode, with optional model updates, and returns a CreateResult.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class CreateImportAccountingDraftCommand : ICommandWithResult<CreateResult>
    {
        public required string DisplayName { get; set; }
        public required ImportAccountingDraftMode Mode{ get; set; }
        public List<IModelUpdateContract<ImportAccountingDraft>> ModelUpdates { get; set; }

        /// <summary>
        /// ModelUpdates starts empty, so it is non-null unless a caller reassigns it.
        /// </summary>
        public CreateImportAccountingDraftCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<ImportAccountingDraft>>();
        }
    }
}
