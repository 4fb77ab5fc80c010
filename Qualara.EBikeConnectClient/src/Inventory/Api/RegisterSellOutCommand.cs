/*
 * Body that reports sold orders, each with its lines, for the company and customer given in the
 * base class.
 */
using Qualara.EBikeConnectClient.Inventory.Models;
using Qualara.EBikeConnectClient.Shared.Models;

namespace Qualara.EBikeConnectClient.Inventory.Api;

public class RegisterSellOutCommand : EBikeConnectRequestBase
{
    public required List<Order> Orders { get; set; }
}
