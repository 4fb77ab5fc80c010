/*
 * Links a Layout to a Role at an Order position; the debugger shows only its Id.
 */
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("LayoutRole Id={Id}")]
public class LayoutRole
{
    #region Properties

    public int Id { get; set; }

    public Layout Layout { get; set; }

    public int Order { get; set; }

    public Role Role { get; set; }

    #endregion
}
