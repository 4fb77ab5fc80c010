/*
 * Request with two Optional integer-list properties, Ids and IdsToExclude. Neither is required, so
 * callers may set any combination.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetPaymentTermsRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public Optional<System.Collections.Generic.IList<int>> Ids { get; set; }
    public Optional<System.Collections.Generic.IList<int>> IdsToExclude { get; set; }
}
