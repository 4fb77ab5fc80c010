/*
 * Template for generating recurring appendices from a draft, holding schedule settings (start,
 * period kind, day of month and its kind, lead days, expiry), runtime status (next and last
 * occurrence, paused and failure flags, automatic runs) and its lines.
 */
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response.Result;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients
{
    [DebuggerDisplay("RecurringAppendixTemplate Id={Id}")]
    public class RecurringAppendixTemplate
    {
        public ModificationInfo CreatedInfo { get; set; }
        /// <summary>
        /// DayOfMonth is nullable while DayOfMonthKind is required; nothing here ties a value to a
        /// kind.
        /// </summary>
        public int? DayOfMonth { get; set; }
        public required RecurringAppendixDayOfMonthKind DayOfMonthKind { get; set; }
        public string Description { get; set; }
        public required string DisplayName { get; set; }
        /// <summary>
        /// The Draft object and DraftId are held separately, and nothing here keeps them in step.
        /// </summary>
        public Draft Draft { get; set; }
        public int DraftId { get; set; }
        public DateTime? ExpiryDate { get; set; }
        public bool HasFailedOccurrences { get; set; }
        public int Id { get; set; }
        public bool IsPaused { get; set; }
        public bool IsRunAutomatically { get; set; }
        public DateTime? LastOccurrenceDate { get; set; }
        public int LeadDays { get; set; }
        public List<RecurringAppendixTemplateLine> Lines { get; set; }
        public int MetadataRecordId { get; set; }
        public DateTime? NextOccurrenceDate { get; set; }
        public required RecurringAppendixPeriodKind PeriodKind { get; set; }
        public DateTime StartDate { get; set; }
        public ModificationInfo UpdatedInfo { get; set; }


        /// <summary>
        /// Lines starts empty; DisplayName, DayOfMonthKind and PeriodKind are required members and
        /// must be set in the object initializer.
        /// </summary>
        public RecurringAppendixTemplate()
        {
            Lines = new List<RecurringAppendixTemplateLine>();
        }
    }
}
