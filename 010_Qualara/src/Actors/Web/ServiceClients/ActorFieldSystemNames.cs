/*
 * Field system names whose values equal their identifiers via nameof.
 */
namespace Qualara.Actors.Web.ServiceClients;

public static class ActorFieldSystemNames
{
    public const string CustomerIdentifier = nameof(CustomerIdentifier);
    public const string SupplierIdentifier = nameof(SupplierIdentifier);
}
