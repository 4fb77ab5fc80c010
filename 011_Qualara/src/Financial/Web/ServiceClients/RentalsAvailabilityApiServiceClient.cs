/*
 * Sends the two rental-availability operations, creating an exclusion and reading availability for
 * a period, to the remote financial service through the shared HTTP sender. Each operation comes
 * in a task-returning form and a blocking form that post the same request object with the same
 * route strings, so a route change must be made in both. The blocking form logs any exception at
 * warning level and rethrows it. The task form hands back the sender's task as is, so failures
 * reach whoever awaits it without being logged here.
 */
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;
using Qualara.Financial.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients;

internal class RentalsAvailabilityApiServiceClient : global::Qualara.Core.Contract.WebClient.WebClient<IRentalsAvailabilityApiServiceAsyncClient>, IRentalsAvailabilityApiServiceAsyncClient, IRentalsAvailabilityApiServiceClient
{
    public RentalsAvailabilityApiServiceClient(
        global::Qualara.Core.Contract.WebClient.WebClientConfiguration config,
        global::Qualara.Core.Contract.Logging.ILog<RentalsAvailabilityApiServiceClient> log,
        global::Qualara.Core.Contract.WebClient.IHttpSender httpSender)
        : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// Returns this same instance as the async interface, so code that goes through the base
    /// class's Service property reaches the methods below and not a separate object.
    /// </summary>
    public override IRentalsAvailabilityApiServiceAsyncClient Service => this;

    public Task<Response<Unit>> CreateRentalExclusionAsync(CreateRentalExclusionCommand command)
    {
        var result = _httpSender.PostAsync<Response<Unit>>(command, "financial", "rentalsAvailability", "createRentalExclusion");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<Unit> CreateRentalExclusion(CreateRentalExclusionCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "financial", "rentalsAvailability", "createRentalExclusion");
        }
        catch (Exception e)
        {
            // Exception.ToString includes the message, inner exceptions and stack trace, so the
            // warning holds the whole failure; the bare throw then rethrows the original exception
            // with its stack intact.
            _log.Warn(e.ToString());
            throw;
        }
    }

    public Task<Response<RentalsAvailabilityForPeriod>> GetRentalsAvailabilityAsync(GetRentalsAvailabilityRequest request)
    {
        var result = _httpSender.PostAsync<Response<RentalsAvailabilityForPeriod>>(request, "financial", "rentalsAvailability", "getRentalsAvailability");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<RentalsAvailabilityForPeriod> GetRentalsAvailability(GetRentalsAvailabilityRequest request)
    {
        try
        {
            return _httpSender.Post<Response<RentalsAvailabilityForPeriod>>(request, "financial", "rentalsAvailability", "getRentalsAvailability");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }
}
