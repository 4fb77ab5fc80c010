/*
 * Requests one account group by id. PropertiesToLoad is required, so every caller must state which
 * properties to load.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using System.Diagnostics.Contracts;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAccountGroupRequest : IRequest, IPolymorphicModel
{
    public required int Id { get; set; }
    public required AccountGroupProperties PropertiesToLoad { get; set; }
}
