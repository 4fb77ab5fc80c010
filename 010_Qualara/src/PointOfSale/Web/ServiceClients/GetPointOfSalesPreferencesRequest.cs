/*
 * Request for point of sale preferences, optionally scoped by a LevelId taken from the
 * ApplicationBuilder service clients.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;
using Qualara.ApplicationBuilder.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class GetPointOfSalesPreferencesRequest :
    IRequest,
    IPolymorphicModel
{
    public ApiContract.Optional<LevelId> LevelId { get; set; }
}
