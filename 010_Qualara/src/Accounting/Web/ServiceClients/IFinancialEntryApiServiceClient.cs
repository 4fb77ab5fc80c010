/*
 * Defines the synchronous financial entry client. Commands change or clear VAT types, set due
 * dates and settle VAT. Requests fetch entries, pages, balances and period checks. Each method
 * returns its outcome inside a Response.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IFinancialEntryApiServiceClient
{
    [MustUseReturnValue]
    Response<ChangeFinancialEntryVatTypeResult> ChangeFinancialEntryVatType( ChangeFinancialEntryVatTypeCommand command );

    [MustUseReturnValue]
    Response<CheckFinancialEntriesOutsidePeriodsResult> CheckFinancialEntriesOutsidePeriods(
        CheckFinancialEntriesOutsidePeriodsRequest request );

    /// <summary>
    /// This method shares its result type with ChangeFinancialEntryVatType even though it takes a
    /// different command.
    /// </summary>
    [MustUseReturnValue]
    Response<ChangeFinancialEntryVatTypeResult> ClearFinancialEntryVatType( ClearFinancialEntryVatTypeCommand command );

    /// <summary>
    /// A plain list payload here, unlike the paged variant, which wraps its entries in
    /// GetActorFinancialEntriesPageResult.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<FinancialEntry>> GetActorFinancialEntries( GetActorFinancialEntriesRequest request );

    [MustUseReturnValue]
    Response<GetActorFinancialEntriesPageResult> GetActorFinancialEntriesPage(
        GetActorFinancialEntriesPageRequest request );

    [MustUseReturnValue]
    Response<GetFinancialAccountBalanceResult> GetFinancialAccountBalance( GetFinancialAccountBalanceRequest request );

    [MustUseReturnValue]
    Response<GetFinancialEntryPageResult> GetFinancialEntryPage( GetFinancialEntryPageRequest request );

    [MustUseReturnValue]
    Response<GetUnsettledFinancialEntryPageResult> GetUnsettledFinancialEntriesPage(
        GetUnsettledFinancialEntriesPageRequest request );

    [MustUseReturnValue]
    Response<IList<FinancialEntry>> LookupFinancialEntriesAsPaymentSource(
        LookupFinancialEntriesAsPaymentSourceRequest request );

    [MustUseReturnValue]
    Response<Unit> SetFinancialEntryDueDate( SetFinancialEntryDueDateCommand command );

    [MustUseReturnValue]
    Response<Unit> SettleFinancialEntriesVat( SettleFinancialEntriesVatCommand command );
}
