/*
 * One page of products. The list is read from the key product and handed to the paging loop
 * through Entries as a read-only list.
 */
using Newtonsoft.Json;
using Qualara.EBikeConnectClient.Http.Models;
using Qualara.EBikeConnectClient.Inventory.Models;

namespace Qualara.EBikeConnectClient.Inventory.Api;

public class ProductPageResult : EBikeConnectPageResult<Product>
{
    [JsonProperty("product")]
    public required IList<Product> Products { get; set; }

    public override IReadOnlyList<Product> Entries => Products.AsReadOnly();
}
