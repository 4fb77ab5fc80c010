/*
 * Combinable flags: 3 selects both UiWidgets and RowDetails, and 0 selects neither.
 */
using System;

namespace Qualara.PointOfSale.Web.ServiceClients;

[Flags]
public enum UiDashboardProperties
{
    UiWidgets = 0x1,
    
    RowDetails = 0x2,
}
