/*
 * Records one product instance rented through a customer subscription on an invoice, with a busy
 * period and a rented period.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay($"{nameof(InvoiceProductInstanceRental)} Id={{{nameof(Id)}}}")]
public class InvoiceProductInstanceRental
{
    /// <summary>
    /// Every period bound is required in the initializer; no order between bounds is enforced here.
    /// </summary>
    public required DateTimeOffset BusyFrom { get; set; }
    public required DateTimeOffset BusyTo { get; set; }
    public DateTimeOffset CreatedAt { get; set; }
    public required CustomerSubscription CustomerSubscription { get; set; }
    public int Id { get; set; }
    public Invoice Invoice { get; set; }
    public required int ProductInstanceId { get; set; }
    public required DateTimeOffset RentedFrom { get; set; }
    public required DateTimeOffset RentedTo { get; set; }
}
