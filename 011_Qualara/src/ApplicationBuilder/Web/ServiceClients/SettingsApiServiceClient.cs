/*
 * Calls a remote settings service over HTTP on behalf of the application builder, covering setting
 * categories, levels, level types, value types and values. Each operation comes in two forms: an
 * async one that hands back the sender's task directly, and a blocking one that makes the same
 * POST inside a try/catch. Both forms send the request or command object as the body with the
 * fixed segments "appBuilder" and "settings" plus an operation name, and expect a Response wrapper
 * around that operation's result type. The class keeps no state of its own and relies on the
 * sender and logger held by its base class, so no call depends on an earlier one. Blocking
 * failures are logged at warning level and rethrown unchanged, while the async forms add no
 * logging and pass any exception or faulted task straight to the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    /// <summary>
    /// The class serves both the async and the blocking client interfaces at once, so one
    /// registered instance can be handed out under either contract. The base class is closed over
    /// the async interface, which is why Service below returns this instance.
    /// </summary>
    internal class SettingsApiServiceClient : WebClient<ISettingsApiServiceAsyncClient>, ISettingsApiServiceAsyncClient, ISettingsApiServiceClient
    {
        /// <summary>
        /// The constructor only forwards the configuration, typed logger and sender to the base
        /// class and does no checks of its own. Every method below uses the _httpSender and _log
        /// members that the base sets up from these arguments.
        /// </summary>
        public SettingsApiServiceClient(WebClientConfiguration config, ILog<SettingsApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returning this means the base class's Service points back at the same object, so async
        /// calls made through it run the methods in this class rather than a separate proxy.
        /// </summary>
        public override ISettingsApiServiceAsyncClient Service => this;

        /// <summary>
        /// The async form has no try/catch. Whatever PostAsync throws, or a task it leaves faulted,
        /// reaches the caller without being logged here, unlike the blocking twin below.
        /// </summary>
        public Task<Response<CopySettingValuesResultCode>> CopySettingValuesAsync(CopySettingValuesCommand command)
            => _httpSender.PostAsync<Response<CopySettingValuesResultCode>>(command, "appBuilder", "settings", "copySettingValues");

        /// <summary>
        /// The blocking form makes the same POST as the async form with identical route segments
        /// and result type. Keeping each pair in step matters, because callers may switch between
        /// the two interfaces and expect the same endpoint.
        /// </summary>
        public Response<CopySettingValuesResultCode> CopySettingValues(CopySettingValuesCommand command)
        {
            try
            {
                // The last three arguments select the endpoint; only the final segment changes
                // from method to method, while "appBuilder" and "settings" stay fixed across the
                // whole class.
                return _httpSender.Post<Response<CopySettingValuesResultCode>>(command, "appBuilder", "settings", "copySettingValues");
            }
            catch (Exception ex)
            {
                // ex.ToString() writes the exception type, message, any inner exceptions and the
                // stack trace into a single warning entry, which gives more than logging the
                // message alone.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the same exception object with its original stack trace,
                // so callers see the sender's failure exactly as it happened. Only the logging is
                // added, and nothing is swallowed or wrapped.
                throw;
            }
        }

        /// <summary>
        /// Creating a category returns a CreateResult inside the Response rather than a bare value.
        /// CreateSettingValueType uses the same wrapper.
        /// </summary>
        public Task<Response<CreateResult>> CreateSettingCategoryAsync(CreateSettingCategoryCommand command)
            => _httpSender.PostAsync<Response<CreateResult>>(command, "appBuilder", "settings", "createSettingCategory");

        public Response<CreateResult> CreateSettingCategory(CreateSettingCategoryCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateResult>>(command, "appBuilder", "settings", "createSettingCategory");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Unlike the other create calls, creating a level expects a plain int payload, so callers
        /// must read the result as a number and not as a CreateResult.
        /// </summary>
        public Task<Response<int>> CreateSettingLevelAsync(CreateSettingLevelCommand command)
            => _httpSender.PostAsync<Response<int>>(command, "appBuilder", "settings", "createSettingLevel");

        /// <summary>
        /// The blocking form mirrors the async one, including the int result type. Changing one
        /// without the other would make the two interfaces decode different shapes from the same
        /// endpoint.
        /// </summary>
        public Response<int> CreateSettingLevel(CreateSettingLevelCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "appBuilder", "settings", "createSettingLevel");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<CreateResult>> CreateSettingValueTypeAsync(CreateSettingValueTypeCommand command)
            => _httpSender.PostAsync<Response<CreateResult>>(command, "appBuilder", "settings", "createSettingValueType");

        public Response<CreateResult> CreateSettingValueType(CreateSettingValueTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateResult>>(command, "appBuilder", "settings", "createSettingValueType");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Deleting a category yields a DeleteResultCode, while the removal calls further down
        /// return Unit. Outcome codes therefore come only from this delete, from CopySettingValues
        /// and from the create calls.
        /// </summary>
        public Task<Response<DeleteResultCode>> DeleteSettingCategoryAsync(DeleteSettingCategoryCommand command)
            => _httpSender.PostAsync<Response<DeleteResultCode>>(command, "appBuilder", "settings", "deleteSettingCategory");

        public Response<DeleteResultCode> DeleteSettingCategory(DeleteSettingCategoryCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(command, "appBuilder", "settings", "deleteSettingCategory");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reads go out as POST too, with the request object as the body, so query criteria travel
        /// in the payload rather than in the route. The result is a list of SettingValueOnLevel,
        /// the same shape GetSettingValuesOnLevels returns.
        /// </summary>
        public Task<Response<List<SettingValueOnLevel>>> GetAllSettingValuesAsync(GetAllSettingValuesRequest request)
            => _httpSender.PostAsync<Response<List<SettingValueOnLevel>>>(request, "appBuilder", "settings", "getAllSettingValues");

        public Response<List<SettingValueOnLevel>> GetAllSettingValues(GetAllSettingValuesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<SettingValueOnLevel>>>(request, "appBuilder", "settings", "getAllSettingValues");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// This call returns the lighter SettingValueOnly list, the same element type as
        /// GetSettingValuesOnly, but it takes its own request type and targets its own endpoint.
        /// </summary>
        public Task<Response<List<SettingValueOnly>>> GetCategoriesSettingValuesAsync(GetCategoriesSettingValuesRequest request)
            => _httpSender.PostAsync<Response<List<SettingValueOnly>>>(request, "appBuilder", "settings", "getCategoriesSettingValues");

        public Response<List<SettingValueOnly>> GetCategoriesSettingValues(GetCategoriesSettingValuesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<SettingValueOnly>>>(request, "appBuilder", "settings", "getCategoriesSettingValues");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The result is a list of SettingLevelEntity, which differs from the SettingLevel elements
        /// returned by GetSettingLevels and GetSettingLevelsForType, so callers cannot treat the
        /// two lists as interchangeable.
        /// </summary>
        public Task<Response<List<SettingLevelEntity>>> GetChildrenSettingLevelsAsync(GetChildrenSettingLevelsRequest request)
            => _httpSender.PostAsync<Response<List<SettingLevelEntity>>>(request, "appBuilder", "settings", "getChildrenSettingLevels");

        public Response<List<SettingLevelEntity>> GetChildrenSettingLevels(GetChildrenSettingLevelsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<SettingLevelEntity>>>(request, "appBuilder", "settings", "getChildrenSettingLevels");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// This returns every matching category as a plain list. The system-name lookup below
        /// instead wraps a single category in GetResult.
        /// </summary>
        public Task<Response<List<SettingCategory>>> GetSettingCategoriesAsync(GetSettingCategoriesRequest request)
            => _httpSender.PostAsync<Response<List<SettingCategory>>>(request, "appBuilder", "settings", "getSettingCategories");

        public Response<List<SettingCategory>> GetSettingCategories(GetSettingCategoriesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<SettingCategory>>>(request, "appBuilder", "settings", "getSettingCategories");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// A lookup of a single item comes back inside GetResult, not as a bare SettingCategory.
        /// Callers should read the found or not-found outcome from that wrapper and not expect a
        /// null payload.
        /// </summary>
        public Task<Response<GetResult<SettingCategory>>> GetSettingCategoryBySystemNameAsync(GetSettingCategoryBySystemNameRequest request)
            => _httpSender.PostAsync<Response<GetResult<SettingCategory>>>(request, "appBuilder", "settings", "getSettingCategoryBySystemName");

        public Response<GetResult<SettingCategory>> GetSettingCategoryBySystemName(GetSettingCategoryBySystemNameRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<SettingCategory>>>(request, "appBuilder", "settings", "getSettingCategoryBySystemName");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// GetSettingLevel and GetSettingLevelByName share the same result type, GetResult of
        /// SettingLevel, and differ only in request type and endpoint name.
        /// </summary>
        public Task<Response<GetResult<SettingLevel>>> GetSettingLevelAsync(GetSettingLevelRequest request)
            => _httpSender.PostAsync<Response<GetResult<SettingLevel>>>(request, "appBuilder", "settings", "getSettingLevel");

        public Response<GetResult<SettingLevel>> GetSettingLevel(GetSettingLevelRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<SettingLevel>>>(request, "appBuilder", "settings", "getSettingLevel");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The by-name lookup decodes the same wrapper as GetSettingLevel, so code that handles one
        /// result can handle the other.
        /// </summary>
        public Task<Response<GetResult<SettingLevel>>> GetSettingLevelByNameAsync(GetSettingLevelByNameRequest request)
            => _httpSender.PostAsync<Response<GetResult<SettingLevel>>>(request, "appBuilder", "settings", "getSettingLevelByName");

        public Response<GetResult<SettingLevel>> GetSettingLevelByName(GetSettingLevelByNameRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<SettingLevel>>>(request, "appBuilder", "settings", "getSettingLevelByName");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The list form returns SettingLevel elements directly, with no GetResult wrapper around
        /// each item.
        /// </summary>
        public Task<Response<List<SettingLevel>>> GetSettingLevelsAsync(GetSettingLevelsRequest request)
            => _httpSender.PostAsync<Response<List<SettingLevel>>>(request, "appBuilder", "settings", "getSettingLevels");

        public Response<List<SettingLevel>> GetSettingLevels(GetSettingLevelsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<SettingLevel>>>(request, "appBuilder", "settings", "getSettingLevels");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Like GetSettingLevels this returns a list of SettingLevel, but it posts a
        /// GetSettingLevelsForType request to its own endpoint.
        /// </summary>
        public Task<Response<List<SettingLevel>>> GetSettingLevelsForTypeAsync(GetSettingLevelsForTypeRequest request)
            => _httpSender.PostAsync<Response<List<SettingLevel>>>(request, "appBuilder", "settings", "getSettingLevelsForType");

        public Response<List<SettingLevel>> GetSettingLevelsForType(GetSettingLevelsForTypeRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<SettingLevel>>>(request, "appBuilder", "settings", "getSettingLevelsForType");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Unlike the other single-item lookups, this one returns SettingLevelType directly inside
        /// Response with no GetResult wrapper.
        /// </summary>
        public Task<Response<SettingLevelType>> GetSettingLevelTypeAsync(GetSettingLevelTypeRequest request)
            => _httpSender.PostAsync<Response<SettingLevelType>>(request, "appBuilder", "settings", "getSettingLevelType");

        public Response<SettingLevelType> GetSettingLevelType(GetSettingLevelTypeRequest request)
        {
            try
            {
                return _httpSender.Post<Response<SettingLevelType>>(request, "appBuilder", "settings", "getSettingLevelType");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// This result is the only list declared as IReadOnlyList, so callers holding it through
        /// this type cannot add or remove items, unlike the List results elsewhere in the class.
        /// </summary>
        public Task<Response<IReadOnlyList<SettingLevelType>>> GetSettingLevelTypesAsync(GetSettingLevelTypesRequest request)
            => _httpSender.PostAsync<Response<IReadOnlyList<SettingLevelType>>>(request, "appBuilder", "settings", "getSettingLevelTypes");

        public Response<IReadOnlyList<SettingLevelType>> GetSettingLevelTypes(GetSettingLevelTypesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<SettingLevelType>>>(request, "appBuilder", "settings", "getSettingLevelTypes");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Despite the Types name, the elements are SettingValueType, the same type the system-name
        /// lookup and the create and update value-type commands work with.
        /// </summary>
        public Task<Response<List<SettingValueType>>> GetSettingTypesAsync(GetSettingTypesRequest request)
            => _httpSender.PostAsync<Response<List<SettingValueType>>>(request, "appBuilder", "settings", "getSettingTypes");

        public Response<List<SettingValueType>> GetSettingTypes(GetSettingTypesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<SettingValueType>>>(request, "appBuilder", "settings", "getSettingTypes");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// This returns full SettingValue records. GetSettingValuesOnly further down returns the
        /// lighter SettingValueOnly type instead.
        /// </summary>
        public Task<Response<List<SettingValue>>> GetSettingValuesAsync(GetSettingValuesRequest request)
            => _httpSender.PostAsync<Response<List<SettingValue>>>(request, "appBuilder", "settings", "getSettingValues");

        public Response<List<SettingValue>> GetSettingValues(GetSettingValuesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<SettingValue>>>(request, "appBuilder", "settings", "getSettingValues");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Results come back grouped: each KeyedResult pairs a TenantAndLevel key with an IList of
        /// SettingValue, so callers match values to a tenant and level through the key rather than
        /// by position.
        /// </summary>
        public Task<Response<List<KeyedResult<TenantAndLevel, IList<SettingValue>>>>> GetSettingValuesForTenantsAsync(GetSettingValuesForTenantsRequest request)
            => _httpSender.PostAsync<Response<List<KeyedResult<TenantAndLevel, IList<SettingValue>>>>>(request, "appBuilder", "settings", "getSettingValuesForTenants");

        public Response<List<KeyedResult<TenantAndLevel, IList<SettingValue>>>> GetSettingValuesForTenants(GetSettingValuesForTenantsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<KeyedResult<TenantAndLevel, IList<SettingValue>>>>>(request, "appBuilder", "settings", "getSettingValuesForTenants");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// This has the same result shape as GetAllSettingValues but its own request type and
        /// endpoint.
        /// </summary>
        public Task<Response<List<SettingValueOnLevel>>> GetSettingValuesOnLevelsAsync(GetSettingValuesOnLevelsRequest request)
            => _httpSender.PostAsync<Response<List<SettingValueOnLevel>>>(request, "appBuilder", "settings", "getSettingValuesOnLevels");

        public Response<List<SettingValueOnLevel>> GetSettingValuesOnLevels(GetSettingValuesOnLevelsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<SettingValueOnLevel>>>(request, "appBuilder", "settings", "getSettingValuesOnLevels");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The async and blocking forms both name the getSettingValuesOnly endpoint and decode a
        /// list of SettingValueOnly.
        /// </summary>
        public Task<Response<List<SettingValueOnly>>> GetSettingValuesOnlyAsync(GetSettingValuesOnlyRequest request)
            => _httpSender.PostAsync<Response<List<SettingValueOnly>>>(request, "appBuilder", "settings", "getSettingValuesOnly");

        public Response<List<SettingValueOnly>> GetSettingValuesOnly(GetSettingValuesOnlyRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<SettingValueOnly>>>(request, "appBuilder", "settings", "getSettingValuesOnly");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The value-type lookup returns GetResult of SettingValueType, just as the category lookup
        /// by system name returns GetResult of SettingCategory.
        /// </summary>
        public Task<Response<GetResult<SettingValueType>>> GetSettingValueTypeBySystemNameAsync(GetSettingValueTypeBySystemNameRequest request)
            => _httpSender.PostAsync<Response<GetResult<SettingValueType>>>(request, "appBuilder", "settings", "getSettingValueTypeBySystemName");

        public Response<GetResult<SettingValueType>> GetSettingValueTypeBySystemName(GetSettingValueTypeBySystemNameRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<SettingValueType>>>(request, "appBuilder", "settings", "getSettingValueTypeBySystemName");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The remove, reset, set and update commands all expect a Response of Unit, so success or
        /// failure shows only through the Response wrapper or an exception, with no data payload.
        /// </summary>
        public Task<Response<Unit>> RemoveSettingLevelAsync(RemoveSettingLevelCommand command)
            => _httpSender.PostAsync<Response<Unit>>(command, "appBuilder", "settings", "removeSettingLevel");

        public Response<Unit> RemoveSettingLevel(RemoveSettingLevelCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "appBuilder", "settings", "removeSettingLevel");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Override removal is posted as a command of its own, separate from ResetSettingValue and
        /// RemoveSettingValueType, each with its own endpoint name.
        /// </summary>
        public Task<Response<Unit>> RemoveSettingValueOverridesAsync(RemoveSettingValueOverridesCommand command)
            => _httpSender.PostAsync<Response<Unit>>(command, "appBuilder", "settings", "removeSettingValueOverrides");

        public Response<Unit> RemoveSettingValueOverrides(RemoveSettingValueOverridesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "appBuilder", "settings", "removeSettingValueOverrides");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Removing a value type returns Unit, whereas deleting a category returns a
        /// DeleteResultCode, so the two are handled differently by callers.
        /// </summary>
        public Task<Response<Unit>> RemoveSettingValueTypeAsync(RemoveSettingValueTypeCommand command)
            => _httpSender.PostAsync<Response<Unit>>(command, "appBuilder", "settings", "removeSettingValueType");

        public Response<Unit> RemoveSettingValueType(RemoveSettingValueTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "appBuilder", "settings", "removeSettingValueType");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reset and set take separate command types and separate endpoints, though both return
        /// Unit.
        /// </summary>
        public Task<Response<Unit>> ResetSettingValueAsync(ResetSettingValueCommand command)
            => _httpSender.PostAsync<Response<Unit>>(command, "appBuilder", "settings", "resetSettingValue");

        public Response<Unit> ResetSettingValue(ResetSettingValueCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "appBuilder", "settings", "resetSettingValue");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Setting a value is a POST of the command object, like every other call in this class.
        /// </summary>
        public Task<Response<Unit>> SetSettingValueAsync(SetSettingValueCommand command)
            => _httpSender.PostAsync<Response<Unit>>(command, "appBuilder", "settings", "setSettingValue");

        public Response<Unit> SetSettingValue(SetSettingValueCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "appBuilder", "settings", "setSettingValue");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Updates to categories and value types return Unit, unlike the matching create calls,
        /// which return CreateResult.
        /// </summary>
        public Task<Response<Unit>> UpdateSettingCategoryAsync(UpdateSettingCategoryCommand command)
            => _httpSender.PostAsync<Response<Unit>>(command, "appBuilder", "settings", "updateSettingCategory");

        public Response<Unit> UpdateSettingCategory(UpdateSettingCategoryCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "appBuilder", "settings", "updateSettingCategory");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// This is the last async form. Like the rest, it returns the sender's task directly
        /// without awaiting it or adding logging.
        /// </summary>
        public Task<Response<Unit>> UpdateSettingValueTypeAsync(UpdateSettingValueTypeCommand command)
            => _httpSender.PostAsync<Response<Unit>>(command, "appBuilder", "settings", "updateSettingValueType");

        /// <summary>
        /// The last blocking form follows the same pattern as the rest: post, log a warning on any
        /// exception, then rethrow it unchanged to the caller.
        /// </summary>
        public Response<Unit> UpdateSettingValueType(UpdateSettingValueTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "appBuilder", "settings", "updateSettingValueType");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
