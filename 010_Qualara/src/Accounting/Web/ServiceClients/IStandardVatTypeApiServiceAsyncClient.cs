/*
 * Declares the awaitable standard VAT type client, which extends the blocking interface. It adds
 * Task versions of the list-all lookup, returned as a List, and the single lookup, returned in
 * GetResult.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IStandardVatTypeApiServiceAsyncClient : IStandardVatTypeApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<List<StandardVatType>>> GetAllStandardVatTypesAsync(GetAllStandardVatTypesRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<StandardVatType>>> GetStandardVatTypeAsync(GetStandardVatTypeRequest request);
    }
}
