/*
 * A page request for gift-card Shopify sync requisitions. Offset and Count are required, while the
 * filters on time ranges, error text, gift card identifier, states and webshop are Optional. The
 * constructor starts SortInfo as an empty list.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.WorkQueues;

namespace Qualara.WebShop.Web.ServiceClients
{
    public class GetGiftCardShopifySyncRequisitionPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }
        public Optional<Range<DateTimeOffset?>> CreatedAtRange { get; set; }
        public Optional<string> Error { get; set; }
        public Optional<string> GiftCardIdentifier { get; set; }
        /// <summary>
        /// A plain nullable bool rather than Optional, so leaving it unset gives null.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }
        public required int Offset { get; set; }
        public IList<GiftCardShopifySyncRequisitionSortInfo> SortInfo { get; set; }
        public Optional<IList<BackgroundWorkerRequisitionState>> States { get; set; }
        public Optional<Range<DateTimeOffset?>> UpdatedAtRange { get; set; }
        public Optional<int> WebshopId { get; set; }

        public GetGiftCardShopifySyncRequisitionPageRequest()
        {
            SortInfo = new List<GiftCardShopifySyncRequisitionSortInfo>();
        }
    }
}
