/*
 * Renders a horizontal strip with one button per ToolbarButton and reports clicks through OnRun
 * with the clicked item. When Buttons is empty, nothing at all is rendered. CaptionOf chooses each
 * label, and the tooltip falls back to that label when the item has none. Style sets each button's
 * width and colors.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public class ToolbarStrip : ComponentBase
{
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	[Parameter]
	public string Kind { get; set; } = "icons";

	[Parameter, EditorRequired]
	public required IReadOnlyList<ToolbarButton> Buttons { get; set; }

	[Parameter]
	public Func<ToolbarButton, string> CaptionOf { get; set; } =
		it => it.Button.Caption ?? "";

	[Parameter]
	public EventCallback<ToolbarButton> OnRun { get; set; }

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		if (Buttons.Count > 0)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "pos-toolbar pos-toolbar-" + Kind);
			foreach (var item in Buttons)
			{
				builder.OpenElement(2, "button");
				builder.AddAttribute(3, "class", "pos-toolbar-button");
				builder.AddAttribute(4, "style", Style(item));
				builder.AddAttribute(5, "title", item.Tooltip ?? CaptionOf(item));
				builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnRun.InvokeAsync(item)));
				builder.AddContent(7, CaptionOf(item));
				builder.CloseElement();
			}
			builder.CloseElement();
		}
	}

	private string Style(ToolbarButton item)
	{
		// A positive WidthPercent is used as given. Otherwise the strip is split evenly, so 4
		// buttons get 25 each, and 6px is subtracted in the CSS calc.
		var width = item.WidthPercent is > 0 ? item.WidthPercent.Value : 100d / Buttons.Count;
		var colors = item.Button.BackgroundColor is { } bg
			? $"background: {Rgb(bg)}; color: {(item.Button.TextColor is { } fg ? Rgb(fg) : "#ffffff")};"
			: "";
		// The invariant culture keeps a dot as the decimal separator, which CSS requires.
		return "flex: 0 0 calc(" + width.ToString(System.Globalization.CultureInfo.InvariantCulture) + "% - 6px); "
			+ colors;
	}

	/// <summary>
	/// Takes bits 24–31, 16–23 and 8–15 as red, green and blue and ignores the lowest byte. For
	/// example, 0x336699FF gives rgb(51, 102, 153).
	/// </summary>
	private static string Rgb(long color) =>
		$"rgb({(color >> 24) & 0xFF}, {(color >> 16) & 0xFF}, {(color >> 8) & 0xFF})";
}
