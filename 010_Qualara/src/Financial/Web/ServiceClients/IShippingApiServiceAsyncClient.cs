/*
 * Adds Task-returning forms of the shipping calls to IShippingApiServiceClient, which it extends,
 * so an implementation supplies each operation both ways. The calls create shipments, print sales
 * order shipping labels, and page through shipments and labels. They also manage shipping methods:
 * create, read one, list, update, delete and set the default.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients
{
    public interface IShippingApiServiceAsyncClient : IShippingApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<CreateShipmentResult>> CreateShipmentAsync(CreateShipmentCommand command);
        /// <summary>
        /// Creating a shipping method resolves to a bare int in Response&lt;int&gt;, not the
        /// CreateResult used elsewhere for creation.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<int>> CreateShippingMethodAsync(CreateShippingMethodCommand command);
        [MustUseReturnValue]
        Task<Response<Unit>> DeleteShippingMethodAsync(DeleteShippingMethodCommand command);
        [MustUseReturnValue]
        Task<Response<GetResult<ShipmentLabel>>> GetShipmentLabelAsync(GetShipmentLabelRequest request);
        [MustUseReturnValue]
        Task<Response<ShipmentLabelPageResult>> GetShipmentLabelPageAsync(GetShipmentLabelPageRequest request);
        [MustUseReturnValue]
        Task<Response<ShipmentPageResult>> GetShipmentPageAsync(GetShipmentPageRequest request);
        [MustUseReturnValue]
        Task<Response<GetResult<ShippingMethod>>> GetShippingMethodAsync(GetShippingMethodRequest request);
        /// <summary>
        /// The list comes back as a concrete List&lt;ShippingMethod&gt; rather than an IList.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<List<ShippingMethod>>> GetShippingMethodsAsync(GetShippingMethodsRequest request);
        [MustUseReturnValue]
        Task<Response<PrintSaleOrderShippingLabelResult>> PrintSaleOrderShippingLabelAsync(PrintSaleOrderShippingLabelCommand command);
        [MustUseReturnValue]
        Task<Response<Unit>> SetShippingMethodDefaultAsync(SetShippingMethodDefaultCommand command);
        [MustUseReturnValue]
        Task<Response<Unit>> UpdateShippingMethodAsync(UpdateShippingMethodCommand command);
    }
}
