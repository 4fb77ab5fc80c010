/*
 * Communication info outcomes: Success 1, then three failure reasons 2 to 4.
 */
namespace Qualara.Actors.Web.ServiceClients;
public enum ActorCommunicationInfoResultKind
{
    Success = 1,
    ActorNotFound,
    ConsentNotReceived,
    PreferredCommunicationNotSelected,
}
