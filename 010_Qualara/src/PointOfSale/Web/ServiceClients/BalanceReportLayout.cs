/*
 * A named balance report layout that owns its rows. The constructor starts LayoutRows as an empty
 * list, so it is not null after construction.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("BalanceReportLayout Id={Id}")]
public class BalanceReportLayout
{
    public string? DisplayName { get; set; }
    public int Id { get; set; }
    public bool? IsExtend { get; set; }
    public IList<BalanceReportLayoutRow> LayoutRows { get; set; }
    public BalanceReportLayout()
    {
        LayoutRows = new List<BalanceReportLayoutRow>();
    }
}
