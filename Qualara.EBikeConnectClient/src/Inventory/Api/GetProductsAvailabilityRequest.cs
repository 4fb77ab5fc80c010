/*
 * Body of a product availability query: the products to check under the JSON key product, and a
 * cached flag. It also carries the company and customer codes from the base class.
 */
using Newtonsoft.Json;
using Qualara.EBikeConnectClient.Inventory.Models;
using Qualara.EBikeConnectClient.Shared.Models;

namespace Qualara.EBikeConnectClient.Inventory.Api;

public class GetProductsAvailabilityRequest : EBikeConnectRequestBase
{
    [JsonProperty("product")]
    public required IList<ProductReference> Products { get; set; }

    [JsonProperty("cached")]
    public bool IsCached { get; set; }
}
