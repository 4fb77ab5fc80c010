/*
 * Declares the blocking calls over Woo export requisitions for gift cards, products, sales orders
 * and search tags. Each kind has a paged Get call that takes its own request type and returns its
 * own page result in Response. Each kind also has a command that re-enqueues its failed
 * requisitions. The kinds share no parameter types, so each call is made separately.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.WebShop.Web.ServiceClients
{
    public interface IWebshopRequisitionsApiServiceClient
    {
        [MustUseReturnValue]
        Response<GiftCardWooExportRequisitionPageResult> GetGiftCardWooExportRequisitionPage(GetGiftCardWooExportRequisitionPageRequest request);


        [MustUseReturnValue]
        Response<ProductExportWooExportRequisitionPageResult> GetProductWooExportRequisitionPage(GetProductWooExportRequisitionPageRequest request);

        [MustUseReturnValue]
        Response<SalesOrderWooExportRequisitionPageResult> GetSalesOrderWooExportRequisitionPage(GetSalesOrderWooExportRequisitionPageRequest request);

        [MustUseReturnValue]
        Response<SearchTagWooExportRequisitionPageResult> GetSearchTagWooExportRequisitionPage(GetSearchTagWooExportRequisitionPageRequest request);

        /// <summary>
        /// Each re-enqueue call takes a command specific to its requisition kind and returns Unit,
        /// meaning no payload.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> ReenqueueFailedGiftCardWooExportRequisitions(ReenqueueFailedGiftCardWooExportRequisitionsCommand command);

        [MustUseReturnValue]
        Response<Unit> ReenqueueFailedProductWooExportRequisitions(ReenqueueFailedProductWooExportRequisitionsCommand command);

        [MustUseReturnValue]
        Response<Unit> ReenqueueFailedSalesOrderWooExportRequisitions(ReenqueueFailedSalesOrderWooExportRequisitionsCommand command);

        [MustUseReturnValue]
        Response<Unit> ReenqueueFailedSearchTagWooExportRequisitions(ReenqueueFailedSearchTagWooExportRequisitionsCommand command);
    }
}
