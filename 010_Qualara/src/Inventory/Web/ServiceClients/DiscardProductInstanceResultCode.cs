/*
 * Result codes for discarding a product instance, numbered from one.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public enum DiscardProductInstanceResultCode
    {
        Success = 1,

        AlreadyDiscarded = 2,

        IncorrectProductKind = 3,

        InstanceNotExists = 4,
    }
}
