/*
 * Forwards the checkEmailsExistenceForExternalSources operation to a remote service over HTTP, in
 * a task-returning and a blocking form. Both post the request through the shared IHttpSender with
 * the segments "communication" and "emailSupport". Both return the reply read as a Response of
 * ExternalSourcesWithEmails. Only the blocking form logs and rethrows exceptions.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Streams;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

#nullable enable

using System;
using System.Threading.Tasks;



namespace Qualara.Communication.Web.ServiceClients
{
/// <summary>
/// Serves both support-client interfaces from one instance; Service hands back this object as the
/// async interface.
/// </summary>
internal class EmailSupportApiServiceClient : WebClient<IEmailSupportApiServiceAsyncClient>, IEmailSupportApiServiceAsyncClient, IEmailSupportApiServiceClient
{
    public EmailSupportApiServiceClient(WebClientConfiguration config,
        ILog<EmailSupportApiServiceClient> log,
        IHttpSender httpSender
    ) : base(config, log, httpSender)
    {
    }

    public override IEmailSupportApiServiceAsyncClient Service => this;

    public Task<Response<ExternalSourcesWithEmails>> CheckEmailsExistenceForExternalSourcesAsync(CheckEmailsExistenceForExternalSourcesRequest request)
    {
        Task<Response<ExternalSourcesWithEmails>> result = _httpSender.PostAsync<Response<ExternalSourcesWithEmails>>(request, "communication", "emailSupport", "checkEmailsExistenceForExternalSources");
        result.ConfigureAwait(false);
        return result;
    }

    /// <summary>
    /// The catch writes the whole exception text at warning level, and the bare throw keeps its
    /// original stack trace.
    /// </summary>
    public Response<ExternalSourcesWithEmails> CheckEmailsExistenceForExternalSources(CheckEmailsExistenceForExternalSourcesRequest request)
    {
        try
        {
            return _httpSender.Post<Response<ExternalSourcesWithEmails>>(request, "communication", "emailSupport", "checkEmailsExistenceForExternalSources");
        }
        catch(Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }


} // class EmailSupportApiServiceClient

} // namespace Qualara.Communication.Web.ServiceClients
