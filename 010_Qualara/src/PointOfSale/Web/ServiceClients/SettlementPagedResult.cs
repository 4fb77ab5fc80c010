/*
 * A page of SettlementPageEntry items under IPageResult; the constructor starts Entries empty and
 * OverallEntryCount may be null.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class SettlementPagedResult : IPageResult<SettlementPageEntry>
    {
        public SettlementPagedResult()
        {
            Entries = new List<SettlementPageEntry>();
        }

        public IList<SettlementPageEntry> Entries { get; set; }

        public int? OverallEntryCount { get; set; }
    }
}
