/*
 * Email address and display name of a message sender.
 */
namespace Qualara.Communication.Web.ServiceClients;

public class IncomingEmailMessageAddress
{
    public string Email { get; set; }

    public string Name { get; set; }
}
