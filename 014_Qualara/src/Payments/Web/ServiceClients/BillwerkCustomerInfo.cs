namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Contains limited info about customer from Billwerk service 
/// </summary>
public class BillwerkCustomerInfo
{
    public string? Email { get; set; }
    public string? FirstName { get; set; }
    /// <summary>
    /// Handle is non-nullable but starts as null until a value is assigned.
    /// </summary>
    public string Handle { get; set; } = null!;
    public string? LastName { get; set; }
}
