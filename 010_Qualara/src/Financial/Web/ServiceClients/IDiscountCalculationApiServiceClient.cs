/*
 * Declares the blocking discount calculation calls: one computes a DiscountCalculationResult from
 * a request, and the other reports through AreLimitsExceededResult whether limits are exceeded.
 */
using System.Net.Http;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Newtonsoft.Json;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial interface IDiscountCalculationApiServiceClient
    {
		[MustUseReturnValue]
        Response<DiscountCalculationResult> GetDiscountCalculation(GetDiscountCalculationRequest request);
		[MustUseReturnValue]
        Response<AreLimitsExceededResult> AreLimitsExceeded(AreLimitsExceededRequest request);
    }
}
