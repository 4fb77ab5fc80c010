/*
 * Declares two blocking calls for general tasks: a query that returns a GetListResult of
 * GeneralTask, and an update command, named in the plural, that returns Unit.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IGeneralTaskApiServiceClient
{
    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<GetListResult<GeneralTask>> GetGeneralTasks(GetGeneralTasksRequest request);

    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<Unit> UpdateGeneralTasks(UpdateGeneralTasksCommand command);
}
