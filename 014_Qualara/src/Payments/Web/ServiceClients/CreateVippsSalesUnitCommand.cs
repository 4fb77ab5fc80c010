using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Creates a new Vipps sales unit with given settings
/// </summary>
/// <remarks>
/// Handled by <see cref="CreateVippsSalesUnitCommandHandler"/>
/// </remarks>
public class CreateVippsSalesUnitCommand : ICommand
{
    /// <summary>
    /// A parent agreement that holds referenced API keys
    /// </summary>
    public required int AgreementId { get; set; }

    /// <summary>
    /// <see cref="VippsSalesUnit.DisplayName"/>
    /// </summary>
    public required string DisplayName { get; set; }

    /// <summary>
    /// Any sales unit requires an parent agreement where the API keys are located
    /// </summary>
    public required string MerchantSerialNumber { get; set; }

    /// <summary>
    /// Changes to be applied to the new instance of <see cref="VippsSalesUnit"/> upon creation
    /// </summary>
    public required IList<IModelUpdateContract<VippsSalesUnit>> ModelUpdates { get; set; }

    /// <summary>
    /// <see cref="VippsSalesUnit.OrganizationalUnitId"/>
    /// </summary>
    public required int OrganizationalUnitId { get; set; }
}
