/*
 * Links a note, by ApplicationNotesId, to one tenant given by its domain name; the debugger shows
 * it by Id.
 */
using System.Diagnostics;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

[DebuggerDisplay("ApplicationNotesTenant Id={Id}")]
public class ApplicationNotesTenant
{
    #region Public Properties

    public int    ApplicationNotesId { get; set; }
    public int    Id                 { get; set; }
    public string? TenantDomainName   { get; set; }

    #endregion
}
