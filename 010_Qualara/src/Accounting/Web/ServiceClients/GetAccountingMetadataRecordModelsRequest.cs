/*
 * Request for all metadata record models, whose only field is an optional choice of properties to
 * load.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAccountingMetadataRecordModelsRequest : IRequest
{
    public Optional<AccountingMetadataRecordModelProperties> PropertiesToLoad { get; set; }
}
