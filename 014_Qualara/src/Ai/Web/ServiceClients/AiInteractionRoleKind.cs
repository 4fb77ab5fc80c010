/*
 * Two roles, numbered from 1, so the default value 0 names neither.
 */
namespace Qualara.Ai.Web.ServiceClients;

public enum AiInteractionRoleKind
{
    User = 1,
    Assistant = 2,
}
