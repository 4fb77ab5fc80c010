/*
 * Page of ActorFinancialAddress entries; Entries starts empty rather than null.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public class ActorFinancialAddressPagedResult : IPageResult<ActorFinancialAddress>
    {
        public IList<ActorFinancialAddress> Entries { get; set; } = [];
        /// <summary>
        /// Kept apart from Entries and nullable, so it need not equal Entries.Count.
        /// </summary>
        public int? OverallEntryCount { get; set; }
    }
}
