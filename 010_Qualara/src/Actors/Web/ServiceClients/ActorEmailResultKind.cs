/*
 * Email lookup outcomes with explicit values: Ok 1, then two failures.
 */
namespace Qualara.Actors.Web.ServiceClients;

public enum ActorEmailResultKind
{
    Ok = 1,
    NoEmailWasFound = 2,
    ConsentWasNotReceived = 3,
}
