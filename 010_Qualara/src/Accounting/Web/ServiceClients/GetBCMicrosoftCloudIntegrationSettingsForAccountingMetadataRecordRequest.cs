/*
 * Request for BCMicrosoftCloud integration settings of one required metadata record Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetBCMicrosoftCloudIntegrationSettingsForAccountingMetadataRecordRequest : IRequest
{
    public required int MetadataRecordId { get; set; }
}
