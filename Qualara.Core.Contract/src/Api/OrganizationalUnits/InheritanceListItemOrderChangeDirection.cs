/*
 * Gives the direction to move an item within an inheritance list, generated for the TypeScript
 * client only.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api.OrganizationalUnits;

[PublicModel(ApiClient = ApiClient.TypeScript)]
public enum InheritanceListItemOrderChangeDirection
{
    Up = 1,
    Down = 2,
}
