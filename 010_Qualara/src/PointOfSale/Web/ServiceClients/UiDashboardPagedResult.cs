/*
 * A page of UiDashboard items under IPageResult; the constructor starts Entries empty and
 * OverallEntryCount may be null.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class UiDashboardPagedResult : IPageResult<UiDashboard>
    {
        public UiDashboardPagedResult()
        {
            Entries = new List<UiDashboard>();
        }

        public IList<UiDashboard> Entries { get; set; }

        public int? OverallEntryCount { get; set; }
    }
}
