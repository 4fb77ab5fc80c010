/*
 * Request carrying a required account Id and an optional list of usage kinds to check against it.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAccountUsageRequest : IRequest
{
    public required int Id { get; set; }

    public Optional<IList<AccountUsageKind>> UsagesToCheck { get; set; }
}
