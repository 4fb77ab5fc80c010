/*
 * Paged query for refund coupons with required Count and Offset, Optional organizational unit and
 * search filters, and a plain sort list.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;


namespace Qualara.Financial.Web.ServiceClients
{
	public class GetRefundCouponPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }
        public bool? IncludeOverallEntryCount { get; set; }
        public required int Offset { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }
        public Optional<string> SearchPattern { get; set; }
        public IList<RefundCouponSortInfo> SortInfo { get; set; }

        /// <summary>
        /// Seeds SortInfo with an empty list so callers can add sort entries without a null check.
        /// </summary>
        public GetRefundCouponPageRequest()
        {
            SortInfo = new List<RefundCouponSortInfo>();
        }
    }
}
