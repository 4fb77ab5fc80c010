namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Contains customer data retrieved from Billwerk service
/// </summary>
public class BillwerkCustomerDto
{
    public DateTimeOffset Created { get; set; }
    public string? Email { get; set; }
    public string? FirstName { get; set; }
    /// <summary>
    /// Handle is declared non-nullable but is not set here; it stays null until a value is
    /// assigned.
    /// </summary>
    public string Handle { get; set; } = null!;
    public string? LastName { get; set; }
}
