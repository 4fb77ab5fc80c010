/*
 * Declares the awaitable client for recurring appendix templates and their occurrences. It
 * inherits IRecurringAppendixApiServiceClient, so an implementation must provide both the blocking
 * members and these Task-returning ones. The two sets match one for one, with identical arguments
 * and response payloads. The members fall into template maintenance (copy, create, update, delete,
 * audit log paging), occurrence queries (single occurrence, date list, page) and execution
 * commands (run one, run all due, skip an occurrence).
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IRecurringAppendixApiServiceAsyncClient : IRecurringAppendixApiServiceClient
    {
        /// <summary>
        /// Copy and create both resolve to CreateResult, so a copied template is reported the same
        /// way as a newly created one.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<CreateResult>> CopyRecurringAppendixTemplateAsync(CopyRecurringAppendixTemplateCommand command);

        [MustUseReturnValue]
        Task<Response<CreateResult>> CreateRecurringAppendixTemplateAsync(CreateRecurringAppendixTemplateCommand command);

        [MustUseReturnValue]
        Task<Response<DeleteResultCode>> DeleteRecurringAppendixTemplateAsync(DeleteRecurringAppendixTemplateCommand command);

        [MustUseReturnValue]
        Task<Response<GetResult<RecurringAppendixOccurrenceInfo>>> GetRecurringAppendixOccurrenceAsync(GetRecurringAppendixOccurrenceRequest request);

        /// <summary>
        /// Returns the dates as a read-only list placed directly inside Response, without the
        /// GetResult wrapper that the single-item lookups use.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<IReadOnlyList<DateTime>>> GetRecurringAppendixOccurrenceDatesAsync(GetRecurringAppendixOccurrenceDatesRequest request);

        [MustUseReturnValue]
        Task<Response<RecurringAppendixOccurrencePagedResult>> GetRecurringAppendixOccurrencePageAsync(GetRecurringAppendixOccurrencePageRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<RecurringAppendixTemplate>>> GetRecurringAppendixTemplateAsync(GetRecurringAppendixTemplateRequest request);

        [MustUseReturnValue]
        Task<Response<GetAuditLogPageResult>> GetRecurringAppendixTemplateAuditLogsPageAsync(GetRecurringAppendixTemplateAuditLogsPageRequest request);

        /// <summary>
        /// Returns its RecurringAppendixTemplateFromAppendixResult inside GetResult, matching the
        /// other single-item reads.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetResult<RecurringAppendixTemplateFromAppendixResult>>> GetRecurringAppendixTemplateFromAppendixAsync(GetRecurringAppendixTemplateFromAppendixRequest request);

        [MustUseReturnValue]
        Task<Response<RecurringAppendixTemplatePagedResult>> GetRecurringAppendixTemplatePageAsync(GetRecurringAppendixTemplatePageRequest request);

        [MustUseReturnValue]
        Task<Response<RunDueRecurringAppendicesResult>> RunDueRecurringAppendicesAsync(RunDueRecurringAppendicesCommand command);

        [MustUseReturnValue]
        Task<Response<RunRecurringAppendixResult>> RunRecurringAppendixAsync(RunRecurringAppendixCommand command);

        [MustUseReturnValue]
        Task<Response<SkipRecurringAppendixOccurrenceResult>> SkipRecurringAppendixOccurrenceAsync(SkipRecurringAppendixOccurrenceCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateRecurringAppendixTemplateAsync(UpdateRecurringAppendixTemplateCommand command);
    }
}
