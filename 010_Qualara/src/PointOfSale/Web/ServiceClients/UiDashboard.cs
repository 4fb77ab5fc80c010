/*
 * A dashboard with display and system names, default and application menu flags, audit info, row
 * layout details and widgets. The constructor starts RowDetails and Widgets as empty lists, so
 * both are non-null until a caller replaces them.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("UiDashboard Id={Id} SystemName={SystemName}")]
public class UiDashboard
{
    public UiDashboard()
    {
        RowDetails = new List<UiDashboardRowDetails>();
        Widgets = new List<UiWidget>();
    }

    /// <summary>
    /// Created and updated info are nullable, so a dashboard may lack either audit record.
    /// </summary>
    public ModificationInfo? CreatedInfo { get; set; }

    public string DisplayName { get; set; } = null!;

    public int Id { get; set; }

    public bool IsDefault { get; set; }

    public IList<UiDashboardRowDetails> RowDetails { get; set; }

    /// <summary>
    /// Show this dashboard as a more permanently available application menu item
    /// </summary>
    public bool ShowAsApplicationMenuItem { get; set; }

    public string SystemName { get; set; } = null!;

    public ModificationInfo? UpdatedInfo { get; set; }

    public IList<UiWidget> Widgets { get; set; }
}
