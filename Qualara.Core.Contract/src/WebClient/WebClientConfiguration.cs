/*
 * Settings for a web client; headers and URL map get defaults, while the base address does not.
 */
namespace Qualara.Core.Contract.WebClient;

public class WebClientConfiguration
{
    public string BaseAddress { get; set; }

    public IDictionary<string, string> Headers { get; init; } = new Dictionary<string, string>();

    public IApiUrlMap ApiUrlMap { get; set; } = new DefaultApiUrlMap();
}
