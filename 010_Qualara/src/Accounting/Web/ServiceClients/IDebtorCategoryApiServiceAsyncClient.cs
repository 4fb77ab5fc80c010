/*
 * Declares Task-returning versions of every debtor category client call. Because the interface
 * extends IDebtorCategoryApiServiceClient, implementers must also provide the synchronous forms.
 * The calls create, update, delete and look up categories, and read categories and preferences per
 * actor. They also move a category definition between levels: propagating it to child levels,
 * resetting the one defined on the current level, or using the one from the base level. Each
 * method returns a Task of the same Response wrapper its synchronous twin uses.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.OrganizationalUnits;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IDebtorCategoryApiServiceAsyncClient : IDebtorCategoryApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CheckDefaultOrganizationalUnitValidForDebtorResult>> CheckDefaultOrganizationalUnitValidForDebtorAsync(CheckDefaultOrganizationalUnitValidForDebtorRequest request);

    [MustUseReturnValue]
    Task<Response<int>> CreateDebtorCategoryAsync(CreateDebtorCategoryCommand command);

    /// <summary>
    /// Deletion here returns Unit, whereas the currency and draft clients report a DeleteResultCode
    /// on delete.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<Unit>> DeleteDebtorCategoryAsync(DeleteDebtorCategoryCommand command);

    [MustUseReturnValue]
    Task<Response<IReadOnlyList<AccountingCategoryActorInfo>>> GetAccountingCategoryActorInfosAsync(GetAccountingCategoryActorInfosRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<DebtorCategory>>> GetActorDebtorCategoryAsync(GetActorDebtorCategoryRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<DebtorCategoryOverrideModel>>> GetActorDebtorCategoryOverrideForEditAsync(GetActorDebtorCategoryOverrideForEditRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<DebtorCategoryPreferences>>> GetActorDebtorPreferencesAsync(GetActorDebtorPreferencesRequest request);

    /// <summary>
    /// Batch actor lookups key each result by ActorToOrganizationalUnit, so callers can match
    /// results to the keys they asked for.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<ActorToOrganizationalUnit, DebtorCategory>>>> GetActorsDebtorCategoryAsync(GetActorsDebtorCategoryRequest request);

    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<ActorToOrganizationalUnit, DebtorCategoryPreferences>>>> GetActorsDebtorPreferencesAsync(GetActorsDebtorPreferencesRequest request);

    /// <summary>
    /// Lookup by ids returns a concrete List keyed by int, while the organizational-unit and
    /// for-edit queries return an IReadOnlyList of categories.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<List<KeyedResult<int, DebtorCategory>>>> GetDebtorCategoriesByIdsAsync(GetDebtorCategoriesByIdsRequest request);

    [MustUseReturnValue]
    Task<Response<IReadOnlyList<DebtorCategory>>> GetDebtorCategoriesByOrganizationalUnitAsync(GetDebtorCategoriesByOrganizationalUnitRequest request);

    [MustUseReturnValue]
    Task<Response<IReadOnlyList<DebtorCategory>>> GetDebtorCategoriesForEditAsync(GetDebtorCategoriesForEditRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<DebtorCategory>>> GetDebtorCategoryAsync(GetDebtorCategoryRequest request);

    /// <summary>
    /// DefinedLevelsInfo comes back directly in the Response, without the GetResult wrapper used by
    /// the single-category lookups.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<DefinedLevelsInfo>> GetDebtorCategoryDefinedLevelsAsync(GetDebtorCategoryDefinedLevelsRequest request);

    [MustUseReturnValue]
    Task<Response<bool>> IsDebtorCategorySystemNameUniqueAsync(IsDebtorCategorySystemNameUniqueRequest request);

    /// <summary>
    /// The three level commands all return Unit, so success can be read only from the Response
    /// itself.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<Unit>> PropagateDebtorCategoryToChildLevelsAsync(PropagateDebtorCategoryToChildLevelsCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> ResetDebtorCategoryDefinedOnCurrentLevelAsync(ResetDebtorCategoryDefinedOnCurrentLevelCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateActorsDebtorCategoryAsync(UpdateActorsDebtorCategoryCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateDebtorCategoryAsync(UpdateDebtorCategoryCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UseDebtorCategoryFromBaseLevelAsync(UseDebtorCategoryFromBaseLevelCommand command);
}
