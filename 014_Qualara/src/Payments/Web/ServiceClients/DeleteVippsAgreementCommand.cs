using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Deletes a Vipps agreement and optionally sales units bound to it:
/// https://developer.vippsmobilepay.com/docs/agreements/agreements/#delete-an-agreement
/// </summary>
/// <remarks>
/// Handled by <see cref="DeleteVippsAgreementCommandHandler"/>
/// </remarks>
public class DeleteVippsAgreementCommand : ICommand
{
    /// <summary>
    /// <see cref="VippsAgreement.Id"/>
    /// </summary>
    public required int VippsAgreementId { get; set; }
}
