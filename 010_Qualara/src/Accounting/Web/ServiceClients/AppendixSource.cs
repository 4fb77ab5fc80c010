/*
 * Source of an appendix, holding its entries, organizational unit, tag and draft source flow.
 * Nullable numbers allow appending to an existing appendix or using an externally defined number,
 * and an OverrideNumberSeries flag sits alongside them. Entries starts empty, and the debugger
 * shows the source by Id.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;
[DebuggerDisplay("AppendixSource Id={Id}")]
public class AppendixSource {
    public Appendix Appendix { get; set; }
    public int? AppendToAppendixWithNumber { get; set; }
    public DraftSourceFlow DraftSourceFlow { get; set; }
    public List<DraftEntrySource> Entries { get; set; }
    public int? ExternalDefinedAppendixNumber { get; set; }
    public int OrganizationalUnitId { get; set; }
    public bool OverrideNumberSeries { get; set; }
    public string Tag { get; set; }

    public AppendixSource() {
        Entries = new List<DraftEntrySource>();
    }
}
