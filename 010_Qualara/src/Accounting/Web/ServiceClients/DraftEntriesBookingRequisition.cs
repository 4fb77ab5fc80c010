/*
 * Tracks a request to book one draft's entries: its state, the booking result and any error text,
 * with audit info; DraftId and State must be set.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("DraftEntriesBookingRequisition " + nameof(Id) + "={" + nameof(Id) + "}")]
public class DraftEntriesBookingRequisition
{
    public BookDraftEntriesResult BookingResult { get; set; }

    public ModificationInfo CreatedInfo { get; set; }

    public required int DraftId { get; set; }

    public string Error { get; set; }

    public int Id { get; set; }

    public required DraftEntriesBookingRequisitionStateKind State { get; set; }

    public ModificationInfo UpdatedInfo { get; set; }
}
