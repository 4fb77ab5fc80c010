namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Contains info about the connected Billwerk account
/// </summary>
public class GetBillwerkAccountResult
{
    /// <summary>
    /// Does the API key currently used in the QUALARA have a connected Billwerk account?
    /// </summary>
    public GetBillwerkAccountResultKind Kind { get; set; }

    /// <summary>
    /// The name of the connected Billwerk account
    /// </summary>
    public string? Name { get; set; }

    /// <summary>
    /// Statistics is non-nullable but is not set here, so it stays null until a value is assigned.
    /// </summary>
    public BillwerkIntegrationStatistics Statistics { get; set; } = null!;
}
