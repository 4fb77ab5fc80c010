/*
 * Declares the single blocking preferences update, whose Response<Unit> carries only the outcome;
 * the async client interface extends this contract.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IPointOfSalePreferencesApiServiceClient
{
    [MustUseReturnValue]
    Response<Unit> UpdatePointOfSalePreferences(UpdatePointOfSalePreferencesCommand command);
}
