/*
 * Requests a new two-factor secret key for a user from the security service, either blocking or as
 * a task. Both calls post the request object to the same twoFactorAuthentication route and read
 * the key back as a plain string inside the Response wrapper. The blocking call logs any exception
 * as a warning and rethrows it; the task-returning call adds no handling.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;

namespace Qualara.Security.Web.ServiceClients
{
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Instantiated by injection")]
  internal class TwoFactorAuthenticationApiServiceClient : WebClient<ITwoFactorAuthenticationApiServiceAsyncClient>, ITwoFactorAuthenticationApiServiceAsyncClient, ITwoFactorAuthenticationApiServiceClient
  {
    public TwoFactorAuthenticationApiServiceClient(WebClientConfiguration config, ILog<TwoFactorAuthenticationApiServiceClient> log,
      IHttpSender httpSender) : base(config, log, httpSender)
    {
    }

    public override ITwoFactorAuthenticationApiServiceAsyncClient Service => this;

    /// <summary>
    /// Generates a new secret key for PrivateUser
    /// </summary>
    /// <param name="request">User id</param>
    /// <returns>New SecretKey</returns>

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Task<Response<string>> GenerateTwoFaSecretKeyAsync(GenerateTwoFaSecretKeyRequest request)
    {
      // The payload here is a request type rather than a command, yet it is still sent by POST,
      // with string as the result type.
      var task = _httpSender.PostAsync<Response<string>>(request, "security", "twoFactorAuthentication", "generateTwoFaSecretKey");
      task.ConfigureAwait(false);
      return task;
    }

    /// <summary>
    /// Generates a new secret key for PrivateUser
    /// </summary>
    /// <param name="request">User id</param>
    /// <returns>New SecretKey</returns>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:DoNotValidateArgumentsOfPublicMethods", Justification = "Validation is done by JSON")]
    public Response<string> GenerateTwoFaSecretKey(GenerateTwoFaSecretKeyRequest request)
    {
      try
      {
        return _httpSender.Post<Response<string>>(request, "security", "twoFactorAuthentication", "generateTwoFaSecretKey");
      }
      catch (Exception e)
      {
        // Writes the full exception text, then rethrows it with its original stack trace.
        _log.Warn(e.ToString());
        throw;
      }
    }
  }
}
