/*
 * Declares the blocking shipping API calls, each taking one request or command and returning
 * Response<T>; IShippingApiServiceAsyncClient extends this interface.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;
using System.Collections.Generic;

namespace Qualara.Financial.Web.ServiceClients
{
    public interface IShippingApiServiceClient
    {
        [MustUseReturnValue]
        Response<CreateShipmentResult> CreateShipment(CreateShipmentCommand command);
        /// <summary>
        /// Returns a bare int inside Response&lt;int&gt; rather than a CreateResult.
        /// </summary>
        [MustUseReturnValue]
        Response<int> CreateShippingMethod(CreateShippingMethodCommand command);
        [MustUseReturnValue]
        Response<Unit> DeleteShippingMethod(DeleteShippingMethodCommand command);
        /// <summary>
        /// A single label comes back in GetResult&lt;ShipmentLabel&gt;, while the next method
        /// returns a ShipmentLabelPageResult for a page of labels.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<ShipmentLabel>> GetShipmentLabel(GetShipmentLabelRequest request);
        [MustUseReturnValue]
        Response<ShipmentLabelPageResult> GetShipmentLabelPage(GetShipmentLabelPageRequest request);
        [MustUseReturnValue]
        Response<ShipmentPageResult> GetShipmentPage(GetShipmentPageRequest request);
        [MustUseReturnValue]
        Response<GetResult<ShippingMethod>> GetShippingMethod(GetShippingMethodRequest request);
        [MustUseReturnValue]
        Response<List<ShippingMethod>> GetShippingMethods(GetShippingMethodsRequest request);
        /// <summary>
        /// Printing a label is a command with its own PrintSaleOrderShippingLabelResult, unlike the
        /// Unit results of the shipping method commands.
        /// </summary>
        [MustUseReturnValue]
        Response<PrintSaleOrderShippingLabelResult> PrintSaleOrderShippingLabel(PrintSaleOrderShippingLabelCommand command);
        [MustUseReturnValue]
        Response<Unit> SetShippingMethodDefault(SetShippingMethodDefaultCommand command);
        [MustUseReturnValue]
        Response<Unit> UpdateShippingMethod(UpdateShippingMethodCommand command);
    }
}
