/*
 * Asks whether a sale order type system name Pattern is unique, with IdsToExclude listing ids to
 * leave out.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class IsSaleOrderTypeSystemNameUniqueRequest : IIsStringUniqueRequest, IHaveIdsToExcludeRequest
{
    public Optional<List<int>> IdsToExclude { get; set; }
    public required string Pattern { get; set; }
}
