/*
 * Layout with display and system names, a system flag and its LayoutToGroup entries; the debugger
 * shows its Id and SystemName.
 */
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("Layout Id={Id} SystemName={SystemName}")]
public class Layout
{
    #region Properties

    public string DisplayName { get; set; }

    public IList<LayoutToGroup> Groups { get; set; }

    public int Id { get; set; }

    public bool IsSystem { get; set; }

    public string SystemName { get; set; }

    #endregion

    #region Constructors

    /// <summary>
    /// Starts Groups as an empty list, so a new instance can be added to without a null check.
    /// </summary>
    public Layout()
    {
        Groups = new List<LayoutToGroup>();
    }

    #endregion
}
