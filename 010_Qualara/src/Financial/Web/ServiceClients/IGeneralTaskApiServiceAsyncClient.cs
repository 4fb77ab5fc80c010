/*
 * Extends the synchronous general task client with Task-returning forms of its list and update
 * calls. The list comes back as a GetListResult of GeneralTask, and the update returns Unit.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IGeneralTaskApiServiceAsyncClient : IGeneralTaskApiServiceClient
{
    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<GetListResult<GeneralTask>>> GetGeneralTasksAsync(GetGeneralTasksRequest request);

    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<Unit>> UpdateGeneralTasksAsync(UpdateGeneralTasksCommand command);
}
