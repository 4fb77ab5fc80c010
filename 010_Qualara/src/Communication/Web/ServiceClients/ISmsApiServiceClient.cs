/*
 * Declares the SMS service calls twice: once as blocking methods and once as Task-returning
 * methods. The second interface extends the first, so an implementation of it provides both. Each
 * call takes one command or request and returns its outcome inside a Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using System.Threading.Tasks;

namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// The operations of SmsApiServiceClient (route "sms"), which implements this contract.
/// </summary>
public interface ISmsApiServiceClient
{
    [MustUseReturnValue]
    Response<SmsMessageLogPageResult> GetSmsLogPage(GetSmsLogPageRequest request);

    /// <summary>
    /// The status request returns a bare SmsStatusConfirmationKind rather than a result object. The
    /// caller reads that enum from the Response to learn whether it got Requested or
    /// SmsProviderSettingsMissing.
    /// </summary>
    [MustUseReturnValue]
    Response<SmsStatusConfirmationKind> RequestSmsStatusUpdates(RequestSmsStatusUpdatesCommand command);

    [MustUseReturnValue]
    Response<SendSmsResult> ResendSmsMessage(ResendSmsMessageCommand command);

    /// <summary>
    /// Sending and resending share SendSmsResult, while sending to actors returns
    /// SendSmsOperationResult.
    /// </summary>
    [MustUseReturnValue]
    Response<SendSmsResult> SendSmsMessage(SendSmsMessageCommand command);

    [MustUseReturnValue]
    Response<SendSmsOperationResult> SendSmsMessageToActors(SendSmsMessageToActorsCommand command);
}

public interface ISmsApiServiceAsyncClient : ISmsApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<SmsMessageLogPageResult>> GetSmsLogPageAsync(GetSmsLogPageRequest request);

    [MustUseReturnValue]
    Task<Response<SmsStatusConfirmationKind>> RequestSmsStatusUpdatesAsync(RequestSmsStatusUpdatesCommand command);

    [MustUseReturnValue]
    Task<Response<SendSmsResult>> ResendSmsMessageAsync(ResendSmsMessageCommand command);

    [MustUseReturnValue]
    Task<Response<SendSmsResult>> SendSmsMessageAsync(SendSmsMessageCommand command);

    [MustUseReturnValue]
    Task<Response<SendSmsOperationResult>> SendSmsMessageToActorsAsync(SendSmsMessageToActorsCommand command);
}
