/*
 * One occurrence of a recurring appendix template: occurrence and financial dates, state, template
 * id and name, resulting appendix number, draft source flow id, error info and last update.
 */
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response.Result;
using System;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class RecurringAppendixOccurrenceInfo
    {
        /// <summary>
        /// Members that are required yet nullable, such as these ids and the financial date, must
        /// be set explicitly in initializers but may be null.
        /// </summary>
        public required int? AppendixNo { get; set; }
        public required int? DraftSourceFlowId { get; set; }
        public required string ErrorInfo { get; set; }
        public required DateTime? FinancialDate { get; set; }
        public required int Id { get; set; }
        public required DateTime OccurrenceDate { get; set; }
        public required RecurringAppendixOccurrenceState State { get; set; }
        public required string TemplateDisplayName { get; set; }
        public required int TemplateId { get; set; }
        public required ModificationInfo UpdatedInfo { get; set; }
    }
}
