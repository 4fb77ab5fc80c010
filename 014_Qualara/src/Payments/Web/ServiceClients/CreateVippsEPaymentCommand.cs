using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Creates an ePayment and initializes payment processing via Vipps. 
/// Requires the customer to approve the payment in the Vipps app afterwards.
/// </summary>
/// <remarks>
/// Handled by <see cref="CreateVippsEPaymentCommandHandler"/>
/// </remarks>
public class CreateVippsEPaymentCommand : ICommand
{
    /// <summary>
    /// <see cref="VippsEPayment.Amount"/>
    /// </summary>
    public required decimal Amount { get; set; }

    /// <summary>
    /// <see cref="VippsEPayment.CustomerIdentification"/>
    /// </summary>
    public required VippsCustomerIdentification CustomerIdentification { get; set; }

    /// <summary>
    /// <see cref="VippsEPayment.Description"/>
    /// </summary>
    public required string Description { get; set; }

    /// <summary>
    /// <see cref="VippsEPayment.Reference"/>
    /// </summary>
    public required ExternalPaymentReference ExternalReference { get; set; }

    /// <summary>
    /// <see cref="VippsEPayment.Reference"/>
    /// </summary>
    public required string Reference { get; set; }

    /// <summary>
    /// The sales unit tied to the merchant api keys
    /// </summary>
    public required int SalesUnitId { get; set; }
}
