/*
 * Holds guidance text for a standard account, with a link back to that account; the debugger shows
 * the instance by its Id.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("StandardAccountGuidance Id={" + nameof(Id) + "}")]
public class StandardAccountGuidance
{
    public int Id { get; set; }
    public StandardAccount StandardAccount { get; set; }
    public string Text { get; set; }
}
