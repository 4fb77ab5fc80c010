/*
 * Request for all accounts with sums, optionally limited by a balance date range, by a metadata
 * record and by several organizational units.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAllAccountsWithSumsRequest : IRequest
{
    public Optional<Range<DateTimeOffset>> BalanceDateRange { get; set; }

    public Optional<int> MetadataRecordId { get; set; }

    public Optional<IList<int>> OrganizationalUnitIds { get; set; }
}
