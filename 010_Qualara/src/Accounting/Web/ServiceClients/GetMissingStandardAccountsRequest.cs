/*
 * Request whose single property, MetadataRecordId, is an Optional integer that is not required, so
 * callers may leave it unset.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetMissingStandardAccountsRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public Optional<int> MetadataRecordId { get; set; }
}
