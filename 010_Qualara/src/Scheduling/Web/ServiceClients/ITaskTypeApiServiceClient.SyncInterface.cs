using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// API client for task type.
/// </summary>
public interface ITaskTypeApiServiceClient
{
    /// <summary>
    /// Archives the task type.
    /// </summary>
    [MustUseReturnValue]
    Response<TaskTypeArchiveResultCode> ArchiveTaskType(ArchiveTaskTypeCommand command);

    /// <summary>
    /// Creates the task type.
    /// </summary>
    [MustUseReturnValue]
    Response<int> CreateTaskType(CreateTaskTypeCommand command);

    /// <summary>
    /// Gets the task type.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<TaskType>> GetTaskType(GetTaskTypeRequest request);

    /// <summary>
    /// Gets the task type by system name.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<TaskType>> GetTaskTypeBySystemName(GetTaskTypeBySystemNameRequest request);

    /// <summary>
    /// Gets the task types.
    /// </summary>
    [MustUseReturnValue]
    Response<IReadOnlyList<TaskType>> GetTaskTypes(GetTaskTypesRequest request);

    /// <summary>
    /// Gets the task types by system names.
    /// </summary>
    [MustUseReturnValue]
    ResponseList<KeyedResult<string, TaskType>> GetTaskTypesBySystemNames(
        GetTaskTypesBySystemNamesRequest request);

    /// <summary>
    /// Determines whether the task type system name is unique.
    /// </summary>
    [MustUseReturnValue]
    Response<bool> IsTaskTypeSystemNameUnique(IsTaskTypeSystemNameUniqueRequest request);

    /// <summary>
    /// Updates the task type.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> UpdateTaskType(UpdateTaskTypeCommand command);
}
