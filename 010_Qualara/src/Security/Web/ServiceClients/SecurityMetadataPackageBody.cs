/*
 * Bundle of entity types and groups; the constructor creates both lists empty, so a fresh body
 * holds empty lists, not nulls.
 */
namespace Qualara.Security.Web.ServiceClients
{
    public class SecurityMetadataPackageBody
    {
        public SecurityMetadataPackageBody()
        {
            EntityTypes = new List<EntityType>();
            Groups = new List<Group>();
        }

        public IList<EntityType> EntityTypes { get; set; }
        public IList<Group> Groups { get; set; }
    }
}
