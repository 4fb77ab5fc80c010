// Generated
#nullable disable

using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Removes an excluded product, or one of its variants, from a discount.
/// </summary>
public class RemoveExcludedProductModelUpdate : IModelUpdateContract<Discount>
{
    public required int ProductId { get; set; }

    /// <summary>
    /// Required even though it is nullable, so the initializer must set it, even if only to null.
    /// </summary>
    public required int? VariantId { get; set; }
}
