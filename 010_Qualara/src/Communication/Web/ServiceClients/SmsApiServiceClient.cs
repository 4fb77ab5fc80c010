/*
 * Calls the SMS endpoints of the communication service through the IHttpSender held by the
 * WebClient base. Each operation comes as an async method that returns the sender's task and as a
 * sync method that posts, logs any exception at warning level and rethrows it. Both variants of an
 * operation pass the same object and the same three strings, so they must be edited together.
 */
using Qualara.Communication.Models.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Client for interacting with the SMS API service.
/// </summary>
internal class SmsApiServiceClient : WebClient<ISmsApiServiceAsyncClient>, ISmsApiServiceAsyncClient, ISmsApiServiceClient
{
  /// <summary>
  /// Only forwards its dependencies to the base class; the _httpSender and _log used below come
  /// from there.
  /// </summary>
  public SmsApiServiceClient(WebClientConfiguration config, ILog<SmsApiServiceClient> log, IHttpSender httpSender) :
    base(config, log, httpSender) { }

  /// <summary>
  /// The base class exposes the client through Service, and returning this makes this instance's
  /// own methods serve that role.
  /// </summary>
  public override ISmsApiServiceAsyncClient Service => this;

  /// <summary>
  /// Returns the sender's task without awaiting it. Exceptions therefore reach the caller when it
  /// awaits the task, and they are not logged here.
  /// </summary>
  public Task<Response<SmsMessageLogPageResult>> GetSmsLogPageAsync(GetSmsLogPageRequest request)
  {
    var task = _httpSender.PostAsync<Response<SmsMessageLogPageResult>>(request, "communication", "sms", "getSmsLogPage");

    task.ConfigureAwait(false);

    return task;
  }

  public Response<SmsMessageLogPageResult> GetSmsLogPage(GetSmsLogPageRequest request)
  {
    try
    {
      return _httpSender.Post<Response<SmsMessageLogPageResult>>(request, "communication", "sms", "getSmsLogPage");
    }
    catch (Exception exc)
    {
      // exc.ToString() logs the exception type, message and stack trace. The bare throw then
      // rethrows the same exception with its original stack for the caller.
      _log.Warn(exc.ToString());
      throw;
    }
  }

  public Task<Response<SmsStatusConfirmationKind>> RequestSmsStatusUpdatesAsync(RequestSmsStatusUpdatesCommand command)
  {
    var task = _httpSender.PostAsync<Response<SmsStatusConfirmationKind>>(command, "communication", "sms", "requestSmsStatusUpdates");

    task.ConfigureAwait(false);

    return task;
  }

  public Response<SmsStatusConfirmationKind> RequestSmsStatusUpdates(RequestSmsStatusUpdatesCommand command)
  {
    try
    {
      return _httpSender.Post<Response<SmsStatusConfirmationKind>>(command, "communication", "sms", "requestSmsStatusUpdates");
    }
    catch (Exception exc)
    {
      _log.Warn(exc.ToString());
      throw;
    }
  }

  public Task<Response<SendSmsResult>> ResendSmsMessageAsync(ResendSmsMessageCommand command)
  {
    var task = _httpSender.PostAsync<Response<SendSmsResult>>(command, "communication", "sms", "resendSmsMessage");

    task.ConfigureAwait(false);

    return task;
  }

  public Response<SendSmsResult> ResendSmsMessage(ResendSmsMessageCommand command)
  {
    try
    {
      return _httpSender.Post<Response<SendSmsResult>>(command, "communication", "sms", "resendSmsMessage");
    }
    catch (Exception exc)
    {
      _log.Warn(exc.ToString());
      throw;
    }
  }

  public Task<Response<SendSmsResult>> SendSmsMessageAsync(SendSmsMessageCommand command)
  {
    var task = _httpSender.PostAsync<Response<SendSmsResult>>(command, "communication", "sms", "sendSmsMessage");

    task.ConfigureAwait(false);

    return task;
  }

  public Response<SendSmsResult> SendSmsMessage(SendSmsMessageCommand command)
  {
    try
    {
      return _httpSender.Post<Response<SendSmsResult>>(command, "communication", "sms", "sendSmsMessage");
    }
    catch (Exception exc)
    {
      _log.Warn(exc.ToString());
      throw;
    }
  }

  /// <summary>
  /// Multi-recipient variant: it returns SendSmsOperationResult rather than the SendSmsResult of
  /// the single-message calls above.
  /// </summary>
  public Task<Response<SendSmsOperationResult>> SendSmsMessageToActorsAsync(SendSmsMessageToActorsCommand command)
  {
    var task = _httpSender.PostAsync<Response<SendSmsOperationResult>>(command, "communication", "sms", "sendSmsMessageToActors");

    task.ConfigureAwait(false);

    return task;
  }

  public Response<SendSmsOperationResult> SendSmsMessageToActors(SendSmsMessageToActorsCommand command)
  {
    try
    {
      return _httpSender.Post<Response<SendSmsOperationResult>>(command, "communication", "sms", "sendSmsMessageToActors");
    }
    catch (Exception exc)
    {
      _log.Warn(exc.ToString());
      throw;
    }
  }
}
