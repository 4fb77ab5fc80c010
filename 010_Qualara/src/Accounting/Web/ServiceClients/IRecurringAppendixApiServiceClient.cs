/*
 * Blocking contract for recurring appendix work: template maintenance, occurrence queries and
 * runs. Every member takes exactly one command or request object and returns a Response marked
 * with MustUseReturnValue. The copy, create, delete, run, skip and update operations take
 * commands, while every read takes a request.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IRecurringAppendixApiServiceClient
    {
        [MustUseReturnValue]
        Response<CreateResult> CopyRecurringAppendixTemplate(CopyRecurringAppendixTemplateCommand command);

        [MustUseReturnValue]
        Response<CreateResult> CreateRecurringAppendixTemplate(CreateRecurringAppendixTemplateCommand command);

        /// <summary>
        /// Deletion reports a DeleteResultCode rather than a bool, so callers inspect the code to
        /// learn the outcome.
        /// </summary>
        [MustUseReturnValue]
        Response<DeleteResultCode> DeleteRecurringAppendixTemplate(DeleteRecurringAppendixTemplateCommand command);

        [MustUseReturnValue]
        Response<GetResult<RecurringAppendixOccurrenceInfo>> GetRecurringAppendixOccurrence(GetRecurringAppendixOccurrenceRequest request);

        [MustUseReturnValue]
        Response<IReadOnlyList<DateTime>> GetRecurringAppendixOccurrenceDates(GetRecurringAppendixOccurrenceDatesRequest request);

        [MustUseReturnValue]
        Response<RecurringAppendixOccurrencePagedResult> GetRecurringAppendixOccurrencePage(GetRecurringAppendixOccurrencePageRequest request);

        [MustUseReturnValue]
        Response<GetResult<RecurringAppendixTemplate>> GetRecurringAppendixTemplate(GetRecurringAppendixTemplateRequest request);

        /// <summary>
        /// Audit history comes back as a GetAuditLogPageResult from the shared audit namespace, the
        /// same type that the VAT type audit member returns.
        /// </summary>
        [MustUseReturnValue]
        Response<GetAuditLogPageResult> GetRecurringAppendixTemplateAuditLogsPage(GetRecurringAppendixTemplateAuditLogsPageRequest request);

        [MustUseReturnValue]
        Response<GetResult<RecurringAppendixTemplateFromAppendixResult>> GetRecurringAppendixTemplateFromAppendix(GetRecurringAppendixTemplateFromAppendixRequest request);

        [MustUseReturnValue]
        Response<RecurringAppendixTemplatePagedResult> GetRecurringAppendixTemplatePage(GetRecurringAppendixTemplatePageRequest request);

        /// <summary>
        /// RunDueRecurringAppendices and RunRecurringAppendix return distinct result types, so
        /// batch runs and single runs are read differently.
        /// </summary>
        [MustUseReturnValue]
        Response<RunDueRecurringAppendicesResult> RunDueRecurringAppendices(RunDueRecurringAppendicesCommand command);

        [MustUseReturnValue]
        Response<RunRecurringAppendixResult> RunRecurringAppendix(RunRecurringAppendixCommand command);

        [MustUseReturnValue]
        Response<SkipRecurringAppendixOccurrenceResult> SkipRecurringAppendixOccurrence(SkipRecurringAppendixOccurrenceCommand command);

        /// <summary>
        /// Update returns Response&lt;Unit&gt; instead of a domain value.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> UpdateRecurringAppendixTemplate(UpdateRecurringAppendixTemplateCommand command);
    }
}
