/*
 * Draws an inline SVG mark of four rounded squares in a two-by-two grid, turned 45 degrees about
 * the centre and filled with one linear gradient. The gradient takes its colours from CSS custom
 * properties, so the page's styles set them. Only Size and Class change the output; the shapes are
 * fixed markup.
 */
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public class SagaLogo : ComponentBase
{
	/// <summary>
	/// SVG ids are global within the page and the fill refers to the gradient by id, so each
	/// instance gets its own. The N format gives 32 hex digits without hyphens.
	/// </summary>
	private readonly string _id = $"saga-{Guid.NewGuid():N}";

	/// <summary>The square's side, in pixels.</summary>
	[Parameter] public int Size { get; set; } = 20;

	/// <summary>Extra CSS class for the logo.</summary>
	[Parameter] public string? Class { get; set; }

	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "svg");
		builder.AddAttribute(1, "class", "saga-logo " + Class);
		builder.AddAttribute(2, "viewBox", "0 0 24 24");
		// The 24-unit viewBox is scaled to Size pixels per side, so the default 20 draws each unit
		// at 20/24 of a pixel.
		builder.AddAttribute(3, "width", Size);
		builder.AddAttribute(4, "height", Size);
		builder.AddAttribute(5, "shape-rendering", "geometricPrecision");

		builder.OpenElement(6, "defs");
		builder.OpenElement(7, "linearGradient");
		builder.AddAttribute(8, "id", _id);
		// userSpaceOnUse puts x1, y1, x2 and y2 in viewBox units rather than fractions of a
		// bounding box. The x range 4.75 to 19.25 matches the squares' outer edges.
		builder.AddAttribute(9, "gradientUnits", "userSpaceOnUse");
		builder.AddAttribute(10, "x1", "4.75");
		builder.AddAttribute(11, "y1", "8");
		builder.AddAttribute(12, "x2", "19.25");
		builder.AddAttribute(13, "y2", "16");
		builder.AddMarkupContent(14,
			"<stop offset=\"0\" style=\"stop-color: var(--saga-violet)\"></stop>\n\t\t\t" +
			"<stop offset=\"0.45\" style=\"stop-color: var(--saga-rose)\"></stop>\n\t\t\t" +
			"<stop offset=\"0.7\" style=\"stop-color: var(--saga-orange)\"></stop>\n\t\t\t" +
			"<stop offset=\"1\" style=\"stop-color: var(--saga-teal)\"></stop>");
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(15, "\n\t");

		builder.OpenElement(16, "g");
		// The squares span 4.75 to 19.25 on both axes, centred on 12, with a 1.5 gap from 11.25 to
		// 12.75. Rotating about 12 12 therefore keeps the mark centred in the box.
		builder.AddAttribute(17, "transform", "rotate(45 12 12)");
		builder.AddAttribute(18, "fill", "url(#" + _id + ")");
		builder.AddMarkupContent(19,
			"<rect x=\"4.75\" y=\"4.75\" width=\"6.5\" height=\"6.5\" rx=\"1.3\"></rect>\n\t\t" +
			"<rect x=\"12.75\" y=\"4.75\" width=\"6.5\" height=\"6.5\" rx=\"1.3\"></rect>\n\t\t" +
			"<rect x=\"4.75\" y=\"12.75\" width=\"6.5\" height=\"6.5\" rx=\"1.3\"></rect>\n\t\t" +
			"<rect x=\"12.75\" y=\"12.75\" width=\"6.5\" height=\"6.5\" rx=\"1.3\"></rect>");
		builder.CloseElement();

		builder.CloseElement();
	}
}
