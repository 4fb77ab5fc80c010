/*
 * Data record tying an organizational unit to a UI tab container state, holding both the state
 * object and its id.
 */
using System.Diagnostics;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

[DebuggerDisplay("UTabContainerStateIsDefaultRecord Id={" + nameof(Id) + "}")]
public class UTabContainerStateIsDefaultRecord
{
    public int Id { get; set; }
    public int OrganizationalUnitId { get; set; }
    public UiTabContainerState UiTabContainerState { get; set; } = null!;
    public int UiTabContainerStateId { get; set; }
}
