/*
 * Push message payload that identifies a user by id, user name and display name.
 */
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class LoginOnBehalfMessagePayload : IPushMessagePayload
{
    public string UserDisplayName { get; set; }

    public int UserId { get; set; }

    public string UserName { get; set; }
}
