/*
 * Declares the Task-returning client contract for financial accounts and inherits the synchronous
 * contract, so implementers provide both forms. Four account kinds, financial, sum-from,
 * sum-interval and text, each get a create command, an update command and a lookup, next to setup,
 * summary, entry-info and VAT checks. Each async method keeps its twin's parameter type and result
 * type, wrapped in a Task.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IFinancialAccountApiServiceAsyncClient : IFinancialAccountApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<bool>> CheckIsVatFinancialAccountAsync( CheckIsVatFinancialAccountRequest request );

    /// <summary>
    /// Each of the four create methods returns an int inside the response. Their update
    /// counterparts return UpdateAccountResult instead.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<int>> CreateFinancialAccountAsync( CreateFinancialAccountCommand command );

    [MustUseReturnValue]
    Task<Response<int>> CreateSumFromAccountAsync( CreateSumFromAccountCommand command );

    [MustUseReturnValue]
    Task<Response<int>> CreateSumIntervalAccountAsync( CreateSumIntervalAccountCommand command );

    [MustUseReturnValue]
    Task<Response<int>> CreateTextAccountAsync( CreateTextAccountCommand command );

    [MustUseReturnValue]
    Task<Response<AccountEntriesInfo>> GetAccountEntriesInfoAsync( GetAccountEntriesInfoRequest request );

    [MustUseReturnValue]
    Task<Response<AllAccountsWithSumsModel>> GetAllAccountsWithSumsAsync( GetAllAccountsWithSumsRequest request );

    [MustUseReturnValue]
    Task<Response<GetResult<FinancialAccount>>> GetFinancialAccountAsync( GetFinancialAccountRequest request );

    [MustUseReturnValue]
    Task<Response<GetResult<FinancialAccount>>> GetFinancialAccountByNumberAsync(
        GetFinancialAccountByNumberRequest request );

    /// <summary>
    /// Multi-account lookups return ResponseList of KeyedResult keyed by int instead of Response.
    /// Callers get back a list of keyed items, not a single payload.
    /// </summary>
    [MustUseReturnValue]
    Task<ResponseList<KeyedResult<int, FinancialAccount>>> GetFinancialAccountsAsync(
        GetFinancialAccountsRequest request );

    [MustUseReturnValue]
    Task<ResponseList<KeyedResult<int, FinancialAccount>>> GetFinancialAccountsByNumbersAsync(
        GetFinancialAccountsByNumbersRequest request );

    [MustUseReturnValue]
    Task<Response<FinancialAccountsSetup>> GetFinancialAccountsSetupAsync(
        GetFinancialAccountsSetupRequest request );

    [MustUseReturnValue]
    Task<ResponseList<KeyedResult<int, SumFromAccount>>> GetSumFromAccountsAsync( GetSumFromAccountsRequest request );

    [MustUseReturnValue]
    Task<ResponseList<KeyedResult<int, SumIntervalAccount>>>
        GetSumIntervalAccountsAsync( GetSumIntervalAccountsRequest request );

    [MustUseReturnValue]
    Task<ResponseList<KeyedResult<int, TextAccount>>> GetTextAccountsAsync( GetTextAccountsRequest request );

    /// <summary>
    /// All four update methods share UpdateAccountResult, so one handler can process the update
    /// outcome for any account kind.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<UpdateAccountResult>> UpdateFinancialAccountAsync( UpdateFinancialAccountCommand command );

    [MustUseReturnValue]
    Task<Response<UpdateAccountResult>> UpdateSumFromAccountAsync( UpdateSumFromAccountCommand command );

    [MustUseReturnValue]
    Task<Response<UpdateAccountResult>> UpdateSumIntervalAccountAsync( UpdateSumIntervalAccountCommand command );

    [MustUseReturnValue]
    Task<Response<UpdateAccountResult>> UpdateTextAccountAsync( UpdateTextAccountCommand command );
}
