namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// A customer recorded here for Billwerk (the data Billwerk holds is BillwerkCustomerDto).
/// </summary>
public class BillwerkCustomer
{
    public int Id { get; set; }
    public string Identifier { get; set; } = default!;
    public string UniqueId { get; set; } = default!;
}
