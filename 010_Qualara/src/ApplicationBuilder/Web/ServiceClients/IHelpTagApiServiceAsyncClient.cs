/*
 * Asynchronous help-tag client extending the synchronous one; its single lookup by system name
 * returns a GetResult of HelpTag inside a Task.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public interface IHelpTagApiServiceAsyncClient : IHelpTagApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<GetResult<HelpTag>>> GetHelpTagBySystemNameAsync(GetHelpTagBySystemNameRequest request);
    }
}
