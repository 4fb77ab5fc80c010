/*
 * Exposes one server command, resetting the accessible organizational-unit projections, as both a
 * blocking call and a task-returning call over an injected HTTP sender. Both variants post the
 * command with the same three route strings and expect a Response<Unit>. Only the blocking variant
 * catches failures, logging them before rethrowing. Service hands back the instance itself, so
 * calls the base WebClient makes through it land on these same methods.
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
  internal class AccessibleOuApiServiceClient : WebClient<IAccessibleOuApiServiceAsyncClient>, IAccessibleOuApiServiceAsyncClient, IAccessibleOuApiServiceClient
  {
    public AccessibleOuApiServiceClient(WebClientConfiguration config, ILog<AccessibleOuApiServiceClient> log,
      IHttpSender httpSender) : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// Returns this object, since it already implements the async interface that the base class is
    /// typed on.
    /// </summary>
    public override IAccessibleOuApiServiceAsyncClient Service => this;

    /// <summary>
    /// Runs resetting of AccessibleOr projections triggered by other command.
    /// Authorization: None
    /// </summary>

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Task<Response<Unit>> ResetAccessibleOuProjectionsAsync(ResetAccessibleOuProjectionsCommand command)
    {
      var task = _httpSender.PostAsync<Response<Unit>>(command, "security", "accessibleOu", "resetAccessibleOuProjections");
      task.ConfigureAwait(false);
      return task;
    }

    /// <summary>
    /// Runs resetting of AccessibleOr projections triggered by other command.
    /// Authorization: None
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Response<Unit> ResetAccessibleOuProjections(ResetAccessibleOuProjectionsCommand command)
    {
      try
      {
        return _httpSender.Post<Response<Unit>>(command, "security", "accessibleOu", "resetAccessibleOuProjections");
      }
      catch (Exception e)
      {
        // Logs the full exception text as a warning, then the bare throw rethrows the original
        // exception with its stack trace intact.
        _log.Warn(e.ToString());
        throw;
      }
    }
  }
}
