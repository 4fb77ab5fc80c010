/*
 * Identifying fields for a customer as a person or an organization. ActorId is nullable, and the
 * string members have no default, so they may be null.
 */
namespace Qualara.Financial.Web.ServiceClients;

public partial class CustomerDescriptor
{
    public int? ActorId { get; set; }

    public string Ean { get; set; }

    public string FirstName { get; set; }

    public string FullName { get; set; }

    public string Identification { get; set; }

    public string LastName { get; set; }

    public string OrganizationIdentifier { get; set; }

    public string OrganizationName { get; set; }
}
