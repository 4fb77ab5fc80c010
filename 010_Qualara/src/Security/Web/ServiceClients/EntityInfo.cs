/*
 * Entity summary with an id, a display name and an EntityReference. HasChildren is Optional, so
 * unlike the plain members it can be left unset.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Security.Web.ServiceClients
{
    public class EntityInfo
    {
        public string DisplayName
        {
            get;
            set;
        }

        public EntityReference EntityReference
        {
            get;
            set;
        }

        public Optional<bool> HasChildren
        {
            get;
            set;
        }

        public int Id
        {
            get;
            set;
        }
    }
}
