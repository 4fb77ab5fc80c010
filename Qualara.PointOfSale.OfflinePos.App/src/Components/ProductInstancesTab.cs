using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// The serial-number instances of one catalogue product — the product-detail instances tab, whoever
/// owns them.
/// </summary>
public class ProductInstancesTab : ComponentBase
{
	/// <summary>The catalogue product whose instances to list.</summary>
	[Parameter, EditorRequired] public int ProductId { get; set; }

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "product-tab-table product-instances-table");
		builder.OpenComponent<InstanceGrid>(2);
		builder.AddComponentParameter(3, "ProductId", (int?)ProductId);
		builder.CloseComponent();
		builder.CloseElement();
	}
}
