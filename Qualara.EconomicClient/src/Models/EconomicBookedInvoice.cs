/*
 * Models a booked invoice by its number and a reference to its PDF.
 */
namespace Qualara.EconomicClient.Models;

public class EconomicBookedInvoice : EconomicEntity
{
    public int BookedInvoiceNumber { get; set; }
    public EconomicPdfReference? Pdf { get; set; }
}
