/*
 * Describes a draft type by id and kind, with separate system and display names; the debugger
 * display shows only the Id.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("DraftType Id={Id}")]
public class DraftType
{
    public string DisplayName { get; set; }
    public int Id { get; set; }
    public DraftKind Kind { get; set; }
    public string SystemName { get; set; }
}
