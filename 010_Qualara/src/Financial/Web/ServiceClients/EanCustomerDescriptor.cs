/*
 * Customer details carried with an EAN: an optional actor id, personal and organization names, and
 * several identifiers kept as strings.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class EanCustomerDescriptor
{
    public int? ActorId { get; set; }
    public string Ean { get; set; }
    public string FirstName { get; set; }
    public string FullName { get; set; }
    public string Identification { get; set; }
    public string LastName { get; set; }
    public string OrganizationIdentifier { get; set; }
    public string OrganizationName { get; set; }
    public string PNumber { get; set; }
    public string SeNumber { get; set; }
}
