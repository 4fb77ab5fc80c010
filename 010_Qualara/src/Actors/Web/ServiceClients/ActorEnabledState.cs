/*
 * Enabled states: Enabled 1, Disabled 2, NotSupported 3.
 */
namespace Qualara.Actors.Web.ServiceClients;

public enum ActorEnabledState
{
    Enabled = 1,
    Disabled,
    NotSupported,
}
