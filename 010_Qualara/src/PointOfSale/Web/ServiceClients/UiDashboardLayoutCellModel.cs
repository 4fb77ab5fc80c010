/*
 * Layout cell tying a widget's unique id to a width percent.
 */
using System;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class UiDashboardLayoutCellModel
    {
        public Guid WidgetUniqueId { get; set; }

        public int WidthPercent { get; set; }
    }
}
