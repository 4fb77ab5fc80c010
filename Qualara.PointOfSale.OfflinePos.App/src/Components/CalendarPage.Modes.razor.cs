/*
 * Adds two private nested enums to the partial CalendarPage component; both have Day and Week
 * members and differ only in their third member.
 */
using System.Collections.Concurrent;
using System.Globalization;

using Qualara.Core.Contract;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.Web.ServiceClients;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;

using QRCoder;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class CalendarPage : ComponentBase, IAsyncDisposable
{
    /// <summary>
    /// The third member here is Month, whereas CalendarView has Calendar; as separate enum types, a
    /// value of one needs an explicit mapping to the other.
    /// </summary>
    private enum CalendarMode
    {
        Day,
        Week,
        Month,
    }

    private enum CalendarView
    {
        Day,
        Week,
        Calendar,
    }

}
