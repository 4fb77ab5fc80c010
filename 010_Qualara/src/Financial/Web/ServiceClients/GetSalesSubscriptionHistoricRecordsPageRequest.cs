/*
 * Page request for sales subscription historic records: required Count and Offset bound the page,
 * and optional customer, subscription and requisition id lists narrow it.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetSalesSubscriptionHistoricRecordsPageRequest : IRequest, IPolymorphicModel, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }

        public Optional<IList<int>> CustomerActorIds { get; set; }

        public Optional<IList<int>> CustomerSubscriptionIds { get; set; }

        /// <summary>
        /// A Range of nullable DateTime, not DateTimeOffset as in the other date filters here.
        /// </summary>
        public Optional<Range<DateTime?>> Date { get; set; }

        public bool? IncludeOverallEntryCount { get; set; }

        public required int Offset { get; set; }

        public Optional<IList<int>> RequisitionIds { get; set; }

        public Optional<IList<int>> SubscriptionIds { get; set; }
    }
}
