/*
 * Covers starting and cancelling a payment and performing a settlement. The base interface holds
 * the blocking forms and the derived interface adds Task-returning twins.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// The operations of FlatpayPaymentApiServiceClient (route "flatpayPayment"), which implements this contract.
/// </summary>
public interface IFlatpayPaymentApiServiceClient
{
    /// <summary>
    /// Cancel and start return only a Response around Unit.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> CancelFlatpayPayment(CancelFlatpayPaymentCommand command);

    /// <summary>
    /// Only the settlement returns data of its own, a PerformFlatpaySettlementResult.
    /// </summary>
    [MustUseReturnValue]
    Response<PerformFlatpaySettlementResult> PerformFlatpaySettlement(PerformFlatpaySettlementCommand command);

    [MustUseReturnValue]
    Response<Unit> StartFlatpayPayment(StartFlatpayPaymentCommand command);
}

/// <summary>
/// Extends the blocking contract, so an implementer provides all six methods.
/// </summary>
public interface IFlatpayPaymentApiServiceAsyncClient : IFlatpayPaymentApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<Unit>> CancelFlatpayPaymentAsync(CancelFlatpayPaymentCommand command);

    [MustUseReturnValue]
    Task<Response<PerformFlatpaySettlementResult>> PerformFlatpaySettlementAsync(PerformFlatpaySettlementCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> StartFlatpayPaymentAsync(StartFlatpayPaymentCommand command);
}
