/*
 * Allow, Warn and Block are 1, 2 and 3 in that order; 0 is no policy.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public enum OutOfStockInstanceTransferPolicyKind
{
    Allow = 1,
    Warn,
    Block
}
