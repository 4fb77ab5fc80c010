/*
 * Base for the API models, giving each one a self URL mapped from the JSON field Self.
 */
using Newtonsoft.Json;

namespace Qualara.EconomicClient.Models;

public class EconomicEntity
{
    [JsonProperty("Self")]
    public string? SelfUrl { get; set; }
}
