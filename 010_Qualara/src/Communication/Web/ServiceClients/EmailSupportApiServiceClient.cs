/*
 * Declares a single read that checks external sources for existing emails and returns
 * ExternalSourcesWithEmails. The async interface inherits the synchronous call and adds its
 * Task-returning twin.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using System.Threading.Tasks;

namespace Qualara.Communication.Web.ServiceClients
{
    public interface IEmailSupportApiServiceClient
    {
        [MustUseReturnValue]
        Response<ExternalSourcesWithEmails> CheckEmailsExistenceForExternalSources(CheckEmailsExistenceForExternalSourcesRequest request);
    }

    public interface IEmailSupportApiServiceAsyncClient : IEmailSupportApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<ExternalSourcesWithEmails>> CheckEmailsExistenceForExternalSourcesAsync(CheckEmailsExistenceForExternalSourcesRequest request);
    }
}
