/*
 * Covers Stripe accounts (create, get one, list, update, delete) and lists connected accounts.
 * Each operation exists in blocking form and, in the derived interface, as a Task-returning twin
 * with the same command or request and the same Response type.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// The operations of StripeAccountApiServiceClient (route "stripeAccount"), which implements this contract.
/// </summary>
public interface IStripeAccountApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateResult> CreateStripeAccount(CreateStripeAccountCommand command);

    /// <summary>
    /// The outcome comes as a DeleteResultCode rather than Unit.
    /// </summary>
    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteStripeAccount(DeleteStripeAccountCommand command);

    /// <summary>
    /// One account comes wrapped in a GetResult; GetStripeAccounts returns many in a GetListResult.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<StripeAccount>> GetStripeAccount(GetStripeAccountRequest request);

    [MustUseReturnValue]
    Response<GetListResult<StripeAccount>> GetStripeAccounts(GetStripeAccountsRequest request);

    /// <summary>
    /// Lists StripeConnectedAccount items, a different type from the StripeAccount records above.
    /// </summary>
    [MustUseReturnValue]
    Response<GetListResult<StripeConnectedAccount>> GetStripeConnectedAccounts(GetStripeConnectedAccountsRequest request);

    /// <summary>
    /// Returns only a Response around Unit.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> UpdateStripeAccount(UpdateStripeAccountCommand command);
}

/// <summary>
/// Inheriting the blocking interface means an implementer writes twelve methods.
/// </summary>
public interface IStripeAccountApiServiceAsyncClient : IStripeAccountApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateStripeAccountAsync(CreateStripeAccountCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteResultCode>> DeleteStripeAccountAsync(DeleteStripeAccountCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<StripeAccount>>> GetStripeAccountAsync(GetStripeAccountRequest request);

    [MustUseReturnValue]
    Task<Response<GetListResult<StripeAccount>>> GetStripeAccountsAsync(GetStripeAccountsRequest request);

    [MustUseReturnValue]
    Task<Response<GetListResult<StripeConnectedAccount>>> GetStripeConnectedAccountsAsync(GetStripeConnectedAccountsRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateStripeAccountAsync(UpdateStripeAccountCommand command);
}
