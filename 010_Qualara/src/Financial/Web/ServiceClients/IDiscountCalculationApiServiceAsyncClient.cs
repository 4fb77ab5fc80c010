/*
 * Provides awaitable versions of the discount calculation and the limits check by extending
 * IDiscountCalculationApiServiceClient, and each returns its typed result inside a Response
 * wrapped in a Task.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial interface IDiscountCalculationApiServiceAsyncClient : IDiscountCalculationApiServiceClient
    {
		[MustUseReturnValue]
        Task<Response<DiscountCalculationResult>> GetDiscountCalculationAsync(GetDiscountCalculationRequest request);
		[MustUseReturnValue]
        Task<Response<AreLimitsExceededResult>> AreLimitsExceededAsync(AreLimitsExceededRequest request);
	}
}
