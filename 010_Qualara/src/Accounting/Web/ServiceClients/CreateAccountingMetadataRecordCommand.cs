/*
 * Command that creates an accounting metadata record from a required display name and system name,
 * plus extra model updates, and returns a CreateResult.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class CreateAccountingMetadataRecordCommand : ICommandWithResult<CreateResult>
    {
        public required string DisplayName { get; set; }
        public List<IModelUpdateContract<AccountingMetadataRecord>> ModelUpdates { get; set; }
        public required string SystemName { get; set; }

        /// <summary>
        /// ModelUpdates starts empty, so it is non-null unless a caller assigns null.
        /// </summary>
        public CreateAccountingMetadataRecordCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<AccountingMetadataRecord>>();
        }
    }
}
