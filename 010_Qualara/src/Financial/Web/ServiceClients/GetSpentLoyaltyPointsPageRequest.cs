/*
 * Page request for spent loyalty points with required Count and Offset, an optional CustomerId and
 * an optional SinceDate; unlike most page requests here, it has no SortInfo.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Gets page of spent loyalty points records for customer.
    /// </summary>
    public class GetSpentLoyaltyPointsPageRequest : IRequest, IPolymorphicModel, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }

        public Optional<int> CustomerId { get; set; }

        public bool? IncludeOverallEntryCount { get; set; }

        public required int Offset { get; set; }

        public Optional<DateTimeOffset> SinceDate { get; set; }
    }
}
