/*
 * Height settings of one dashboard row, located by DashboardId and RowIndex, with an optional back
 * reference to the owning UiDashboard.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    [DebuggerDisplay("UiDashboardRowDetails Id={Id}")]
    public class UiDashboardRowDetails
    {
        public UiDashboard? Dashboard { get; set; }

        public int DashboardId { get; set; }

        public int HeightPercent { get; set; }

        public int Id { get; set; }

        public int? MinHeight { get; set; }

        public int RowIndex { get; set; }
    }
}
