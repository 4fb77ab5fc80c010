/*
 * Exposes the accounting debtor-category operations as paired blocking and task-returning calls.
 * Each call hands its request or command object unchanged to the inherited _httpSender, together
 * with the segments "accounting", "debtorCategory" and an operation name. No method transforms
 * input or output: the typed Response<T> comes straight back from the sender's Post or PostAsync.
 * The blocking versions wrap the call in a try/catch that writes the exception text to the
 * inherited _log at warning level and rethrows. The async versions have no handler and return the
 * sender's task as is. The class itself implements both client interfaces, and its Service
 * property returns this instance, so work done through Service runs these same methods.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    using Qualara.Core.Contract.Api.OrganizationalUnits;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;
    using Qualara.Core.Contract.Logging;
    using Qualara.Core.Contract.WebClient;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Implements the async and the blocking client interface on one object; the generic argument
    /// to WebClient is the async interface, which is what lets Service below return this.
    /// </summary>
    internal class DebtorCategoryApiServiceClient : WebClient<IDebtorCategoryApiServiceAsyncClient>, IDebtorCategoryApiServiceAsyncClient, IDebtorCategoryApiServiceClient
    {
        /// <summary>
        /// Declares no state of its own: configuration, logger and sender all go to the base
        /// constructor, and the _log and _httpSender used by every method below are members
        /// inherited from WebClient rather than fields of this class.
        /// </summary>
        public DebtorCategoryApiServiceClient(WebClientConfiguration config, ILog<DebtorCategoryApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Overrides the base property with this very instance rather than a separate object, so
        /// any call made through Service lands on the PostAsync-based methods in this class.
        /// </summary>
        public override IDebtorCategoryApiServiceAsyncClient Service
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Task-returning variant with no try/catch, so this class logs nothing when it fails; the
        /// failure reaches the caller through the returned task or the call itself, and the caller
        /// must await the task to get the result.
        /// </summary>
        public Task<Response<CheckDefaultOrganizationalUnitValidForDebtorResult>> CheckDefaultOrganizationalUnitValidForDebtorAsync(CheckDefaultOrganizationalUnitValidForDebtorRequest request)
        {
             // The three trailing strings pick the server operation; they must stay identical to
             // those in the blocking twin below, or the two variants would reach different
             // operations.
             var pipelineResult = _httpSender.PostAsync<Response<CheckDefaultOrganizationalUnitValidForDebtorResult>>(request,@"accounting", @"debtorCategory", @"checkDefaultOrganizationalUnitValidForDebtor");
            pipelineResult.ConfigureAwait(false);
            return pipelineResult;
        }

        /// <summary>
        /// Blocking variant of the check above, returning the same
        /// CheckDefaultOrganizationalUnitValidForDebtorResult payload, but synchronously.
        /// </summary>
        public Response<CheckDefaultOrganizationalUnitValidForDebtorResult> CheckDefaultOrganizationalUnitValidForDebtor(CheckDefaultOrganizationalUnitValidForDebtorRequest request)
        {
            try
            {
                return _httpSender.Post<Response<CheckDefaultOrganizationalUnitValidForDebtorResult>>(request, @"accounting", @"debtorCategory", @"checkDefaultOrganizationalUnitValidForDebtor");
            }
            catch (Exception ex)
            {
                // Writes the full exception text, stack trace included, at warning level before
                // the exception leaves this method.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the same exception object with its original stack trace,
                // so callers still see the sender's failure; throw ex would reset that trace to
                // this line.
                throw;
            }
        }
        /// <summary>
        /// Sends a CreateDebtorCategoryCommand; unlike every other command in this class, its
        /// response carries an int payload instead of Unit.
        /// </summary>
        public Task<Response<int>> CreateDebtorCategoryAsync(CreateDebtorCategoryCommand command)
        {
             var pipelineResult = _httpSender.PostAsync<Response<int>>(command,@"accounting", @"debtorCategory", @"createDebtorCategory");
            pipelineResult.ConfigureAwait(false);
            return pipelineResult;
        }

        /// <summary>
        /// Blocking create; the int payload type must match the async twin's, since both request
        /// Response&lt;int&gt; from the sender.
        /// </summary>
        public Response<int> CreateDebtorCategory(CreateDebtorCategoryCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, @"accounting", @"debtorCategory", @"createDebtorCategory");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Unit in Response&lt;Unit&gt; marks an operation whose response carries no data payload;
        /// every command in this class except create uses this shape.
        /// </summary>
        public Task<Response<Unit>> DeleteDebtorCategoryAsync(DeleteDebtorCategoryCommand command)
        {
             var pipelineResult = _httpSender.PostAsync<Response<Unit>>(command,@"accounting", @"debtorCategory", @"deleteDebtorCategory");
            pipelineResult.ConfigureAwait(false);
            return pipelineResult;
        }

        /// <summary>
        /// Blocking delete with the same route and payload type as DeleteDebtorCategoryAsync; any
        /// failure is logged and then rethrown to the caller.
        /// </summary>
        public Response<Unit> DeleteDebtorCategory(DeleteDebtorCategoryCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, @"accounting", @"debtorCategory", @"deleteDebtorCategory");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Although the operation name speaks of accounting categories, it is still routed under
        /// the "debtorCategory" segment like every other call here.
        /// </summary>
        public Task<Response<IReadOnlyList<AccountingCategoryActorInfo>>> GetAccountingCategoryActorInfosAsync(GetAccountingCategoryActorInfosRequest request)
        {
             var pipelineResult = _httpSender.PostAsync<Response<IReadOnlyList<AccountingCategoryActorInfo>>>(request,@"accounting", @"debtorCategory", @"getAccountingCategoryActorInfos");
            pipelineResult.ConfigureAwait(false);
            return pipelineResult;
        }

        /// <summary>
        /// Returns the actor infos as an IReadOnlyList, the same type argument the async twin
        /// passes to the sender.
        /// </summary>
        public Response<IReadOnlyList<AccountingCategoryActorInfo>> GetAccountingCategoryActorInfos(GetAccountingCategoryActorInfosRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<AccountingCategoryActorInfo>>>(request, @"accounting", @"debtorCategory", @"getAccountingCategoryActorInfos");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Single-actor lookup; the DebtorCategory comes wrapped in GetResult inside the Response.
        /// </summary>
        public Task<Response<GetResult<DebtorCategory>>> GetActorDebtorCategoryAsync(GetActorDebtorCategoryRequest request)
        {
             var pipelineResult = _httpSender.PostAsync<Response<GetResult<DebtorCategory>>>(request,@"accounting", @"debtorCategory", @"getActorDebtorCategory");
            pipelineResult.ConfigureAwait(false);
            return pipelineResult;
        }

        /// <summary>
        /// Blocking form of the actor lookup, posting to the same "getActorDebtorCategory"
        /// operation.
        /// </summary>
        public Response<GetResult<DebtorCategory>> GetActorDebtorCategory(GetActorDebtorCategoryRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<DebtorCategory>>>(request, @"accounting", @"debtorCategory", @"getActorDebtorCategory");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Fetches a DebtorCategoryOverrideModel rather than a DebtorCategory, wrapped in GetResult
        /// like the other single-item lookups.
        /// </summary>
        public Task<Response<GetResult<DebtorCategoryOverrideModel>>> GetActorDebtorCategoryOverrideForEditAsync(GetActorDebtorCategoryOverrideForEditRequest request)
        {
             var pipelineResult = _httpSender.PostAsync<Response<GetResult<DebtorCategoryOverrideModel>>>(request,@"accounting", @"debtorCategory", @"getActorDebtorCategoryOverrideForEdit");
            pipelineResult.ConfigureAwait(false);
            return pipelineResult;
        }

        /// <summary>
        /// Blocking form of the override fetch; the catch block only logs, so the caller still has
        /// to handle the exception.
        /// </summary>
        public Response<GetResult<DebtorCategoryOverrideModel>> GetActorDebtorCategoryOverrideForEdit(GetActorDebtorCategoryOverrideForEditRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<DebtorCategoryOverrideModel>>>(request, @"accounting", @"debtorCategory", @"getActorDebtorCategoryOverrideForEdit");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Returns DebtorCategoryPreferences for one actor, wrapped in GetResult.
        /// </summary>
        public Task<Response<GetResult<DebtorCategoryPreferences>>> GetActorDebtorPreferencesAsync(GetActorDebtorPreferencesRequest request)
        {
             var pipelineResult = _httpSender.PostAsync<Response<GetResult<DebtorCategoryPreferences>>>(request,@"accounting", @"debtorCategory", @"getActorDebtorPreferences");
            pipelineResult.ConfigureAwait(false);
            return pipelineResult;
        }

        /// <summary>
        /// Blocking form of the preferences lookup, with the same route segments as its async twin.
        /// </summary>
        public Response<GetResult<DebtorCategoryPreferences>> GetActorDebtorPreferences(GetActorDebtorPreferencesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<DebtorCategoryPreferences>>>(request, @"accounting", @"debtorCategory", @"getActorDebtorPreferences");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Plural counterpart of GetActorDebtorCategoryAsync: the response is a list of KeyedResult
        /// entries, each pairing an ActorToOrganizationalUnit key with a DebtorCategory.
        /// </summary>
        public Task<Response<IList<KeyedResult<ActorToOrganizationalUnit, DebtorCategory>>>> GetActorsDebtorCategoryAsync(GetActorsDebtorCategoryRequest request)
        {
             var pipelineResult = _httpSender.PostAsync<Response<IList<KeyedResult<ActorToOrganizationalUnit, DebtorCategory>>>>(request,@"accounting", @"debtorCategory", @"getActorsDebtorCategory");
            pipelineResult.ConfigureAwait(false);
            return pipelineResult;
        }

        /// <summary>
        /// Blocking form; the declared IList type is the type argument handed to the sender, so
        /// changing it here alone would make the two variants ask the sender for different types.
        /// </summary>
        public Response<IList<KeyedResult<ActorToOrganizationalUnit, DebtorCategory>>> GetActorsDebtorCategory(GetActorsDebtorCategoryRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyedResult<ActorToOrganizationalUnit, DebtorCategory>>>>(request, @"accounting", @"debtorCategory", @"getActorsDebtorCategory");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Plural counterpart of the preferences lookup, keyed by ActorToOrganizationalUnit in the
        /// same way as GetActorsDebtorCategoryAsync.
        /// </summary>
        public Task<Response<IList<KeyedResult<ActorToOrganizationalUnit, DebtorCategoryPreferences>>>> GetActorsDebtorPreferencesAsync(GetActorsDebtorPreferencesRequest request)
        {
             var pipelineResult = _httpSender.PostAsync<Response<IList<KeyedResult<ActorToOrganizationalUnit, DebtorCategoryPreferences>>>>(request,@"accounting", @"debtorCategory", @"getActorsDebtorPreferences");
            pipelineResult.ConfigureAwait(false);
            return pipelineResult;
        }

        /// <summary>
        /// Blocking form of the plural preferences lookup.
        /// </summary>
        public Response<IList<KeyedResult<ActorToOrganizationalUnit, DebtorCategoryPreferences>>> GetActorsDebtorPreferences(GetActorsDebtorPreferencesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyedResult<ActorToOrganizationalUnit, DebtorCategoryPreferences>>>>(request, @"accounting", @"debtorCategory", @"getActorsDebtorPreferences");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Results are keyed by int and returned as a concrete List, unlike the IList and
        /// IReadOnlyList used by the other list calls.
        /// </summary>
        public Task<Response<List<KeyedResult<int, DebtorCategory>>>> GetDebtorCategoriesByIdsAsync(GetDebtorCategoriesByIdsRequest request)
        {
             var pipelineResult = _httpSender.PostAsync<Response<List<KeyedResult<int, DebtorCategory>>>>(request,@"accounting", @"debtorCategory", @"getDebtorCategoriesByIds");
            pipelineResult.ConfigureAwait(false);
            return pipelineResult;
        }

        /// <summary>
        /// Blocking form of the lookup by ids, asking the sender for the same
        /// List&lt;KeyedResult&lt;int, DebtorCategory&gt;&gt; type.
        /// </summary>
        public Response<List<KeyedResult<int, DebtorCategory>>> GetDebtorCategoriesByIds(GetDebtorCategoriesByIdsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<KeyedResult<int, DebtorCategory>>>>(request, @"accounting", @"debtorCategory", @"getDebtorCategoriesByIds");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Returns a read-only list of DebtorCategory for the organizational unit named in the
        /// request.
        /// </summary>
        public Task<Response<IReadOnlyList<DebtorCategory>>> GetDebtorCategoriesByOrganizationalUnitAsync(GetDebtorCategoriesByOrganizationalUnitRequest request)
        {
             var pipelineResult = _httpSender.PostAsync<Response<IReadOnlyList<DebtorCategory>>>(request,@"accounting", @"debtorCategory", @"getDebtorCategoriesByOrganizationalUnit");
            pipelineResult.ConfigureAwait(false);
            return pipelineResult;
        }

        /// <summary>
        /// Blocking form of the lookup by organizational unit.
        /// </summary>
        public Response<IReadOnlyList<DebtorCategory>> GetDebtorCategoriesByOrganizationalUnit(GetDebtorCategoriesByOrganizationalUnitRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<DebtorCategory>>>(request, @"accounting", @"debtorCategory", @"getDebtorCategoriesByOrganizationalUnit");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Shares its IReadOnlyList&lt;DebtorCategory&gt; payload type with the lookup by
        /// organizational unit but posts to the separate "getDebtorCategoriesForEdit" operation.
        /// </summary>
        public Task<Response<IReadOnlyList<DebtorCategory>>> GetDebtorCategoriesForEditAsync(GetDebtorCategoriesForEditRequest request)
        {
             var pipelineResult = _httpSender.PostAsync<Response<IReadOnlyList<DebtorCategory>>>(request,@"accounting", @"debtorCategory", @"getDebtorCategoriesForEdit");
            pipelineResult.ConfigureAwait(false);
            return pipelineResult;
        }

        /// <summary>
        /// Blocking form of the edit listing.
        /// </summary>
        public Response<IReadOnlyList<DebtorCategory>> GetDebtorCategoriesForEdit(GetDebtorCategoriesForEditRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<DebtorCategory>>>(request, @"accounting", @"debtorCategory", @"getDebtorCategoriesForEdit");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Single-category lookup driven by GetDebtorCategoryRequest, answered as
        /// GetResult&lt;DebtorCategory&gt;.
        /// </summary>
        public Task<Response<GetResult<DebtorCategory>>> GetDebtorCategoryAsync(GetDebtorCategoryRequest request)
        {
             var pipelineResult = _httpSender.PostAsync<Response<GetResult<DebtorCategory>>>(request,@"accounting", @"debtorCategory", @"getDebtorCategory");
            pipelineResult.ConfigureAwait(false);
            return pipelineResult;
        }

        /// <summary>
        /// Blocking form of the single-category lookup.
        /// </summary>
        public Response<GetResult<DebtorCategory>> GetDebtorCategory(GetDebtorCategoryRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<DebtorCategory>>>(request, @"accounting", @"debtorCategory", @"getDebtorCategory");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Payload is a DefinedLevelsInfo object rather than a category.
        /// </summary>
        public Task<Response<DefinedLevelsInfo>> GetDebtorCategoryDefinedLevelsAsync(GetDebtorCategoryDefinedLevelsRequest request)
        {
             var pipelineResult = _httpSender.PostAsync<Response<DefinedLevelsInfo>>(request,@"accounting", @"debtorCategory", @"getDebtorCategoryDefinedLevels");
            pipelineResult.ConfigureAwait(false);
            return pipelineResult;
        }

        /// <summary>
        /// Blocking form of the defined-levels query.
        /// </summary>
        public Response<DefinedLevelsInfo> GetDebtorCategoryDefinedLevels(GetDebtorCategoryDefinedLevelsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<DefinedLevelsInfo>>(request, @"accounting", @"debtorCategory", @"getDebtorCategoryDefinedLevels");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Payload is a bool, carried inside Response like every other result.
        /// </summary>
        public Task<Response<bool>> IsDebtorCategorySystemNameUniqueAsync(IsDebtorCategorySystemNameUniqueRequest request)
        {
             var pipelineResult = _httpSender.PostAsync<Response<bool>>(request,@"accounting", @"debtorCategory", @"isDebtorCategorySystemNameUnique");
            pipelineResult.ConfigureAwait(false);
            return pipelineResult;
        }

        /// <summary>
        /// Blocking form of the uniqueness check; its answer arrives inside the Response just as it
        /// does for the async twin.
        /// </summary>
        public Response<bool> IsDebtorCategorySystemNameUnique(IsDebtorCategorySystemNameUniqueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, @"accounting", @"debtorCategory", @"isDebtorCategorySystemNameUnique");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Command with no data payload; like every async call here, it returns the sender's task
        /// without awaiting it.
        /// </summary>
        public Task<Response<Unit>> PropagateDebtorCategoryToChildLevelsAsync(PropagateDebtorCategoryToChildLevelsCommand command)
        {
             var pipelineResult = _httpSender.PostAsync<Response<Unit>>(command,@"accounting", @"debtorCategory", @"propagateDebtorCategoryToChildLevels");
            pipelineResult.ConfigureAwait(false);
            return pipelineResult;
        }

        /// <summary>
        /// Blocking form of the propagate command.
        /// </summary>
        public Response<Unit> PropagateDebtorCategoryToChildLevels(PropagateDebtorCategoryToChildLevelsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, @"accounting", @"debtorCategory", @"propagateDebtorCategoryToChildLevels");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Command answered by Response&lt;Unit&gt;, posted under
        /// "resetDebtorCategoryDefinedOnCurrentLevel".
        /// </summary>
        public Task<Response<Unit>> ResetDebtorCategoryDefinedOnCurrentLevelAsync(ResetDebtorCategoryDefinedOnCurrentLevelCommand command)
        {
             var pipelineResult = _httpSender.PostAsync<Response<Unit>>(command,@"accounting", @"debtorCategory", @"resetDebtorCategoryDefinedOnCurrentLevel");
            pipelineResult.ConfigureAwait(false);
            return pipelineResult;
        }

        /// <summary>
        /// Blocking form of the reset command.
        /// </summary>
        public Response<Unit> ResetDebtorCategoryDefinedOnCurrentLevel(ResetDebtorCategoryDefinedOnCurrentLevelCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, @"accounting", @"debtorCategory", @"resetDebtorCategoryDefinedOnCurrentLevel");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Updates the category assignment of actors through UpdateActorsDebtorCategoryCommand; the
        /// response carries no data payload.
        /// </summary>
        public Task<Response<Unit>> UpdateActorsDebtorCategoryAsync(UpdateActorsDebtorCategoryCommand command)
        {
             var pipelineResult = _httpSender.PostAsync<Response<Unit>>(command,@"accounting", @"debtorCategory", @"updateActorsDebtorCategory");
            pipelineResult.ConfigureAwait(false);
            return pipelineResult;
        }

        /// <summary>
        /// Blocking form of the actor update.
        /// </summary>
        public Response<Unit> UpdateActorsDebtorCategory(UpdateActorsDebtorCategoryCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, @"accounting", @"debtorCategory", @"updateActorsDebtorCategory");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Sends UpdateDebtorCategoryCommand, which is a different command type from the one used
        /// by UpdateActorsDebtorCategory.
        /// </summary>
        public Task<Response<Unit>> UpdateDebtorCategoryAsync(UpdateDebtorCategoryCommand command)
        {
             var pipelineResult = _httpSender.PostAsync<Response<Unit>>(command,@"accounting", @"debtorCategory", @"updateDebtorCategory");
            pipelineResult.ConfigureAwait(false);
            return pipelineResult;
        }

        /// <summary>
        /// Blocking form of the category update.
        /// </summary>
        public Response<Unit> UpdateDebtorCategory(UpdateDebtorCategoryCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, @"accounting", @"debtorCategory", @"updateDebtorCategory");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Last command pair in the class; it uses the same Response&lt;Unit&gt; shape as the other
        /// non-create commands.
        /// </summary>
        public Task<Response<Unit>> UseDebtorCategoryFromBaseLevelAsync(UseDebtorCategoryFromBaseLevelCommand command)
        {
             var pipelineResult = _httpSender.PostAsync<Response<Unit>>(command,@"accounting", @"debtorCategory", @"useDebtorCategoryFromBaseLevel");
            pipelineResult.ConfigureAwait(false);
            return pipelineResult;
        }

        /// <summary>
        /// Blocking form of UseDebtorCategoryFromBaseLevelAsync; like every blocking method here,
        /// it logs a warning and rethrows on failure.
        /// </summary>
        public Response<Unit> UseDebtorCategoryFromBaseLevel(UseDebtorCategoryFromBaseLevelCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, @"accounting", @"debtorCategory", @"useDebtorCategoryFromBaseLevel");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
