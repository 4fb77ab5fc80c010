/*
 * Places a LayoutGroup inside its owning Layout, with an order, a collapsed-by-default flag and
 * the UiFields it holds.
 */
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("LayoutToGroup Id={Id} Group={Group.SystemName}")]
public class LayoutToGroup
{
    #region Properties

    public LayoutGroup Group { get; set; }

    public int Id { get; set; }

    public bool IsCollapsedByDefault { get; set; }

    public int Order { get; set; }

    public Layout Owner { get; set; }

    public IList<UiField> UiFields { get; set; }

    #endregion

    #region Constructors

    /// <summary>
    /// Starts UiFields empty, so a new instance has a list rather than null.
    /// </summary>
    public LayoutToGroup()
    {
        UiFields = new List<UiField>();
    }

    #endregion
}
