/*
 * Body that reports partner stock. The stock lines go under the key product, and the optional user
 * id is left out when null.
 */
using Newtonsoft.Json;
using Qualara.EBikeConnectClient.Inventory.Models;
using Qualara.EBikeConnectClient.Shared.Models;

namespace Qualara.EBikeConnectClient.Inventory.Api;

public class RegisterPartnerStockCommand : EBikeConnectRequestBase
{
    [JsonProperty("product")]
    public required IList<PartnerProduct> Products { get; set; }

    public string? UserId { get; set; }
}
