/*
 * Response carrying a single Url string for connecting with Aiia.
 */
namespace Qualara.Accounting.Web.ServiceClients;
public class AiiaConnectUrlResponse {
    public string Url { get; set; }
}
