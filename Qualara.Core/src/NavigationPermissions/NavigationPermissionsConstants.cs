/*
 * Constants for the fixed id and system name of the global navigation permissions container.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.NavigationPermissions
{
    [PublicModel]
    public class NavigationPermissionsConstants
    {
        public const int GlobalNavigationPermissionsContainerId = 1;
        public const string GlobalNavigationEntityTypeSystemName = "global.ui.navigation.permissions.container";
    }
}
