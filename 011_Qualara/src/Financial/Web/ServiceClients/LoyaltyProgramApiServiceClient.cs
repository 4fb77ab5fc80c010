/*
 * Exposes the loyalty-program operations of the financial service as pairs of calls, one
 * task-returning and one blocking. Each posts its request or command, with "financial",
 * "loyaltyProgram" and the operation name, to the IHttpSender that the constructor passes to the
 * WebClient base. Results arrive wrapped in Response, carrying Unit, bool, int or GetResult
 * payloads. The class keeps no fields of its own. Only the blocking forms log failures as
 * warnings, and they always rethrow.
 */
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Exceptions;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Serves async and sync callers from one object by implementing both client interfaces.
/// </summary>
internal class LoyaltyProgramApiServiceClient : WebClient<ILoyaltyProgramApiServiceAsyncClient>, ILoyaltyProgramApiServiceAsyncClient, ILoyaltyProgramApiServiceClient
{
    /// <summary>
    /// Hands configuration, logger and sender to the base; this constructor adds no further setup.
    /// </summary>
    public LoyaltyProgramApiServiceClient(WebClientConfiguration config, ILog<LoyaltyProgramApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// Points the base's Service property at this instance, whose methods make the actual posts.
    /// </summary>
    public override ILoyaltyProgramApiServiceAsyncClient Service => this;

    /// <summary>
    /// Posts to addLoyaltyProgramToChildLevels and returns the sender's task unawaited, so the
    /// caller observes both the Response&lt;Unit&gt; and any failure.
    /// </summary>
    public Task<Response<Unit>> AddLoyaltyProgramToChildLevelsAsync(AddLoyaltyProgramToChildLevelsCommand command)
    {
        var responseTask = _httpSender.PostAsync<Response<Unit>>(command, "financial", "loyaltyProgram", "addLoyaltyProgramToChildLevels");
        responseTask.ConfigureAwait(false);

        return responseTask;
    }

    public Response<Unit> AddLoyaltyProgramToChildLevels(AddLoyaltyProgramToChildLevelsCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "financial", "loyaltyProgram", "addLoyaltyProgramToChildLevels");
        }
        catch (Exception ex)
        {
            // Logging the whole exception string before the bare throw keeps a record in this
            // client's log, while the caller still gets the original exception.
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Yields a Response&lt;bool&gt; answer from checkActiveLoyaltyProgramsExist.
    /// </summary>
    public Task<Response<bool>> CheckActiveLoyaltyProgramsExistAsync(CheckActiveLoyaltyProgramsExistRequest request)
    {
        var responseTask = _httpSender.PostAsync<Response<bool>>(request, "financial", "loyaltyProgram", "checkActiveLoyaltyProgramsExist");
        responseTask.ConfigureAwait(false);

        return responseTask;
    }

    public Response<bool> CheckActiveLoyaltyProgramsExist(CheckActiveLoyaltyProgramsExistRequest request)
    {
        try
        {
            return _httpSender.Post<Response<bool>>(request, "financial", "loyaltyProgram", "checkActiveLoyaltyProgramsExist");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// The create operation answers with an int inside the Response, which is passed to the caller
    /// untouched.
    /// </summary>
    public Task<Response<int>> CreateLoyaltyProgramAsync(CreateLoyaltyProgramCommand command)
    {
        var responseTask = _httpSender.PostAsync<Response<int>>(command, "financial", "loyaltyProgram", "createLoyaltyProgram");
        responseTask.ConfigureAwait(false);

        return responseTask;
    }

    /// <summary>
    /// Blocking create; a failed post is logged as a warning before the caller sees it.
    /// </summary>
    public Response<int> CreateLoyaltyProgram(CreateLoyaltyProgramCommand command)
    {
        try
        {
            return _httpSender.Post<Response<int>>(command, "financial", "loyaltyProgram", "createLoyaltyProgram");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Delete follows the same post pattern and returns Response&lt;Unit&gt;.
    /// </summary>
    public Task<Response<Unit>> DeleteLoyaltyProgramAsync(DeleteLoyaltyProgramCommand command)
    {
        var responseTask = _httpSender.PostAsync<Response<Unit>>(command, "financial", "loyaltyProgram", "deleteLoyaltyProgram");
        responseTask.ConfigureAwait(false);

        return responseTask;
    }

    public Response<Unit> DeleteLoyaltyProgram(DeleteLoyaltyProgramCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "financial", "loyaltyProgram", "deleteLoyaltyProgram");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Wraps the LoyaltyProgram in GetResult inside Response, two layers that the caller unpacks.
    /// </summary>
    public Task<Response<GetResult<LoyaltyProgram>>> GetLoyaltyProgramAsync(GetLoyaltyProgramRequest request)
    {
        var responseTask = _httpSender.PostAsync<Response<GetResult<LoyaltyProgram>>>(request, "financial", "loyaltyProgram", "getLoyaltyProgram");
        responseTask.ConfigureAwait(false);

        return responseTask;
    }

    public Response<GetResult<LoyaltyProgram>> GetLoyaltyProgram(GetLoyaltyProgramRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<LoyaltyProgram>>>(request, "financial", "loyaltyProgram", "getLoyaltyProgram");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Nests three wrappers: Response, then GetResult, then ListInheritanceRecordModel holding
    /// LoyaltyProgram items, all returned as the sender produced them.
    /// </summary>
    public Task<Response<GetResult<ListInheritanceRecordModel<LoyaltyProgram>>>> GetLoyaltyProgramsByOrganizationUnitAsync(GetLoyaltyProgramsByOrganizationUnitRequest request)
    {
        var responseTask = _httpSender.PostAsync<Response<GetResult<ListInheritanceRecordModel<LoyaltyProgram>>>>(request, "financial", "loyaltyProgram", "getLoyaltyProgramsByOrganizationUnit");
        responseTask.ConfigureAwait(false);

        return responseTask;
    }

    public Response<GetResult<ListInheritanceRecordModel<LoyaltyProgram>>> GetLoyaltyProgramsByOrganizationUnit(GetLoyaltyProgramsByOrganizationUnitRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<ListInheritanceRecordModel<LoyaltyProgram>>>>(request, "financial", "loyaltyProgram", "getLoyaltyProgramsByOrganizationUnit");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Both uniqueness forms send the same IsLoyaltyProgramSystemNameUniqueRequest and read back a
    /// bool.
    /// </summary>
    public Task<Response<bool>> IsLoyaltyProgramSystemNameUniqueAsync(IsLoyaltyProgramSystemNameUniqueRequest request)
    {
        var responseTask = _httpSender.PostAsync<Response<bool>>(request, "financial", "loyaltyProgram", "isLoyaltyProgramSystemNameUnique");
        responseTask.ConfigureAwait(false);

        return responseTask;
    }

    public Response<bool> IsLoyaltyProgramSystemNameUnique(IsLoyaltyProgramSystemNameUniqueRequest request)
    {
        try
        {
            return _httpSender.Post<Response<bool>>(request, "financial", "loyaltyProgram", "isLoyaltyProgramSystemNameUnique");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Last task-returning call, for updateLoyaltyProgram, answered with Response&lt;Unit&gt;.
    /// </summary>
    public Task<Response<Unit>> UpdateLoyaltyProgramAsync(UpdateLoyaltyProgramCommand command)
    {
        var responseTask = _httpSender.PostAsync<Response<Unit>>(command, "financial", "loyaltyProgram", "updateLoyaltyProgram");
        responseTask.ConfigureAwait(false);

        return responseTask;
    }

    public Response<Unit> UpdateLoyaltyProgram(UpdateLoyaltyProgramCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "financial", "loyaltyProgram", "updateLoyaltyProgram");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            // As in every blocking method here, the exception leaves unchanged after logging, so
            // callers keep their own handling.
            throw;
        }
    }
}
