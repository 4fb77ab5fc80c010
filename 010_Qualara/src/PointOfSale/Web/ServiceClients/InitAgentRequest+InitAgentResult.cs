using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Którego użytka celem jest pobranie aktualnych danych charakteryzujących profil, do których należy agent w systemie POS oraz od razu zapisujemy te dane.
/// Oprócz identyfikatora agenta w systemie i identyfikatora profilu w systemie, te dane obejmują także aktualny "numer wersji" profilu (konfiguracji profilu), 
/// oraz informację, czy istnieją nowe wersje zainstalowanego systemu podstawowego ("Foundation") albo node-modules zawierające kod specyficzny dla profilu.
/// </summary>
public class InitAgentCommand :
    ICommand,
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// The installation data is included only if the value of <see cref="IsLocalAndroidProfile"/> is <see langword="true"/>.
    /// </summary>
    public ApiContract.Optional<InstallationData> InstallationData { get; set; }
    /// <summary>
    /// <see langword="true"/> -> Agent hat gelesen, dass das Profil für Android ist, und es ist LocalPosInstallation
    /// </summary>
    public ApiContract.Optional<bool> IsLocalAndroidProfile { get; set; }

    /// <summary>
    /// Required unit and workstation name; the profile id is Optional.
    /// </summary>
    public required int OrganizationalUnitId { get; set; }
    /// <summary>
    /// Optional profile identifier; it may be left out.
    /// </summary>
    public ApiContract.Optional<string> ProfileUniqueId { get; set; }
    public required string WorkstationName { get; set; }
}

/// <summary>
/// Result sent back to the agent after start-up.
/// </summary>
public class InitAgentResult
{
    /// <summary>
    /// Has no initializer, so it stays null until set.
    /// </summary>
    public string InstanceId { get; set; }
    public int ProfileId { get; set; }
    /// <summary>
    /// Tells the agent whether an update is available.
    /// </summary>
    public UpdateAvailable UpdateAvailable { get; set; }
    public int WorkstationId { get; set; }
}
