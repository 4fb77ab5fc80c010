/*
 * Holds a single update operation for model pricing, in a blocking form and in a Task-returning
 * form.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Ai.Web.ServiceClients;

/// <summary>
/// The operations of AnthropicModelPricingApiServiceClient (route "anthropicModelPricing"), which implements this contract.
/// </summary>
public interface IAnthropicModelPricingApiServiceClient
{
    /// <summary>
    /// Returns only the Response around Unit; no pricing data comes back.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> UpdateAnthropicModelPricing(UpdateAnthropicModelPricingCommand command);
}

/// <summary>
/// Extending the blocking interface makes an implementer supply both forms.
/// </summary>
public interface IAnthropicModelPricingApiServiceAsyncClient : IAnthropicModelPricingApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<Unit>> UpdateAnthropicModelPricingAsync(UpdateAnthropicModelPricingCommand command);
}
