/*
 * Entry type identified by Id and classified by an EntryKind value.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("EntryType Id={Id}")]
public class EntryType
{
    public int Id { get; set; }
    public EntryKind Kind { get; set; }
}
