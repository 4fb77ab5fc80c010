/*
 * Adds a task-returning preferences update on top of the inherited blocking contract, so
 * implementers supply both forms; the update yields Response<Unit>, which carries no payload.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IPointOfSalePreferencesApiServiceAsyncClient : IPointOfSalePreferencesApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<Unit>> UpdatePointOfSalePreferencesAsync(UpdatePointOfSalePreferencesCommand command);
}
