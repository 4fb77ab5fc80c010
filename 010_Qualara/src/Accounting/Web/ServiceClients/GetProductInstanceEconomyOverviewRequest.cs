/*
 * Request keyed by a required ProductInstanceId. It has two Optional filters that are not
 * required: a Range over nullable DateTimeOffset, and a list of organizational unit ids.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetProductInstanceEconomyOverviewRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public Optional<Qualara.Core.Contract.Api.Range<System.DateTimeOffset?>> FinancialDate { get; set; }
    public Optional<System.Collections.Generic.IList<int>> OrganizationalUnitIds { get; set; }
    public required int ProductInstanceId { get; set; }
}
