/*
 * Command that creates integration settings tied to a metadata record, with a company id and a
 * tenant id held as strings. It implements both ICommandWithResult and IMayDependOnInputCommand
 * over the same CreateResult type.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class CreateBCMicrosoftCloudIntegrationSettingsCommand : ICommandWithResult<CreateResult>, IMayDependOnInputCommand<CreateResult>
    {
        public required string CompanyId { get; set; }
        public required int MetadataRecordId { get; set; }
        public List<IModelUpdateContract<BCMicrosoftCloudIntegrationSettings>> ModelUpdates { get; set; }
        public required string TenantId { get; set; }

        /// <summary>
        /// ModelUpdates starts as an empty list.
        /// </summary>
        public CreateBCMicrosoftCloudIntegrationSettingsCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<BCMicrosoftCloudIntegrationSettings>>();
        }
    }
}
