/*
 * Request asking whether a cash register display name pattern is unique, optionally skipping the
 * listed ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class IsCashRegisterDisplayNameUniqueRequest 
    : IIsStringUniqueRequest
{
    public Optional<List<int>> IdsToExclude { get; set; }

    public required string Pattern { get; set; }
}
