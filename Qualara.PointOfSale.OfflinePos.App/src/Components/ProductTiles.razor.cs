/*
 * Lays out product search results as a grid of buttons, one per hit. Each button shows a picture
 * or coloured initials when pictures are on, then the name, variant, identifier, price and a stock
 * badge. The parent supplies picture addresses and minimum stock through the PictureOf and
 * MinimumOf delegates, whose defaults return null, and receives the tapped hit through OnChoose or
 * OnLongPress. Nothing is cached; every render rebuilds all tiles from Hits.
 */
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>Results of a product search, as tappable tiles, with an optional picture in each tile.</summary>
public class ProductTiles : ComponentBase
{
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;
	[Parameter, EditorRequired] public required IReadOnlyList<ProductHit> Hits { get; set; }
	[Parameter] public EventCallback<ProductHit> OnChoose { get; set; }

	/// <summary>Long press or right-click opens the product quick menu.</summary>
	[Parameter] public EventCallback<ProductHit> OnLongPress { get; set; }

	/// <summary>Whether each tile shows its product picture.</summary>
	[Parameter] public bool ShowPictures { get; set; }

	/// <summary>Address of the picture with the given image id, or null when there is none.</summary>
	[Parameter] public Func<int?, string?> PictureOf { get; set; } = _ => null;

	/// <summary>Minimum stock of a hit, used to grade the stock level shown on its tile.</summary>
	[Parameter] public Func<ProductHit, decimal?> MinimumOf { get; set; } = _ => null;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-hits");
		foreach (var hit in Hits)
		{
			builder.OpenElement(2, "button");
			builder.AddAttribute(3, "class", "pos-hit");
			// Each foreach iteration has its own hit variable, so every tile's handlers report the
			// product of that tile.
			builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnChoose.InvokeAsync(hit)));
			builder.AddAttribute(5, "oncontextmenu", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnLongPress.InvokeAsync(hit)));
			// Suppresses the browser's own context menu so a right-click shows only the product
			// quick menu.
			builder.AddEventPreventDefaultAttribute(6, "oncontextmenu", true);

			if (ShowPictures)
			{
				var picture = PictureOf(hit.ImageId);
				// When no address comes back, a placeholder with the name's initials is drawn
				// instead; the two branches use distinct sequence numbers so the diff treats them
				// as different elements.
				if (picture != null)
				{
					builder.OpenElement(7, "span");
					builder.AddAttribute(8, "class", "pos-hit-image pos-hit-picture");
					builder.OpenElement(9, "img");
					builder.AddAttribute(10, "src", picture);
					builder.AddAttribute(11, "alt");
					// Lets the browser defer fetching pictures of tiles that are off screen.
					builder.AddAttribute(12, "loading", "lazy");
					builder.CloseElement();
					builder.CloseElement();
				}
				else
				{
					// Spreads placeholder colours around the colour wheel by product id: id 10
					// gives 470 % 360 = 110, and id 11 gives 157.
					var hue = hit.ProductId * 47 % 360;
					builder.OpenElement(13, "span");
					builder.AddAttribute(14, "class", "pos-hit-image");
					builder.AddAttribute(15, "style", "--hue: " + hue.ToString());
					builder.AddContent(16, DisplayTextExtensions.ToInitials(hit.Name));
					builder.CloseElement();
				}
			}

			builder.OpenElement(17, "span");
			builder.AddAttribute(18, "class", "pos-hit-body");

			builder.OpenElement(19, "span");
			builder.AddAttribute(20, "class", "pos-hit-name");
			builder.AddContent(21, hit.Name);
			builder.CloseElement();

			if (hit.VariantName != null)
			{
				builder.OpenElement(22, "span");
				builder.AddAttribute(23, "class", "pos-hit-variant");
				builder.AddContent(24, hit.VariantName);
				builder.CloseElement();
			}

			builder.OpenElement(25, "span");
			builder.AddAttribute(26, "class", "pos-hit-meta");
			builder.AddContent(27, hit.Identifier);
			builder.CloseElement();
			builder.AddMarkupContent(28, "\n\t\t\t\t");

			builder.OpenElement(29, "span");
			builder.AddAttribute(30, "class", "pos-hit-foot");
			// A campaign price shows the regular price struck through, followed by the campaign
			// price; otherwise only the regular price appears.
			if (hit.CampaignPrice is decimal campaign)
			{
				builder.OpenElement(31, "span");
				builder.AddAttribute(32, "class", "pos-hit-price");
				builder.OpenElement(33, "s");
				builder.AddContent(34, DisplayTextExtensions.ToMoney(hit.Price));
				builder.CloseElement();
				builder.AddContent(35, " ");
				builder.OpenElement(36, "span");
				builder.AddAttribute(37, "class", "pos-hit-campaign");
				builder.AddContent(38, DisplayTextExtensions.ToMoney(campaign));
				builder.CloseElement();
				builder.CloseElement();
			}
			else
			{
				builder.OpenElement(39, "span");
				builder.AddAttribute(40, "class", "pos-hit-price");
				builder.AddContent(41, DisplayTextExtensions.ToMoney(hit.Price));
				builder.CloseElement();
			}

			// The stock is graded against the parent-supplied minimum, and the resulting tone
			// becomes the pos-state-{tone} class that colours the badge.
			var tone = StockLevelGridExtensions.Mark(StockLevelExtensions.Level(hit.Stock, MinimumOf(hit))).Tone;
			// Shows up to two decimals without trailing zeros, so 12.50 becomes 12.5 and 3 stays
			// 3; missing stock is displayed as 0.
			var stock = hit.Stock?.ToString("0.##") ?? "0";
			builder.OpenElement(42, "span");
			builder.AddAttribute(43, "class", "pos-hit-stock pos-state pos-state-" + tone + " pos-state-plain");
			builder.AddContent(44, T.Format("{0} stk.", stock));
			builder.CloseElement();

			// Closes the foot span, the body span and the tile button, in that order.
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
		}
		builder.CloseElement();
	}
}
