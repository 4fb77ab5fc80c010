using Qualara.Core.Contract.Api;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// The keys of a Worldline integration; SecretKey holds a value only for a temporary integration.
/// </summary>
public class WorldlineIntegrationSecrets
{
    public string IntegrationKey { get; set; } = default!;
    public Optional<string> SecretKey { get; set; }
}
