/*
 * Address type names. Each value comes from nameof and equals its identifier; for example, Home is
 * "Home".
 */
namespace Qualara.Actors.Web.ServiceClients;

public static class ActorAddressTypes
{
    public const string Business = nameof(Business);
    public const string Contact = nameof(Contact);
    public const string Delivery = nameof(Delivery);
    public const string Home = nameof(Home);
    public const string Other = nameof(Other);
}
