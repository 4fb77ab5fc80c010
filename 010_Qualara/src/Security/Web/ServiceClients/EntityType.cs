/*
 * Entity type with a system name, a display name and a list of PermissionType values.
 */
using System.Diagnostics;

namespace Qualara.Security.Web.ServiceClients
{
    [DebuggerDisplay("EntityType Id={Id} SystemName={SystemName} DisplayName={DisplayName}")]
    public class EntityType
    {
        public string DisplayName
        {
            get;
            set;
        }

        public IList<PermissionType> PermissionTypes
        {
            get;
            set;
        }

        public string SystemName
        {
            get;
            set;
        }

        public EntityType()
        {
            // Empty list at construction, so PermissionTypes is non-null unless it is replaced
            // later.
            PermissionTypes = [];
        }
    }
}
