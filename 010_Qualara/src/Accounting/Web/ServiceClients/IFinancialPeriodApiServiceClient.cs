/*
 * Declares the client contract for financial periods: validating a financial date, checking a
 * period against others for overlap, creating, updating and deleting periods, reading one or many,
 * making a period current, and reading or closing period parts. Reads take Request objects and
 * changes take Command objects, and each result comes back inside a Response or ResponseList
 * wrapper rather than as a bare value. IFinancialPeriodApiServiceAsyncClient extends the blocking
 * interface with a Task-returning twin of each method that takes the same argument. Because of
 * that inheritance, a class implementing the async interface must also implement every blocking
 * method.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IFinancialPeriodApiServiceClient
{
    /// <summary>
    /// The verdict comes back as a FinancialDateValidationResult payload inside the Response, not
    /// as a bool.
    /// </summary>
    [MustUseReturnValue]
    Response<FinancialDateValidationResult> CheckFinancialDateValid(CheckFinancialDateValidRequest request);

    [MustUseReturnValue]
    Response<CheckPeriodOverlapsResult> CheckPeriodOverlapsOtherPeriods(CheckPeriodOverlapsOtherPeriodsRequest request);

    /// <summary>
    /// Creation yields only an int payload, so a caller that needs the full FinancialPeriod
    /// afterwards has to fetch it with one of the get calls below.
    /// </summary>
    [MustUseReturnValue]
    Response<int> CreateFinancialPeriod(CreateFinancialPeriodCommand command);

    [MustUseReturnValue]
    Response<DeleteFinancialPeriodResult> DeleteFinancialPeriod(DeleteFinancialPeriodCommand command);

    /// <summary>
    /// These three single-period reads share the GetResult&lt;FinancialPeriod&gt; shape and differ
    /// only in how the period is selected: the current one, by request, or by date.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<FinancialPeriod>> GetCurrentFinancialPeriod(GetCurrentFinancialPeriodRequest request);

    [MustUseReturnValue]
    Response<GetResult<FinancialPeriod>> GetFinancialPeriod(GetFinancialPeriodRequest request);

    [MustUseReturnValue]
    Response<GetResult<FinancialPeriod>> GetFinancialPeriodByDate(GetFinancialPeriodByDateRequest request);

    /// <summary>
    /// Parts can be read a page at a time through a dedicated page result, or as a full IList
    /// limited to open parts with GetOpenFinancialPeriodParts.
    /// </summary>
    [MustUseReturnValue]
    Response<GetFinancialPeriodPartsPageResult> GetFinancialPeriodPartsPage(GetFinancialPeriodPartsPageRequest request);

    /// <summary>
    /// Unlike the single reads, this returns a ResponseList of KeyedResult&lt;int,
    /// FinancialPeriod&gt;, one keyed entry per item instead of one GetResult.
    /// </summary>
    [MustUseReturnValue]
    ResponseList<KeyedResult<int, FinancialPeriod>> GetFinancialPeriods(GetFinancialPeriodsRequest request);

    [MustUseReturnValue]
    Response<IList<FinancialPeriodPart>> GetOpenFinancialPeriodParts(GetOpenFinancialPeriodPartsRequest request);

    /// <summary>
    /// MakePeriodCurrent and MarkFinancialPeriodPartClosed return only Unit, so a caller sees the
    /// new state only by reading again, for example with GetCurrentFinancialPeriod or
    /// GetOpenFinancialPeriodParts.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> MakePeriodCurrent(MakePeriodCurrentCommand command);

    [MustUseReturnValue]
    Response<Unit> MarkFinancialPeriodPartClosed(MarkFinancialPeriodPartClosedCommand command);

    [MustUseReturnValue]
    Response<UpdateFinancialPeriodResult> UpdateFinancialPeriod(UpdateFinancialPeriodCommand command);
}

/// <summary>
/// Each member repeats a blocking member's name with an Async suffix and a Task-wrapped return, so
/// code holding this type can call either form.
/// </summary>
public interface IFinancialPeriodApiServiceAsyncClient : IFinancialPeriodApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<FinancialDateValidationResult>> CheckFinancialDateValidAsync(CheckFinancialDateValidRequest request);

    [MustUseReturnValue]
    Task<Response<CheckPeriodOverlapsResult>> CheckPeriodOverlapsOtherPeriodsAsync(CheckPeriodOverlapsOtherPeriodsRequest request);

    [MustUseReturnValue]
    Task<Response<int>> CreateFinancialPeriodAsync(CreateFinancialPeriodCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteFinancialPeriodResult>> DeleteFinancialPeriodAsync(DeleteFinancialPeriodCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<FinancialPeriod>>> GetCurrentFinancialPeriodAsync(GetCurrentFinancialPeriodRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<FinancialPeriod>>> GetFinancialPeriodAsync(GetFinancialPeriodRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<FinancialPeriod>>> GetFinancialPeriodByDateAsync(GetFinancialPeriodByDateRequest request);

    [MustUseReturnValue]
    Task<Response<GetFinancialPeriodPartsPageResult>> GetFinancialPeriodPartsPageAsync(GetFinancialPeriodPartsPageRequest request);

    [MustUseReturnValue]
    Task<ResponseList<KeyedResult<int, FinancialPeriod>>> GetFinancialPeriodsAsync(GetFinancialPeriodsRequest request);

    [MustUseReturnValue]
    Task<Response<IList<FinancialPeriodPart>>> GetOpenFinancialPeriodPartsAsync(GetOpenFinancialPeriodPartsRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> MakePeriodCurrentAsync(MakePeriodCurrentCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> MarkFinancialPeriodPartClosedAsync(MarkFinancialPeriodPartClosedCommand command);

    [MustUseReturnValue]
    Task<Response<UpdateFinancialPeriodResult>> UpdateFinancialPeriodAsync(UpdateFinancialPeriodCommand command);
}
