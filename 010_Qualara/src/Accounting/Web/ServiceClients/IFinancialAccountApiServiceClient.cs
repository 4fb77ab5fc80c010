/*
 * Defines the synchronous financial account client covering four account kinds: financial,
 * sum-from, sum-interval and text. Each kind has a create command returning an int, an update
 * command returning UpdateAccountResult and a keyed list lookup. Single-account reads, setup,
 * totals and a VAT check round out the contract.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IFinancialAccountApiServiceClient
{
    [MustUseReturnValue]
    Response<bool> CheckIsVatFinancialAccount( CheckIsVatFinancialAccountRequest request );

    /// <summary>
    /// The create methods all return Response&lt;int&gt;, keeping creation results uniform across
    /// account kinds.
    /// </summary>
    [MustUseReturnValue]
    Response<int> CreateFinancialAccount( CreateFinancialAccountCommand command );

    [MustUseReturnValue]
    Response<int> CreateSumFromAccount( CreateSumFromAccountCommand command );

    [MustUseReturnValue]
    Response<int> CreateSumIntervalAccount( CreateSumIntervalAccountCommand command );

    [MustUseReturnValue]
    Response<int> CreateTextAccount( CreateTextAccountCommand command );

    [MustUseReturnValue]
    Response<AccountEntriesInfo> GetAccountEntriesInfo( GetAccountEntriesInfoRequest request );

    [MustUseReturnValue]
    Response<AllAccountsWithSumsModel> GetAllAccountsWithSums( GetAllAccountsWithSumsRequest request );

    [MustUseReturnValue]
    Response<GetResult<FinancialAccount>> GetFinancialAccount( GetFinancialAccountRequest request );

    [MustUseReturnValue]
    Response<GetResult<FinancialAccount>> GetFinancialAccountByNumber( GetFinancialAccountByNumberRequest request );

    /// <summary>
    /// List lookups use ResponseList rather than Response. Each item is a KeyedResult whose key is
    /// an int.
    /// </summary>
    [MustUseReturnValue]
    ResponseList<KeyedResult<int, FinancialAccount>> GetFinancialAccounts( GetFinancialAccountsRequest request );

    [MustUseReturnValue]
    ResponseList<KeyedResult<int, FinancialAccount>>
        GetFinancialAccountsByNumbers( GetFinancialAccountsByNumbersRequest request );

    [MustUseReturnValue]
    Response<FinancialAccountsSetup> GetFinancialAccountsSetup( GetFinancialAccountsSetupRequest request );

    [MustUseReturnValue]
    ResponseList<KeyedResult<int, SumFromAccount>> GetSumFromAccounts( GetSumFromAccountsRequest request );

    [MustUseReturnValue]
    ResponseList<KeyedResult<int, SumIntervalAccount>> GetSumIntervalAccounts( GetSumIntervalAccountsRequest request );

    [MustUseReturnValue]
    ResponseList<KeyedResult<int, TextAccount>> GetTextAccounts( GetTextAccountsRequest request );

    /// <summary>
    /// The update methods share one result type, so callers can handle each account kind's update
    /// the same way.
    /// </summary>
    [MustUseReturnValue]
    Response<UpdateAccountResult> UpdateFinancialAccount( UpdateFinancialAccountCommand command );

    [MustUseReturnValue]
    Response<UpdateAccountResult> UpdateSumFromAccount( UpdateSumFromAccountCommand command );

    [MustUseReturnValue]
    Response<UpdateAccountResult> UpdateSumIntervalAccount( UpdateSumIntervalAccountCommand command );

    [MustUseReturnValue]
    Response<UpdateAccountResult> UpdateTextAccount( UpdateTextAccountCommand command );
}
