/*
 * Request carrying one required integer MetadataRecordId, which the compiler forces callers to
 * set.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class GetInventioItIntegrationSettingsForAccountingMetadataRecordRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public required int MetadataRecordId { get; set; }
}
