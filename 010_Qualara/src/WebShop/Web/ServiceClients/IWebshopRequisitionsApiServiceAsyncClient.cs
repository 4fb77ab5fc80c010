/*
 * Declares Task-returning calls over four kinds of Woo export requisitions: gift cards, products,
 * sales orders and search tags. Each kind has one paged read, returning a page result type
 * specific to that kind. Each kind also has one command that re-enqueues that kind's failed
 * requisitions. The interface inherits IWebshopRequisitionsApiServiceClient, so an implementer
 * supplies the eight blocking calls as well.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.WebShop.Web.ServiceClients
{
    public interface IWebshopRequisitionsApiServiceAsyncClient : IWebshopRequisitionsApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<GiftCardWooExportRequisitionPageResult>> GetGiftCardWooExportRequisitionPageAsync(GetGiftCardWooExportRequisitionPageRequest request);

        [MustUseReturnValue]
        Task<Response<ProductExportWooExportRequisitionPageResult>> GetProductWooExportRequisitionPageAsync(GetProductWooExportRequisitionPageRequest request);

        [MustUseReturnValue]
        Task<Response<SalesOrderWooExportRequisitionPageResult>> GetSalesOrderWooExportRequisitionPageAsync(GetSalesOrderWooExportRequisitionPageRequest request);

        [MustUseReturnValue]
        Task<Response<SearchTagWooExportRequisitionPageResult>> GetSearchTagWooExportRequisitionPageAsync(GetSearchTagWooExportRequisitionPageRequest request);

        /// <summary>
        /// The four re-enqueue calls return Unit, so their Response holds no count or list of
        /// affected requisitions.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Unit>> ReenqueueFailedGiftCardWooExportRequisitionsAsync(ReenqueueFailedGiftCardWooExportRequisitionsCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> ReenqueueFailedProductWooExportRequisitionsAsync(ReenqueueFailedProductWooExportRequisitionsCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> ReenqueueFailedSalesOrderWooExportRequisitionsAsync(ReenqueueFailedSalesOrderWooExportRequisitionsCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> ReenqueueFailedSearchTagWooExportRequisitionsAsync(ReenqueueFailedSearchTagWooExportRequisitionsCommand command);
    }
}
