// Generated
#nullable disable

using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Removes a product, or one of its variants, from a discount.
/// </summary>
public class RemoveProductModelUpdate : IModelUpdateContract<Discount>
{
    public required int ProductId { get; set; }

    /// <summary>
    /// Not required, so it may be omitted and then stays null.
    /// </summary>
    public int? VariantId { get; set; }
}
