/*
 * Settings record attached to an accounting draft by AccountingDraftId, with a nullable number
 * series name and nullable created and updated audit info; the debugger view shows only Id.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay(@"AccountingDraftSettings Id={Id}")]
    public class AccountingDraftSettings
    {
        public int AccountingDraftId { get; set; }
        public string? AlternativeAppendixNumberSeriesSystemName { get; set; }
        public ModificationInfo? CreatedInfo { get; set; }
        public int Id { get; set; }
        public ModificationInfo? UpdatedInfo { get; set; }
    }
}
