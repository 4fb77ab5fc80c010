using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;



using CreateResult = Qualara.Core.Contract.Api.Response.Result.CreateResult;



namespace Qualara.ApplicationBuilder.Web.ServiceClients;

/// <summary>
/// Client contract for the settings service; every call returns a Response wrapper that the caller
/// must inspect, as MustUseReturnValue marks on each member.
/// </summary>
public interface ISettingsApiServiceClient
{
    /// <summary>
    /// Creates or updates the value of a setting. If the setting level and type/definition don't exist, it will create them.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> SetSettingValue(SetSettingValueCommand command);

    /// <summary>
    /// Deletes the level <see cref="SettingValueKind"/> of a setting.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> RemoveSettingLevel(RemoveSettingLevelCommand command);

    /// <summary>
    /// Deletes the value <see cref="SettingValueKind"/> of a setting.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> ResetSettingValue(ResetSettingValueCommand command);

    /// <summary>
    /// Removes all overrides that not related to the default value for a setting value type across all levels, preserving only the default value.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> RemoveSettingValueOverrides(RemoveSettingValueOverridesCommand command);

    /// <summary>
    /// Reports the outcome as a CopySettingValuesResultCode inside the response, so a successful
    /// call can still carry a non-success code to check.
    /// </summary>
    [MustUseReturnValue]
    Response<CopySettingValuesResultCode> CopySettingValues(CopySettingValuesCommand command);

    /// <summary>
    /// Returns the new level's id as an int, unlike CreateSettingValueType and
    /// CreateSettingCategory, which return a CreateResult.
    /// </summary>
    [MustUseReturnValue]
    Response<int> CreateSettingLevel(CreateSettingLevelCommand command);

    [MustUseReturnValue]
    Response<CreateResult> CreateSettingValueType(CreateSettingValueTypeCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateSettingValueType(UpdateSettingValueTypeCommand command);

    [MustUseReturnValue]
    Response<List<SettingValueType>> GetSettingTypes(GetSettingTypesRequest request);

    /// <summary>
    /// Removes a setting value type, including all its level values and level overrides.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> RemoveSettingValueType(RemoveSettingValueTypeCommand command);

    /// <summary>
    /// Returns a DeleteResultCode, so the caller must read the code as well as the response status
    /// to know whether the category went away.
    /// </summary>
    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteSettingCategory(DeleteSettingCategoryCommand command);

    [MustUseReturnValue]
    Response<CreateResult> CreateSettingCategory(CreateSettingCategoryCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateSettingCategory(UpdateSettingCategoryCommand command);

    [MustUseReturnValue]
    Response<List<SettingCategory>> GetSettingCategories(GetSettingCategoriesRequest request);

    /// <summary>
    /// Lookup by system name yields a GetResult, which lets a missing category be told apart from a
    /// failed call; compare with the names in SettingCategories.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<SettingCategory>> GetSettingCategoryBySystemName(GetSettingCategoryBySystemNameRequest request);

    /// <summary>
    /// Returns the level type directly rather than a GetResult, so this contract gives no separate
    /// not-found shape.
    /// </summary>
    [MustUseReturnValue]
    Response<SettingLevelType> GetSettingLevelType(GetSettingLevelTypeRequest request);

    /// <summary>
    /// System names for value types are listed in SettingValueTypes; a GetResult carries the
    /// not-found case.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<SettingValueType>> GetSettingValueTypeBySystemName(GetSettingValueTypeBySystemNameRequest request);

    [MustUseReturnValue]
    Response<List<SettingLevelEntity>> GetChildrenSettingLevels(GetChildrenSettingLevelsRequest request);

    /// <summary>
    /// The only settings list returned as IReadOnlyList; the other list calls return a mutable
    /// List.
    /// </summary>
    [MustUseReturnValue]
    Response<IReadOnlyList<SettingLevelType>> GetSettingLevelTypes(GetSettingLevelTypesRequest request);

    [MustUseReturnValue]
    Response<List<SettingLevel>> GetSettingLevels(GetSettingLevelsRequest request);

    [MustUseReturnValue]
    Response<List<SettingLevel>> GetSettingLevelsForType(GetSettingLevelsForTypeRequest request);

    [MustUseReturnValue]
    Response<List<SettingValue>> GetSettingValues(GetSettingValuesRequest request);

    /// <summary>
    /// Each result is keyed by its TenantAndLevel pair, so one call covers several tenants and
    /// levels and callers match values by key.
    /// </summary>
    [MustUseReturnValue]
    Response<List<KeyedResult<TenantAndLevel, IList<SettingValue>>>> GetSettingValuesForTenants(GetSettingValuesForTenantsRequest request);

    [MustUseReturnValue]
    Response<List<SettingValueOnly>> GetSettingValuesOnly(GetSettingValuesOnlyRequest request);

    [MustUseReturnValue]
    Response<List<SettingValueOnly>> GetCategoriesSettingValues(GetCategoriesSettingValuesRequest request);

    [MustUseReturnValue]
    Response<List<SettingValueOnLevel>> GetSettingValuesOnLevels(GetSettingValuesOnLevelsRequest request);

    /// <summary>
    /// Level names such as those in SettingLevelTypes go here; the GetResult carries the not-found
    /// case.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<SettingLevel>> GetSettingLevelByName(GetSettingLevelByNameRequest request);

    [MustUseReturnValue]
    Response<GetResult<SettingLevel>> GetSettingLevel(GetSettingLevelRequest request);

    [MustUseReturnValue]
    Response<List<SettingValueOnLevel>> GetAllSettingValues(GetAllSettingValuesRequest request);
}
