/*
 * Enabled-state change outcomes: Success 1, then three failure reasons.
 */
namespace Qualara.Actors.Web.ServiceClients;
public enum ChangeActorEnabledStateResultCode
{
    Success = 1,
    NotSupported,
    ActorIsArchived,
    ActorIsDeleted,
}
