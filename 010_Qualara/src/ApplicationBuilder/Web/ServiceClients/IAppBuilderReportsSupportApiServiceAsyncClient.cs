/*
 * Asynchronous reports-support client that extends the synchronous contract, so implementers
 * provide both forms. Its Task wraps a Response typed with Unit, the same as the synchronous
 * method returns.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public interface IAppBuilderReportsSupportApiServiceAsyncClient : IAppBuilderReportsSupportApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<Unit>> CreateReportsDbUserAsync(CreateReportsDbUserCommand command);
    }
}
