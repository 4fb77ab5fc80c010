/*
 * Declares the awaitable settings operations for categories, levels, level types, value types and
 * setting values. Each is a Task around the response of the inherited blocking member that takes
 * the same argument. Collection results vary in type: most use List, level types come back as an
 * IReadOnlyList, and values for tenants come back as a List of KeyedResult entries. Creates return
 * a CreateResult, except the level create, which returns Response<int>.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public interface ISettingsApiServiceAsyncClient : ISettingsApiServiceClient
{
    /// <summary>
    /// Copy reports its outcome through its own result code type instead of Response&lt;Unit&gt;.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<CopySettingValuesResultCode>> CopySettingValuesAsync(CopySettingValuesCommand command);

    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateSettingCategoryAsync(CreateSettingCategoryCommand command);

    /// <summary>
    /// Unlike the category and value type creates, the level create returns a plain int inside the
    /// response.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<int>> CreateSettingLevelAsync(CreateSettingLevelCommand command);

    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateSettingValueTypeAsync(CreateSettingValueTypeCommand command);

    /// <summary>
    /// Only categories have a delete that returns DeleteResultCode. Levels and value types use
    /// remove commands that return Response&lt;Unit&gt;.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<DeleteResultCode>> DeleteSettingCategoryAsync(DeleteSettingCategoryCommand command);

    [MustUseReturnValue]
    Task<Response<List<SettingValueOnLevel>>> GetAllSettingValuesAsync(GetAllSettingValuesRequest request);

    [MustUseReturnValue]
    Task<Response<List<SettingValueOnly>>> GetCategoriesSettingValuesAsync(GetCategoriesSettingValuesRequest request);

    [MustUseReturnValue]
    Task<Response<List<SettingLevelEntity>>> GetChildrenSettingLevelsAsync(GetChildrenSettingLevelsRequest request);

    [MustUseReturnValue]
    Task<Response<List<SettingCategory>>> GetSettingCategoriesAsync(GetSettingCategoriesRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<SettingCategory>>> GetSettingCategoryBySystemNameAsync(GetSettingCategoryBySystemNameRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<SettingLevel>>> GetSettingLevelAsync(GetSettingLevelRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<SettingLevel>>> GetSettingLevelByNameAsync(GetSettingLevelByNameRequest request);

    [MustUseReturnValue]
    Task<Response<List<SettingLevel>>> GetSettingLevelsAsync(GetSettingLevelsRequest request);

    [MustUseReturnValue]
    Task<Response<List<SettingLevel>>> GetSettingLevelsForTypeAsync(GetSettingLevelsForTypeRequest request);

    /// <summary>
    /// The single level type read returns the type directly. The other single reads here wrap their
    /// item in a GetResult.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<SettingLevelType>> GetSettingLevelTypeAsync(GetSettingLevelTypeRequest request);

    [MustUseReturnValue]
    Task<Response<IReadOnlyList<SettingLevelType>>> GetSettingLevelTypesAsync(GetSettingLevelTypesRequest request);

    [MustUseReturnValue]
    Task<Response<List<SettingValueType>>> GetSettingTypesAsync(GetSettingTypesRequest request);

    [MustUseReturnValue]
    Task<Response<List<SettingValue>>> GetSettingValuesAsync(GetSettingValuesRequest request);

    /// <summary>
    /// Each entry pairs a TenantAndLevel key with that key's list of setting values, so results for
    /// several tenants come back in one response.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<List<KeyedResult<TenantAndLevel, IList<SettingValue>>>>> GetSettingValuesForTenantsAsync(GetSettingValuesForTenantsRequest request);

    /// <summary>
    /// Values appear here in three shapes: SettingValue, SettingValueOnLevel and SettingValueOnly.
    /// Each read method has its own request type.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<List<SettingValueOnLevel>>> GetSettingValuesOnLevelsAsync(GetSettingValuesOnLevelsRequest request);

    [MustUseReturnValue]
    Task<Response<List<SettingValueOnly>>> GetSettingValuesOnlyAsync(GetSettingValuesOnlyRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<SettingValueType>>> GetSettingValueTypeBySystemNameAsync(GetSettingValueTypeBySystemNameRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> RemoveSettingLevelAsync(RemoveSettingLevelCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> RemoveSettingValueOverridesAsync(RemoveSettingValueOverridesCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> RemoveSettingValueTypeAsync(RemoveSettingValueTypeCommand command);

    /// <summary>
    /// Reset, set and remove-overrides each change values through a separate command, and all three
    /// return Response&lt;Unit&gt;.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<Unit>> ResetSettingValueAsync(ResetSettingValueCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> SetSettingValueAsync(SetSettingValueCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateSettingCategoryAsync(UpdateSettingCategoryCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateSettingValueTypeAsync(UpdateSettingValueTypeCommand command);
}
