using System.Diagnostics;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Represents one payment option of a webshop.
/// </summary>
[DebuggerDisplay("PaymentOption Id={Id}")]
public class PaymentOption
{
    /// <summary>
    ///     Gets and sets the agreement number.
    /// </summary>
    public required string AgreementNumber { get; set; }


    /// <summary>
    ///     Gets and sets the identifier of the payment option.
    ///     When <c>0</c> or negative, the payment option will be created.
    /// </summary>
    public int Id { get; set; }


    /// <summary>
    ///     Gets and sets the payment type.
    /// </summary>
    public required PaymentType PaymentType { get; set; }
}
