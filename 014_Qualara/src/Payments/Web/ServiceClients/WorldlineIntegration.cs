namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// A Worldline integration as listed for users; its keys come through GetWorldlineIntegrationSecrets.
/// </summary>
public class WorldlineIntegration
{
    public int Id { get; set; }
    public string DisplayName { get; set; } = default!;
}
