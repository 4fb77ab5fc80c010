/*
 * One result row: a permission type and its value on an entity, which is given by reference and
 * display name, plus the Trustee held in DefinedOn.
 */
namespace Qualara.Security.Web.ServiceClients
{
    public class GetEffectivePermissionsResult
    {
        public Trustee DefinedOn
        {
            get;
            set;
        }

        public string EntityDisplayName
        {
            get;
            set;
        }

        public EntityReference EntityReference
        {
            get;
            set;
        }

        public PermissionType PermissionType
        {
            get;
            set;
        }

        public PermissionValue PermissionValue
        {
            get;
            set;
        }
    }
}
