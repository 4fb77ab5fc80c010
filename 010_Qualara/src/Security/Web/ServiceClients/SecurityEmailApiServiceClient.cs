/*
 * Client for a single security-email command that reports a processed send-email requisition,
 * offered as a blocking call and a task-returning call. Both post the command through the shared
 * HTTP sender to the same three route strings and expect a Response<Unit>, which carries no
 * payload beyond success or failure. Only the blocking call catches exceptions, logging them as
 * warnings and rethrowing.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;

namespace Qualara.Security.Web.ServiceClients
{
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Instantiated by injection")]
  internal class SecurityEmailApiServiceClient : WebClient<ISecurityEmailApiServiceAsyncClient>, ISecurityEmailApiServiceAsyncClient, ISecurityEmailApiServiceClient
  {
    public SecurityEmailApiServiceClient(WebClientConfiguration config, ILog<SecurityEmailApiServiceClient> log,
      IHttpSender httpSender) : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// Returns itself, because the class implements the async interface that the base is typed on.
    /// </summary>
    public override ISecurityEmailApiServiceAsyncClient Service => this;

    /// <summary>
    /// When <see cref="SecurityEmailSent" /> event is processed, it will notify approval email requestor if the email was sent.
    /// </summary>

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Task<Response<Unit>> NotifySendEmailRequisitionProcessedAsync(NotifySendEmailRequisitionProcessedCommand command)
    {
      // The task is returned without being awaited and without a catch, so this variant writes no
      // warning on failure.
      var task = _httpSender.PostAsync<Response<Unit>>(command, "security", "securityEmail", "notifySendEmailRequisitionProcessed");
      task.ConfigureAwait(false);
      return task;
    }

    /// <summary>
    /// When <see cref="SecurityEmailSent" /> event is processed, it will notify approval email requestor if the email was sent.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Response<Unit> NotifySendEmailRequisitionProcessed(NotifySendEmailRequisitionProcessedCommand command)
    {
      try
      {
        return _httpSender.Post<Response<Unit>>(command, "security", "securityEmail", "notifySendEmailRequisitionProcessed");
      }
      catch (Exception e)
      {
        // Records the exception text, then rethrows it unchanged so callers still see the failure.
        _log.Warn(e.ToString());
        throw;
      }
    }
  }
}
