/*
 * Declares one blocking call that submits an OfflineStoreSaleCommand and returns an
 * OfflineStoreSaleResult inside a Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IOfflineAppApiServiceClient
{
    [MustUseReturnValue]
    Response<OfflineStoreSaleResult> OfflineStoreSale(OfflineStoreSaleCommand command);
}
