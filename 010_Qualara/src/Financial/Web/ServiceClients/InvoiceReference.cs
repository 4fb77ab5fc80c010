/*
 * Identifies an invoice three ways: numeric id, identifier string and Guid.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class InvoiceReference
{
    public int InvoiceId { get; set; }
    public string InvoiceIdentifier { get; set; }
    public Guid InvoiceUniqueId { get; set; }
}
