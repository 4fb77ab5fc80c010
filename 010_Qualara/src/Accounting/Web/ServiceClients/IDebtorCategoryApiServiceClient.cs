/*
 * Declares the synchronous debtor category client, which the async client extends. Its commands
 * return a Response of Unit, except creation, which returns an int. Its requests return category
 * data: single categories wrapped in GetResult, lists by ids, by organizational unit or for
 * editing, per-actor categories and preferences, defined-level information, and a system-name
 * uniqueness flag. Every method is marked MustUseReturnValue.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IDebtorCategoryApiServiceClient
{
    /// <summary>
    /// This check returns a dedicated result type rather than the bool used by the uniqueness
    /// check.
    /// </summary>
    [MustUseReturnValue]
    Response<CheckDefaultOrganizationalUnitValidForDebtorResult> CheckDefaultOrganizationalUnitValidForDebtor(CheckDefaultOrganizationalUnitValidForDebtorRequest request);

    [MustUseReturnValue]
    Response<int> CreateDebtorCategory(CreateDebtorCategoryCommand command);

    [MustUseReturnValue]
    Response<Unit> DeleteDebtorCategory(DeleteDebtorCategoryCommand command);

    /// <summary>
    /// Actor info comes back as an IReadOnlyList directly inside the Response, with no GetResult
    /// wrapper.
    /// </summary>
    [MustUseReturnValue]
    Response<IReadOnlyList<AccountingCategoryActorInfo>> GetAccountingCategoryActorInfos(GetAccountingCategoryActorInfosRequest request);

    /// <summary>
    /// Single-actor reads wrap the category or preferences in GetResult, while the plural GetActors
    /// forms return lists keyed by ActorToOrganizationalUnit.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<DebtorCategory>> GetActorDebtorCategory(GetActorDebtorCategoryRequest request);

    [MustUseReturnValue]
    Response<GetResult<DebtorCategoryOverrideModel>> GetActorDebtorCategoryOverrideForEdit(GetActorDebtorCategoryOverrideForEditRequest request);

    [MustUseReturnValue]
    Response<GetResult<DebtorCategoryPreferences>> GetActorDebtorPreferences(GetActorDebtorPreferencesRequest request);

    [MustUseReturnValue]
    Response<IList<KeyedResult<ActorToOrganizationalUnit, DebtorCategory>>> GetActorsDebtorCategory(GetActorsDebtorCategoryRequest request);

    [MustUseReturnValue]
    Response<IList<KeyedResult<ActorToOrganizationalUnit, DebtorCategoryPreferences>>> GetActorsDebtorPreferences(GetActorsDebtorPreferencesRequest request);

    [MustUseReturnValue]
    Response<List<KeyedResult<int, DebtorCategory>>> GetDebtorCategoriesByIds(GetDebtorCategoriesByIdsRequest request);

    [MustUseReturnValue]
    Response<IReadOnlyList<DebtorCategory>> GetDebtorCategoriesByOrganizationalUnit(GetDebtorCategoriesByOrganizationalUnitRequest request);

    [MustUseReturnValue]
    Response<IReadOnlyList<DebtorCategory>> GetDebtorCategoriesForEdit(GetDebtorCategoriesForEditRequest request);

    [MustUseReturnValue]
    Response<GetResult<DebtorCategory>> GetDebtorCategory(GetDebtorCategoryRequest request);

    [MustUseReturnValue]
    Response<DefinedLevelsInfo> GetDebtorCategoryDefinedLevels(GetDebtorCategoryDefinedLevelsRequest request);

    [MustUseReturnValue]
    Response<bool> IsDebtorCategorySystemNameUnique(IsDebtorCategorySystemNameUniqueRequest request);

    /// <summary>
    /// Propagate, reset and use-from-base-level all act on where a category is defined, and each
    /// returns only Unit.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> PropagateDebtorCategoryToChildLevels(PropagateDebtorCategoryToChildLevelsCommand command);

    [MustUseReturnValue]
    Response<Unit> ResetDebtorCategoryDefinedOnCurrentLevel(ResetDebtorCategoryDefinedOnCurrentLevelCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateActorsDebtorCategory(UpdateActorsDebtorCategoryCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateDebtorCategory(UpdateDebtorCategoryCommand command);

    [MustUseReturnValue]
    Response<Unit> UseDebtorCategoryFromBaseLevel(UseDebtorCategoryFromBaseLevelCommand command);
}
