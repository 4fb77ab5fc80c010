/*
 * Fetches integration settings for one accounting metadata record, given by its required id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetEconomicIntegrationSettingsForAccountingMetadataRecordRequest : IRequest
    {
        public required int MetadataRecordId { get; set; }
    }
}
