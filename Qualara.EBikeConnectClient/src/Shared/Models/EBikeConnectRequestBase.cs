/*
 * Base of the request bodies here: a company code and a customer number, sent under the fixed JSON
 * keys set by the attributes.
 */
using Newtonsoft.Json;

namespace Qualara.EBikeConnectClient.Shared.Models;

public abstract class EBikeConnectRequestBase
{
    [JsonProperty("bukrs")]
    public required string CompanyCode { get; set; }

    [JsonProperty("kunnr")]
    public required string CustomerNumber { get; set; }
}
