/*
 * Starts and cancels payments, in a blocking form and a Task-returning form. Every operation
 * returns only a Response around Unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// The operations of StripePaymentApiServiceClient (route "stripePayment"), which implements this contract.
/// </summary>
public interface IStripePaymentApiServiceClient
{
    /// <summary>
    /// No payment data comes back; the Response alone tells the outcome.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> CancelStripePayment(CancelStripePaymentCommand command);

    [MustUseReturnValue]
    Response<Unit> StartStripePayment(StartStripePaymentCommand command);
}

/// <summary>
/// An implementer of this interface must also provide both blocking methods.
/// </summary>
public interface IStripePaymentApiServiceAsyncClient : IStripePaymentApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<Unit>> CancelStripePaymentAsync(CancelStripePaymentCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> StartStripePaymentAsync(StartStripePaymentCommand command);
}
