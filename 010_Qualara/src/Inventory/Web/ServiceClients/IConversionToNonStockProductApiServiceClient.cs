/*
 * Synchronous client with one call that returns the requisitions for conversion to a non-stock
 * product as an IList inside a Response.
 */
using System.Collections.Generic;
using System.Text.Json;

using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Streams;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface IConversionToNonStockProductApiServiceClient
    {
        [MustUseReturnValue]
        Response<IList<ConvertToNonStockProductRequisition>> GetConvertToNonStockProductRequisitions(GetConvertToNonStockProductRequisitionsRequest request);
    }
}
