/*
 * Result holding two User values, User and OriginalUser, along with an organizational unit id, a
 * tenant name and a token id.
 */
namespace Qualara.Security.Web.ServiceClients
{
    public class GetCurrentUserResult
    {
        public int OrganizationalUnitId
        {
            get;
            set;
        }

        public User OriginalUser
        {
            get;
            set;
        }

        public string TenantName
        {
            get;
            set;
        }

        public string TokenId
        {
            get;
            set;
        }

        public User User
        {
            get;
            set;
        }
    }
}
