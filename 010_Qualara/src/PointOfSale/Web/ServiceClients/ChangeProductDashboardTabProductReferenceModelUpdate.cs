/*
 * Update for a product reference in a product dashboard tab. GlobalId is required, while Order and
 * the nullable Shortcut are Optional.
 */
using System.Diagnostics.CodeAnalysis;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

[SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
public class ChangeProductDashboardTabProductReferenceModelUpdate : IModelUpdateContract<ProductDashboardTab>
{
    public required Guid GlobalId { get; set; }
    public Optional<int> Order { get; set; }

    public Optional<string?> Shortcut { get; set; }
}
