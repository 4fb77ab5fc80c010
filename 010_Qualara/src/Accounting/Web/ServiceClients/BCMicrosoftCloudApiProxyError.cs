/*
 * Error from the BCMicrosoftCloud API proxy, carrying only a message.
 */
namespace Qualara.Accounting.Web.ServiceClients;
public class BCMicrosoftCloudApiProxyError {
    public string Message { get; set; }
}
