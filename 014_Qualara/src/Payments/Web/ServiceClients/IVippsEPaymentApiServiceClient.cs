/*
 * Covers the life of an e-payment: create, capture, cancel and register a refund. It also reads
 * event log entries and fetches payments by ids. Each operation has a blocking form and a
 * Task-returning twin in the derived interface.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// The operations of VippsEPaymentApiServiceClient (route "vippsEPayment"), which implements this contract.
/// </summary>
public interface IVippsEPaymentApiServiceClient
{
    /// <summary>
    /// Cancel, capture and create each return their own result type, not Unit.
    /// </summary>
    [MustUseReturnValue]
    Response<CancelVippsEPaymentResult> CancelVippsEPayment(CancelVippsEPaymentCommand command);

    [MustUseReturnValue]
    Response<CaptureVippsEPaymentResult> CaptureVippsEPayment(CaptureVippsEPaymentCommand command);

    [MustUseReturnValue]
    Response<CreateVippsEPaymentResult> CreateVippsEPayment(CreateVippsEPaymentCommand command);

    /// <summary>
    /// The log entries come as one IList wrapped in a GetResult, not as a GetListResult.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<IList<VippsEPaymentEventLogEntry>>> GetVippsEPaymentEventLogEntries(GetVippsEPaymentEventLogEntriesRequest request);

    /// <summary>
    /// The payments come as a List of KeyedResult, each entry keyed by an int.
    /// </summary>
    [MustUseReturnValue]
    Response<List<KeyedResult<int, VippsEPayment>>> GetVippsEPaymentsByIds(GetVippsEPaymentsByIdsRequest request);

    /// <summary>
    /// The command type is RegisterVippsEPaymentRefundCommand and the result type is
    /// RegisterVippsEPaynmentRefundResult; callers must use the names exactly as written.
    /// </summary>
    [MustUseReturnValue]
    Response<RegisterVippsEPaynmentRefundResult> RegisterVippsEPaymentRefund(RegisterVippsEPaymentRefundCommand command);
}

/// <summary>
/// Extends the blocking contract, so an implementer provides all twelve methods.
/// </summary>
public interface IVippsEPaymentApiServiceAsyncClient : IVippsEPaymentApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CancelVippsEPaymentResult>> CancelVippsEPaymentAsync(CancelVippsEPaymentCommand command);

    [MustUseReturnValue]
    Task<Response<CaptureVippsEPaymentResult>> CaptureVippsEPaymentAsync(CaptureVippsEPaymentCommand command);

    [MustUseReturnValue]
    Task<Response<CreateVippsEPaymentResult>> CreateVippsEPaymentAsync(CreateVippsEPaymentCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<IList<VippsEPaymentEventLogEntry>>>> GetVippsEPaymentEventLogEntriesAsync(GetVippsEPaymentEventLogEntriesRequest request);

    [MustUseReturnValue]
    Task<Response<List<KeyedResult<int, VippsEPayment>>>> GetVippsEPaymentsByIdsAsync(GetVippsEPaymentsByIdsRequest request);

    [MustUseReturnValue]
    Task<Response<RegisterVippsEPaynmentRefundResult>> RegisterVippsEPaymentRefundAsync(RegisterVippsEPaymentRefundCommand command);
}
