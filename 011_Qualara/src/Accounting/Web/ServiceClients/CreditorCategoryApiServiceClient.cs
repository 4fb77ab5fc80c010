/*
 * Turns the remote accounting service's creditor category operations into local calls. Each
 * request or command object is posted over HTTP to a route built from accounting, creditorCategory
 * and an action name. Every operation comes as a pair: a task-returning method that calls
 * PostAsync, and a blocking one that calls Post inside a try block, logs any exception at warning
 * level and rethrows it. The type argument passed to the sender sets what the reply is read back
 * as, always a Response wrapping that operation's result type. The sender and the log are
 * inherited from the WebClient base and are filled in through the constructor.
 */
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// One object implements both the async and the blocking client interface, so a single instance
    /// can be handed out under either one.
    /// </summary>
    internal class CreditorCategoryApiServiceClient : WebClient<ICreditorCategoryApiServiceAsyncClient>, ICreditorCategoryApiServiceAsyncClient, ICreditorCategoryApiServiceClient
    {
        /// <summary>
        /// Configuration, typed log and sender go straight to the base; this class declares no
        /// fields of its own.
        /// </summary>
        public CreditorCategoryApiServiceClient(WebClientConfiguration config, ILog<CreditorCategoryApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// The base gets this same instance as its async service, because the class already
        /// implements that interface itself.
        /// </summary>
        public override ICreditorCategoryApiServiceAsyncClient Service => this;

        /// <summary>
        /// Returns the sender's task without awaiting it and without logging, so a failure reaches
        /// the caller only through that task or through an exception thrown by PostAsync itself.
        /// </summary>
        public Task<Response<CreditorCategoriesValidationResult>> CheckCreditorCategoriesValidAsync(CheckCreditorCategoriesValidRequest request)
        {
            // Each action name is the method name without Async and with a lower-case first
            // letter, here checkCreditorCategoriesValid; a new pair should follow the same
            // pattern, and both halves of a pair must use the same string.
            var task = _httpSender.PostAsync<Response<CreditorCategoriesValidationResult>>(request, "accounting",  "creditorCategory",  "checkCreditorCategoriesValid");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocks until the reply has been read, unlike CheckCreditorCategoriesValidAsync, which
        /// posts the same request to the same route.
        /// </summary>
        public Response<CreditorCategoriesValidationResult> CheckCreditorCategoriesValid(CheckCreditorCategoriesValidRequest request)
        {
            try
            {
                return _httpSender.Post<Response<CreditorCategoriesValidationResult>>(request, "accounting",  "creditorCategory",  "checkCreditorCategoriesValid");
            }
            catch (System.Exception e)
            {
                // Exception.ToString includes the message, the inner exceptions and the stack, so
                // the warning keeps the whole failure even if a caller later swallows the rethrown
                // exception.
                _log.Warn(e.ToString());
                throw;
            }
        } 

        /// <summary>
        /// Uses the same CreditorCategoriesValidationResult as the plain check, but with its own
        /// request type and action name, so the two checks reach different endpoints.
        /// </summary>
        public Task<Response<CreditorCategoriesValidationResult>> CheckCreditorCategoriesValidForCurrentAccountingMetadataAsync(CheckCreditorCategoriesValidForCurrentAccountingMetadataRequest request)
        {
            var task = _httpSender.PostAsync<Response<CreditorCategoriesValidationResult>>(request, "accounting",  "creditorCategory",  "checkCreditorCategoriesValidForCurrentAccountingMetadata");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// With this call the sender receives accounting, creditorCategory and
        /// checkCreditorCategoriesValidForCurrentAccountingMetadata as its route segments.
        /// </summary>
        public Response<CreditorCategoriesValidationResult> CheckCreditorCategoriesValidForCurrentAccountingMetadata(CheckCreditorCategoriesValidForCurrentAccountingMetadataRequest request)
        {
            try
            {
                return _httpSender.Post<Response<CreditorCategoriesValidationResult>>(request, "accounting",  "creditorCategory",  "checkCreditorCategoriesValidForCurrentAccountingMetadata");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        } 

        /// <summary>
        /// The reply is a plain int inside Response, and the type argument asks the sender for
        /// exactly that type, so changing it changes what the caller gets back.
        /// </summary>
        public Task<Response<int>> CreateCreditorCategoryAsync(CreateCreditorCategoryCommand command)
        {
            var task = _httpSender.PostAsync<Response<int>>(command, "accounting",  "creditorCategory",  "createCreditorCategory");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// A caller that retries this blocking create after a failure produces one warning for each
        /// failed attempt, because every catch logs before rethrowing.
        /// </summary>
        public Response<int> CreateCreditorCategory(CreateCreditorCategoryCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "accounting",  "creditorCategory",  "createCreditorCategory");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        } 

        /// <summary>
        /// Response&lt;Unit&gt; is used where the operation returns no data of its own, so a caller
        /// has only the Response wrapper to inspect.
        /// </summary>
        public Task<Response<Unit>> DeleteCreditorCategoryAsync(DeleteCreditorCategoryCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting",  "creditorCategory",  "deleteCreditorCategory");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Same route and command type as DeleteCreditorCategoryAsync; only the way of waiting for
        /// the reply differs.
        /// </summary>
        public Response<Unit> DeleteCreditorCategory(DeleteCreditorCategoryCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "accounting",  "creditorCategory",  "deleteCreditorCategory");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        } 

        /// <summary>
        /// Asks for one actor's category, wrapped in GetResult&lt;CreditorCategory&gt;;
        /// GetActorsCreditorCategory is the form that takes many actors at once.
        /// </summary>
        public Task<Response<GetResult<CreditorCategory>>> GetActorCreditorCategoryAsync(GetActorCreditorCategoryRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<CreditorCategory>>>(request, "accounting",  "creditorCategory",  "getActorCreditorCategory");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// The request object is posted unchanged; nothing in this class looks inside it.
        /// </summary>
        public Response<GetResult<CreditorCategory>> GetActorCreditorCategory(GetActorCreditorCategoryRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<CreditorCategory>>>(request, "accounting",  "creditorCategory",  "getActorCreditorCategory");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        } 

        /// <summary>
        /// Reads a CreditorCategoryOverrideModel instead of a CreditorCategory, wrapped in
        /// GetResult in the same way as the single-actor lookup.
        /// </summary>
        public Task<Response<GetResult<CreditorCategoryOverrideModel>>> GetActorCreditorCategoryOverrideForEditAsync(GetActorCreditorCategoryOverrideForEditRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<CreditorCategoryOverrideModel>>>(request, "accounting",  "creditorCategory",  "getActorCreditorCategoryOverrideForEdit");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// A wrong type argument here would ask the sender for a type that does not match what this
        /// endpoint returns, so it has to stay in step with the async form.
        /// </summary>
        public Response<GetResult<CreditorCategoryOverrideModel>> GetActorCreditorCategoryOverrideForEdit(GetActorCreditorCategoryOverrideForEditRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<CreditorCategoryOverrideModel>>>(request, "accounting",  "creditorCategory",  "getActorCreditorCategoryOverrideForEdit");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        } 

        /// <summary>
        /// Reads CreditorCategoryPreferences for one actor, wrapped in GetResult like the category
        /// lookups above.
        /// </summary>
        public Task<Response<GetResult<CreditorCategoryPreferences>>> GetActorCreditorPreferencesAsync(GetActorCreditorPreferencesRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<CreditorCategoryPreferences>>>(request, "accounting",  "creditorCategory",  "getActorCreditorPreferences");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// The blocking form of the single-actor preferences lookup, posting to
        /// getActorCreditorPreferences.
        /// </summary>
        public Response<GetResult<CreditorCategoryPreferences>> GetActorCreditorPreferences(GetActorCreditorPreferencesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<CreditorCategoryPreferences>>>(request, "accounting",  "creditorCategory",  "getActorCreditorPreferences");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        } 

        /// <summary>
        /// The bulk lookup returns a list of KeyedResult keyed by ActorToOrganizationalUnit, so
        /// each category can be matched back to its actor and unit pair by key.
        /// </summary>
        public Task<Response<IList<KeyedResult<ActorToOrganizationalUnit, CreditorCategory>>>> GetActorsCreditorCategoryAsync(GetActorsCreditorCategoryRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<KeyedResult<ActorToOrganizationalUnit, CreditorCategory>>>>(request, "accounting",  "creditorCategory",  "getActorsCreditorCategory");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// The long generic type is repeated in the signature and in the Post call, and the two
        /// must match for the method to compile.
        /// </summary>
        public Response<IList<KeyedResult<ActorToOrganizationalUnit, CreditorCategory>>> GetActorsCreditorCategory(GetActorsCreditorCategoryRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyedResult<ActorToOrganizationalUnit, CreditorCategory>>>>(request, "accounting",  "creditorCategory",  "getActorsCreditorCategory");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        } 

        /// <summary>
        /// Bulk form of GetActorCreditorPreferences, with the same keyed list shape as
        /// GetActorsCreditorCategory but carrying CreditorCategoryPreferences.
        /// </summary>
        public Task<Response<IList<KeyedResult<ActorToOrganizationalUnit, CreditorCategoryPreferences>>>> GetActorsCreditorPreferencesAsync(GetActorsCreditorPreferencesRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<KeyedResult<ActorToOrganizationalUnit, CreditorCategoryPreferences>>>>(request, "accounting",  "creditorCategory",  "getActorsCreditorPreferences");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Each entry in the returned list pairs one ActorToOrganizationalUnit key with that pair's
        /// preferences.
        /// </summary>
        public Response<IList<KeyedResult<ActorToOrganizationalUnit, CreditorCategoryPreferences>>> GetActorsCreditorPreferences(GetActorsCreditorPreferencesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyedResult<ActorToOrganizationalUnit, CreditorCategoryPreferences>>>>(request, "accounting",  "creditorCategory",  "getActorsCreditorPreferences");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        } 

        /// <summary>
        /// Returns a flat IList of CreditorCategoryPreferencesEntry rather than keyed results, so
        /// any grouping by actor is left to the caller.
        /// </summary>
        public Task<Response<IList<CreditorCategoryPreferencesEntry>>> GetAllActorCreditorPreferencesAsync(GetAllActorCreditorPreferencesRequest request)
        {
            var task = _httpSender.PostAsync<Response<IList<CreditorCategoryPreferencesEntry>>>(request, "accounting",  "creditorCategory",  "getAllActorCreditorPreferences");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Posts to getAllActorCreditorPreferences and blocks until that list has been read.
        /// </summary>
        public Response<IList<CreditorCategoryPreferencesEntry>> GetAllActorCreditorPreferences(GetAllActorCreditorPreferencesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<CreditorCategoryPreferencesEntry>>>(request, "accounting",  "creditorCategory",  "getAllActorCreditorPreferences");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        } 

        /// <summary>
        /// The result is typed as IReadOnlyList, unlike the IList results above, so callers get a
        /// list interface without add or remove.
        /// </summary>
        public Task<Response<IReadOnlyList<CreditorCategory>>> GetCreditorCategoriesByOrganizationalUnitAsync(GetCreditorCategoriesByOrganizationalUnitRequest request)
        {
            var task = _httpSender.PostAsync<Response<IReadOnlyList<CreditorCategory>>>(request, "accounting",  "creditorCategory",  "getCreditorCategoriesByOrganizationalUnit");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking lookup of the categories for an organizational unit, read back as a read-only
        /// list.
        /// </summary>
        public Response<IReadOnlyList<CreditorCategory>> GetCreditorCategoriesByOrganizationalUnit(GetCreditorCategoriesByOrganizationalUnitRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<CreditorCategory>>>(request, "accounting",  "creditorCategory",  "getCreditorCategoriesByOrganizationalUnit");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        } 

        /// <summary>
        /// Same read-only list shape as the lookup by organizational unit, but with its own request
        /// type and action name.
        /// </summary>
        public Task<Response<IReadOnlyList<CreditorCategory>>> GetCreditorCategoriesForEditAsync(GetCreditorCategoriesForEditRequest request)
        {
            var task = _httpSender.PostAsync<Response<IReadOnlyList<CreditorCategory>>>(request, "accounting",  "creditorCategory",  "getCreditorCategoriesForEdit");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// The blocking form of getCreditorCategoriesForEdit.
        /// </summary>
        public Response<IReadOnlyList<CreditorCategory>> GetCreditorCategoriesForEdit(GetCreditorCategoriesForEditRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<CreditorCategory>>>(request, "accounting",  "creditorCategory",  "getCreditorCategoriesForEdit");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        } 

        /// <summary>
        /// Single-category lookup wrapped in GetResult&lt;CreditorCategory&gt;, the same wrapper
        /// used by GetActorCreditorCategory.
        /// </summary>
        public Task<Response<GetResult<CreditorCategory>>> GetCreditorCategoryAsync(GetCreditorCategoryRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<CreditorCategory>>>(request, "accounting",  "creditorCategory",  "getCreditorCategory");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Posts to getCreditorCategory and blocks until the wrapped category has been read.
        /// </summary>
        public Response<GetResult<CreditorCategory>> GetCreditorCategory(GetCreditorCategoryRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<CreditorCategory>>>(request, "accounting",  "creditorCategory",  "getCreditorCategory");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        } 

        /// <summary>
        /// Reads a DefinedLevelsInfo object; this class only passes it through and never inspects
        /// its contents.
        /// </summary>
        public Task<Response<DefinedLevelsInfo>> GetCreditorCategoryDefinedLevelsAsync(GetCreditorCategoryDefinedLevelsRequest request)
        {
            var task = _httpSender.PostAsync<Response<DefinedLevelsInfo>>(request, "accounting",  "creditorCategory",  "getCreditorCategoryDefinedLevels");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form of the defined-levels lookup on the same route.
        /// </summary>
        public Response<DefinedLevelsInfo> GetCreditorCategoryDefinedLevels(GetCreditorCategoryDefinedLevelsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<DefinedLevelsInfo>>(request, "accounting",  "creditorCategory",  "getCreditorCategoryDefinedLevels");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        } 

        /// <summary>
        /// The uniqueness answer comes back as a bool inside Response, so the sender is asked for
        /// Response&lt;bool&gt;.
        /// </summary>
        public Task<Response<bool>> IsCreditorCategorySystemNameUniqueAsync(IsCreditorCategorySystemNameUniqueRequest request)
        {
            var task = _httpSender.PostAsync<Response<bool>>(request, "accounting",  "creditorCategory",  "isCreditorCategorySystemNameUnique");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Posts to isCreditorCategorySystemNameUnique and blocks until the bool answer has been
        /// read.
        /// </summary>
        public Response<bool> IsCreditorCategorySystemNameUnique(IsCreditorCategorySystemNameUniqueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "accounting",  "creditorCategory",  "isCreditorCategorySystemNameUnique");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        } 

        /// <summary>
        /// A command with a Response&lt;Unit&gt; reply, like delete, reset, update and the
        /// base-level switch that follow.
        /// </summary>
        public Task<Response<Unit>> PropagateCreditorCategoryToChildLevelsAsync(PropagateCreditorCategoryToChildLevelsCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting",  "creditorCategory",  "propagateCreditorCategoryToChildLevels");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form of the propagate command, posting to
        /// propagateCreditorCategoryToChildLevels.
        /// </summary>
        public Response<Unit> PropagateCreditorCategoryToChildLevels(PropagateCreditorCategoryToChildLevelsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "accounting",  "creditorCategory",  "propagateCreditorCategoryToChildLevels");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        } 

        /// <summary>
        /// Posts the reset command to resetCreditorCategoryDefinedOnCurrentLevel and hands back the
        /// pending task.
        /// </summary>
        public Task<Response<Unit>> ResetCreditorCategoryDefinedOnCurrentLevelAsync(ResetCreditorCategoryDefinedOnCurrentLevelCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting",  "creditorCategory",  "resetCreditorCategoryDefinedOnCurrentLevel");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocks until the reset command's Response&lt;Unit&gt; reply has been read.
        /// </summary>
        public Response<Unit> ResetCreditorCategoryDefinedOnCurrentLevel(ResetCreditorCategoryDefinedOnCurrentLevelCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "accounting",  "creditorCategory",  "resetCreditorCategoryDefinedOnCurrentLevel");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        } 

        /// <summary>
        /// The update for actors uses its own command type and route, separate from
        /// UpdateCreditorCategory further down.
        /// </summary>
        public Task<Response<Unit>> UpdateActorsCreditorCategoryAsync(UpdateActorsCreditorCategoryCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting",  "creditorCategory",  "updateActorsCreditorCategory");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form of the actors update, posting to updateActorsCreditorCategory.
        /// </summary>
        public Response<Unit> UpdateActorsCreditorCategory(UpdateActorsCreditorCategoryCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "accounting",  "creditorCategory",  "updateActorsCreditorCategory");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        } 

        /// <summary>
        /// Posts the category update command and returns the sender's task without waiting for it.
        /// </summary>
        public Task<Response<Unit>> UpdateCreditorCategoryAsync(UpdateCreditorCategoryCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting",  "creditorCategory",  "updateCreditorCategory");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form of the category update, with the same logging and rethrow as every other
        /// blocking method here.
        /// </summary>
        public Response<Unit> UpdateCreditorCategory(UpdateCreditorCategoryCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "accounting",  "creditorCategory",  "updateCreditorCategory");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        } 

        /// <summary>
        /// The last operation pair, built the same way: a command posted to
        /// useCreditorCategoryFromBaseLevel with a Response&lt;Unit&gt; reply.
        /// </summary>
        public Task<Response<Unit>> UseCreditorCategoryFromBaseLevelAsync(UseCreditorCategoryFromBaseLevelCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting",  "creditorCategory",  "useCreditorCategoryFromBaseLevel");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> UseCreditorCategoryFromBaseLevel(UseCreditorCategoryFromBaseLevelCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "accounting",  "creditorCategory",  "useCreditorCategoryFromBaseLevel");
            }
            catch (System.Exception e)
            {
                // As in every catch here, the warning carries only the exception text, not the
                // command that was sent.
                _log.Warn(e.ToString());
                throw;
            }
        } 
    }
}
