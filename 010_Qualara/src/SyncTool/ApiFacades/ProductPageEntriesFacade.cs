/*
 * Loads product page entries for given product ids within one organizational unit. It requests
 * them in fixed-size batches so that each request stays within one page, and for a single id it
 * returns the matching entry or throws if the server returns none.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Util;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.ApiFacades
{
    public class ProductPageEntriesFacade
    {
        private IProductApiServiceClient _productApi;

        public ProductPageEntriesFacade(IProductApiServiceClient productApi)
        {
            _productApi = productApi;
        }

        /// <summary>
        /// An empty id list sends no requests and returns an empty list; entries are appended in
        /// batch order.
        /// </summary>
        public List<ProductPageEntry> GetByProductIds(List<int> productIds, int ouId, ProductProperties productProperties, ProductPageEntryProperties pageEntryProperties)
        {
            var byProductIds = new List<ProductPageEntry>();
            // Example: if the batch size is 100, 250 ids give three requests of 100, 100 and 50
            // ids.
            foreach (var batch in productIds.Split(CoreBatchConstants.BatchSize100))
            {
                var ppsRequest = new GetProductPageRequest
                {
                    Ids = batch.ToIList().ToOptional(),
                    OrganizationalUnitId = ouId.ToOptional(),
                    PropertiesToLoad = productProperties.ToOptional(),
                    PageEntryPropertiesToLoad = pageEntryProperties.ToOptional(),
                    Offset = 0,
                    Count = CoreBatchConstants.BatchSize100
                };
                // Offset 0 with a page size equal to the batch size lets one page hold every entry
                // of the batch, so no further pages are fetched.
                ProductPageResult ppsResult = _productApi.GetProductPage(ppsRequest).UnwrapValue()!;
                byProductIds.AddRange(ppsResult.Entries);
            }

            return byProductIds;
        }

        public ProductPageEntry GetByProductId(int productId, int ouId, ProductProperties productProperties, ProductPageEntryProperties pageEntryProperties)
        {
            var productIds = new List<int>(1) { productId };

            var byProductIds = GetByProductIds(
                productIds,
                ouId,
                productProperties,
                pageEntryProperties);

            // The entry is matched by product id and not taken by position, and a missing entry
            // throws InvalidOperationException.
            var byOno = byProductIds.FirstOrDefault(it => it.Product.Id == productId);
            if (byOno == null)
            {
                throw new InvalidOperationException($"Cannot get product page entry for product with Id = {productId}");
            }

            return byOno;
        }
    }
}
