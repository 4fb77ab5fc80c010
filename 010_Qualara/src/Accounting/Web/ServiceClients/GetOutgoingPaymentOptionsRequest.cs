/*
 * Request with two Optional integer-list properties, Ids and IdsToExclude. Neither is required, so
 * a caller may set either, both or none.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetOutgoingPaymentOptionsRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public Optional<System.Collections.Generic.IList<int>> Ids { get; set; }
    public Optional<System.Collections.Generic.IList<int>> IdsToExclude { get; set; }
}
