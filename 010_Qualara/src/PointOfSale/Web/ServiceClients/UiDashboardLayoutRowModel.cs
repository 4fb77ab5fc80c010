/*
 * One layout row of cells with a height percent and an optional minimum height; the constructor
 * starts Cells as an empty list.
 */
using System.Collections.Generic;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class UiDashboardLayoutRowModel
    {
        public UiDashboardLayoutRowModel()
        {
            Cells = new List<UiDashboardLayoutCellModel>();
        }

        public IList<UiDashboardLayoutCellModel> Cells { get; set; }

        public int HeightPercent { get; set; }

        public int? MinHeight { get; set; }
    }
}
