using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Creates a new Vipps agreement with given settings
/// </summary>
/// <remarks>
/// Handled by <see cref="CreateVippsAgreementCommandHandler"/>
/// </remarks>
public class CreateVippsAgreementCommand : ICommand
{
    /// <summary>
    /// <see cref="VippsAgreement.ApiKeys"/>
    /// </summary>
    public required VippsApiKeys ApiKeys { get; set; }

    /// <summary>
    /// <see cref="VippsAgreement.DisplayName"/>
    /// </summary>
    public required string DisplayName { get; set; }

    /// <summary>
    /// Changes to be applied to the new instance of <see cref="VippsAgreement"/> upon creation
    /// </summary>
    public required IList<IModelUpdateContract<VippsAgreement>> ModelUpdates { get; set; }
}
