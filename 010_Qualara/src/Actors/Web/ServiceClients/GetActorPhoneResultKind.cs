/*
 * Phone lookup outcomes, where NotFound is 1 and Success is 2.
 */
namespace Qualara.Actors.Web.ServiceClients;
public enum GetActorPhoneResultKind
{
    NotFound = 1,
    Success = 2,
    ConsentNotReceived = 3,
}
