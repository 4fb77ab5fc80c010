using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Deletes a Vipps sales unit with the given local identifier:
/// https://developer.vippsmobilepay.com/docs/APIs/epayment-api/merchant-callback-api#vipps-merchant-callback-qr
/// </summary>
/// <remarks>
/// Handled by <see cref="DeleteVippsSalesUnitCommandHandler"/>
/// </remarks>
public class DeleteVippsSalesUnitCommand : ICommand
{
    /// <summary>
    /// <see cref="VippsSalesUnit.LocalIdentifier"/>
    /// </summary>
    public required int VippsSalesUnitId { get; set; }
}
