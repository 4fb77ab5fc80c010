using System.Diagnostics;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
///     Represents a payment type of a webshop.
/// </summary>
[DebuggerDisplay("PaymentType Id={Id}")]
public class PaymentType
{
    /// <summary>
    ///     Gets and sets the identifier of the payment type.
    ///     When <c>0</c> or negative, the payment type will be created.
    /// </summary>
    public int Id { get; set; }


    /// <summary>
    ///     Gets and sets the name of the payment type.
    /// </summary>
    public required string Name { get; set; }
}
