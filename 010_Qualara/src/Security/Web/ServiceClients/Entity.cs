/*
 * Entity with a display name, an external id, its EntityType and its AccessControlList. Parent has
 * the same Entity type, so parents can be followed one after another up a chain.
 */
using System.Diagnostics;

namespace Qualara.Security.Web.ServiceClients
{
    [DebuggerDisplay("Entity: Id={Id} ExternalId={ExternalId} Name={DisplayName}")]
    public class Entity
    {
        public AccessControlList AccessControlList
        {
            get;
            set;
        }

        public string DisplayName
        {
            get;
            set;
        }

        public EntityType EntityType
        {
            get;
            set;
        }

        public int ExternalId
        {
            get;
            set;
        }

        public Entity Parent
        {
            get;
            set;
        }
    }
}
