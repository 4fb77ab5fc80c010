/*
 * Covers creating, fetching, listing and updating bank account setups, with no delete operation,
 * through a sync interface and an async interface derived from it.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IBankAccountSetupApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateResult> CreateBankAccountSetup(CreateBankAccountSetupCommand command);

    [MustUseReturnValue]
    Response<BankAccountSetup> GetBankAccountSetup(GetBankAccountSetupRequest request);

    /// <summary>
    /// The listing uses ResponseList&lt;BankAccountSetup&gt; instead of
    /// Response&lt;IList&lt;...&gt;&gt;, and the single get returns the entity directly rather than
    /// inside a GetResult. Callers therefore handle two different response shapes in this client.
    /// </summary>
    [MustUseReturnValue]
    ResponseList<BankAccountSetup> GetBankAccountSetups(GetBankAccountSetupsRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateBankAccountSetup(UpdateBankAccountSetupCommand command);
}

public interface IBankAccountSetupApiServiceAsyncClient : IBankAccountSetupApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateBankAccountSetupAsync(CreateBankAccountSetupCommand command);

    [MustUseReturnValue]
    Task<Response<BankAccountSetup>> GetBankAccountSetupAsync(GetBankAccountSetupRequest request);

    [MustUseReturnValue]
    Task<ResponseList<BankAccountSetup>> GetBankAccountSetupsAsync(GetBankAccountSetupsRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateBankAccountSetupAsync(UpdateBankAccountSetupCommand command);
}
