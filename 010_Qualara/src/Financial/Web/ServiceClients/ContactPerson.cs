/*
 * Holds a contact's full name and a nullable actor id.
 */
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class ContactPerson
    {

        public int? ActorId { get; set; }

        public string FullName { get; set; }
    }
}
