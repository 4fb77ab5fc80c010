/*
 * Request for all standard accounts, with an optional selection of properties to load.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAllStandardAccountsRequest : IRequest
{
    public Optional<StandardAccountProperties> PropertiesToLoad { get; set; }
}
