/*
 * Accounting appendix numbered by AppendixNo within a draft and a metadata record. It holds both
 * draft entries and financial entries, an external reference, a reversal trace, a validation
 * result and audit info. AppendixAttachmentDetails summarizes attachment and entity note presence,
 * and AppendixValidationResult points back to its Appendix, so the two can reference each other.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;
using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;
[DebuggerDisplay("Appendix Id={Id}")]
public class Appendix {
    public int AppendixNo { get; set; }
    public AppendixAttachmentDetails AttachmentDetails { get; set; }
    public ModificationInfo CreatedInfo { get; set; }
    /// <summary>
    /// Draft and DraftId are separate auto-properties, so setting one does not update the other.
    /// </summary>
    public Draft Draft { get; set; }
    public int DraftId { get; set; }
    public List<DraftEntry> Entries { get; set; }
    public ExternalAppendixReference ExternalAppendixReference { get; set; }
    public List<FinancialEntry> FinancialEntries { get; set; }
    public int Id { get; set; }
    public int MetadataRecordId { get; set; }
    public NullableTraceInfo Reversed { get; set; }
    public ModificationInfo UpdatedInfo { get; set; }
    public AppendixValidationResult ValidationResult { get; set; }

    public Appendix() {
        // Both entry lists start empty rather than null, though their public setters allow
        // replacing them.
        Entries = new List<DraftEntry>();
        FinancialEntries = new List<FinancialEntry>();
    }
}

public class AppendixAttachmentDetails {
    public bool HasAttachments { get; set; }
    public bool HasEntityNoteAttachments { get; set; }
    public bool HasEntityNotes { get; set; }
}
