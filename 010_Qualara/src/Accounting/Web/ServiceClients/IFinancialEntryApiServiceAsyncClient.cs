/*
 * Declares the Task-returning client contract for financial entries and inherits the synchronous
 * one, so implementers supply both forms. It covers VAT type changes and settlement, due dates,
 * period checks, balances, paged listings and payment-source lookups. Each async method keeps its
 * twin's parameter type and payload, wrapped in a Task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IFinancialEntryApiServiceAsyncClient : IFinancialEntryApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<ChangeFinancialEntryVatTypeResult>> ChangeFinancialEntryVatTypeAsync(
        ChangeFinancialEntryVatTypeCommand command );

    [MustUseReturnValue]
    Task<Response<CheckFinancialEntriesOutsidePeriodsResult>> CheckFinancialEntriesOutsidePeriodsAsync(
        CheckFinancialEntriesOutsidePeriodsRequest request );

    /// <summary>
    /// Clearing the VAT type returns the same ChangeFinancialEntryVatTypeResult as changing it, so
    /// both outcomes can go through one code path.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<ChangeFinancialEntryVatTypeResult>> ClearFinancialEntryVatTypeAsync(
        ClearFinancialEntryVatTypeCommand command );

    /// <summary>
    /// Returns the actor's entries as a plain IList inside the response, while the Page variant
    /// below returns a dedicated page result type.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<IList<FinancialEntry>>> GetActorFinancialEntriesAsync( GetActorFinancialEntriesRequest request );

    [MustUseReturnValue]
    Task<Response<GetActorFinancialEntriesPageResult>> GetActorFinancialEntriesPageAsync(
        GetActorFinancialEntriesPageRequest request );

    [MustUseReturnValue]
    Task<Response<GetFinancialAccountBalanceResult>>
        GetFinancialAccountBalanceAsync( GetFinancialAccountBalanceRequest request );

    [MustUseReturnValue]
    Task<Response<GetFinancialEntryPageResult>> GetFinancialEntryPageAsync(
        GetFinancialEntryPageRequest request );

    [MustUseReturnValue]
    Task<Response<GetUnsettledFinancialEntryPageResult>> GetUnsettledFinancialEntriesPageAsync(
        GetUnsettledFinancialEntriesPageRequest request );

    [MustUseReturnValue]
    Task<Response<IList<FinancialEntry>>> LookupFinancialEntriesAsPaymentSourceAsync(
        LookupFinancialEntriesAsPaymentSourceRequest request );

    [MustUseReturnValue]
    Task<Response<Unit>> SetFinancialEntryDueDateAsync( SetFinancialEntryDueDateCommand command );

    [MustUseReturnValue]
    Task<Response<Unit>> SettleFinancialEntriesVatAsync( SettleFinancialEntriesVatCommand command );
}
