/*
 * Body of a product list query. Products, under the key productIn, is optional; when null it is
 * left out of JSON written with EBikeConnectJsonSerializer.
 */
using Newtonsoft.Json;
using Qualara.EBikeConnectClient.Inventory.Models;
using Qualara.EBikeConnectClient.Shared.Models;

namespace Qualara.EBikeConnectClient.Inventory.Api;

public class GetProductsRequest : EBikeConnectRequestBase
{
    public bool IncludeParts { get; set; }

    [JsonProperty("productIn")]
    public IList<ProductReference>? Products { get; set; }
}
