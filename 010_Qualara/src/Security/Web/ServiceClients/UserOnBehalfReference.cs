/*
 * Links an owner user id to another user id, holds the loaded User object and an Order value.
 */
using System.Diagnostics;

namespace Qualara.Security.Web.ServiceClients;

[DebuggerDisplay("UserOnBehalfReference Id={Id}")]
public class UserOnBehalfReference
{
    public int Id { get; set; }
    public bool IsSecurityCodeSet { get; set; }
    public int Order { get; set; }
    public int OwnerUserId { get; set; }
    public User UserOnBehalf { get; set; }
    public int UserOnBehalfId { get; set; }
}
