/*
 * Outcome of a reminder run: a result kind, the reminders performed, and the organizational units
 * that lack a reminder draft or a reminder fee account.
 */
using Qualara.Core.Contract.Api;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class PerformReminderResult
    {
        public ExecuteReminderResultKind Kind { get; set; }
        public IList<EntityDescriptor> OrganizationalUnitsWithMissingReminderDraft { get; set; }
        public IList<EntityDescriptor> OrganizationalUnitsWithMissingReminderFeeAccount { get; set; }
        public IList<DebtorReminderOperation> PerformedReminders { get; set; }

        /// <summary>
        /// All three lists start empty, so callers can iterate them even when the run performed
        /// nothing; Kind keeps its enum default until set.
        /// </summary>
        public PerformReminderResult()
        {
            OrganizationalUnitsWithMissingReminderDraft = new List<EntityDescriptor>();
            OrganizationalUnitsWithMissingReminderFeeAccount = new List<EntityDescriptor>();
            PerformedReminders = new List<DebtorReminderOperation>();
        }
    }
}
