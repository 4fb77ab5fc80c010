using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

using CopySettingValuesCommand = Qualara.Core.Contract.Settings.Api.Model.Command.CopySettingValuesCommand;
using CopySettingValuesResultCode = Qualara.Core.Contract.Settings.Api.Model.Command.CopySettingValuesResultCode;
using CreateSettingCategoryCommand = Qualara.Core.Contract.Settings.Api.Model.Command.CreateSettingCategoryCommand;
using CreateSettingLevelCommand = Qualara.Core.Contract.Settings.Api.Model.Command.CreateSettingLevelCommand;
using CreateSettingValueTypeCommand = Qualara.Core.Contract.Settings.Api.Model.Command.CreateSettingValueTypeCommand;
using DeleteSettingCategoryCommand = Qualara.Core.Contract.Settings.Api.Model.Command.DeleteSettingCategoryCommand;
using RemoveSettingLevelCommand = Qualara.Core.Contract.Settings.Api.Model.Command.RemoveSettingLevelCommand;
using RemoveSettingValueOverridesCommand = Qualara.Core.Contract.Settings.Api.Model.Command.RemoveSettingValueOverridesCommand;
using RemoveSettingValueTypeCommand = Qualara.Core.Contract.Settings.Api.Model.Command.RemoveSettingValueTypeCommand;
using ResetSettingValueCommand = Qualara.Core.Contract.Settings.Api.Model.Command.ResetSettingValueCommand;
using SetSettingValueCommand = Qualara.Core.Contract.Settings.Api.Model.Command.SetSettingValueCommand;
using UpdateSettingCategoryCommand = Qualara.Core.Contract.Settings.Api.Model.Command.UpdateSettingCategoryCommand;
using UpdateSettingValueTypeCommand = Qualara.Core.Contract.Settings.Api.Model.Command.UpdateSettingValueTypeCommand;

using GetAllSettingValuesRequest = Qualara.Core.Contract.Settings.Api.Model.Request.GetAllSettingValuesRequest;
using GetCategoriesSettingValuesRequest = Qualara.Core.Contract.Settings.Api.Model.Request.GetCategoriesSettingValuesRequest;
using GetChildrenSettingLevelsRequest = Qualara.Core.Contract.Settings.Api.Model.Request.GetChildrenSettingLevelsRequest;
using GetSettingCategoriesRequest = Qualara.Core.Contract.Settings.Api.Model.Request.GetSettingCategoriesRequest;
using GetSettingCategoryBySystemNameRequest = Qualara.Core.Contract.Settings.Api.Model.Request.GetSettingCategoryBySystemNameRequest;
using GetSettingLevelByNameRequest = Qualara.Core.Contract.Settings.Api.Model.Request.GetSettingLevelByNameRequest;
using GetSettingLevelRequest = Qualara.Core.Contract.Settings.Api.Model.Request.GetSettingLevelRequest;
using GetSettingLevelsForTypeRequest = Qualara.Core.Contract.Settings.Api.Model.Request.GetSettingLevelsForTypeRequest;
using GetSettingLevelsRequest = Qualara.Core.Contract.Settings.Api.Model.Request.GetSettingLevelsRequest;
using GetSettingLevelTypeRequest = Qualara.Core.Contract.Settings.Api.Model.Request.GetSettingLevelTypeRequest;
using GetSettingLevelTypesRequest = Qualara.Core.Contract.Settings.Api.Model.Request.GetSettingLevelTypesRequest;
using GetSettingTypesRequest = Qualara.Core.Contract.Settings.Api.Model.Request.GetSettingTypesRequest;
using GetSettingValuesRequest = Qualara.Core.Contract.Settings.Api.Model.Request.GetSettingValuesRequest;
using GetSettingValuesForTenantsRequest = Qualara.Core.Contract.Settings.Api.Model.Request.GetSettingValuesForTenantsRequest;
using GetSettingValuesOnlyRequest = Qualara.Core.Contract.Settings.Api.Model.Request.GetSettingValuesOnlyRequest;
using GetSettingValuesOnLevelsRequest = Qualara.Core.Contract.Settings.Api.Model.Request.GetSettingValuesOnLevelsRequest;
using GetSettingValueTypeBySystemNameRequest = Qualara.Core.Contract.Settings.Api.Model.Request.GetSettingValueTypeBySystemNameRequest;

using CreateResult = Qualara.Core.Contract.Api.Response.Result.CreateResult;

using SettingCategory = Qualara.Core.Contract.Settings.Api.Model.SettingCategory;
using SettingLevel = Qualara.Core.Contract.Settings.Api.Model.SettingLevel;
using SettingLevelEntity = Qualara.Core.Contract.Settings.Api.Model.SettingLevelEntity;
using SettingLevelType = Qualara.Core.Contract.Settings.Api.Model.SettingLevelType;
using SettingValue = Qualara.Core.Contract.Settings.Api.Model.SettingValue;
using SettingValueOnLevel = Qualara.Core.Contract.Settings.Api.Model.SettingValueOnLevel;
using SettingValueOnly = Qualara.Core.Contract.Settings.Api.Model.SettingValueOnly;
using SettingValueType = Qualara.Core.Contract.Settings.Api.Model.SettingValueType;

using TenantAndLevel = Qualara.Core.Contract.Settings.Api.Model.Request.TenantAndLevel;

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
