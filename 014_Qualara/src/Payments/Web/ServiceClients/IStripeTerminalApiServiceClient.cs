/*
 * Holds three read operations, each taking a request object rather than a command: locations, a
 * terminal connection token, and terminals. The derived interface adds Task-returning twins.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// The operations of StripeTerminalApiServiceClient (route "stripeTerminal"), which implements this contract.
/// </summary>
public interface IStripeTerminalApiServiceClient
{
    /// <summary>
    /// Locations come in a GetListResult.
    /// </summary>
    [MustUseReturnValue]
    Response<GetListResult<StripeLocation>> GetStripeLocations(GetStripeLocationsRequest request);

    /// <summary>
    /// The token comes as a single item in a GetResult.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<StripeTerminalConnectionToken>> GetStripeTerminalConnectionToken(GetStripeTerminalConnectionTokenRequest request);

    /// <summary>
    /// Terminals come in a GetListResult, like locations.
    /// </summary>
    [MustUseReturnValue]
    Response<GetListResult<StripeTerminal>> GetStripeTerminals(GetStripeTerminalsRequest request);
}

/// <summary>
/// Extends the blocking contract, so an implementer provides all six methods.
/// </summary>
public interface IStripeTerminalApiServiceAsyncClient : IStripeTerminalApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<GetListResult<StripeLocation>>> GetStripeLocationsAsync(GetStripeLocationsRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<StripeTerminalConnectionToken>>> GetStripeTerminalConnectionTokenAsync(GetStripeTerminalConnectionTokenRequest request);

    [MustUseReturnValue]
    Task<Response<GetListResult<StripeTerminal>>> GetStripeTerminalsAsync(GetStripeTerminalsRequest request);
}
