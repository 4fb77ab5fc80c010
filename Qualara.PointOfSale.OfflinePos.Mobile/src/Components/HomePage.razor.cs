/*
 * Renders the mobile home screen as a column of tile buttons, most of which report a MobilePage
 * value through OnOpen so the parent decides which page to show. All tile text is looked up in
 * Texts at render time. Two tiles act locally instead. One flips the session's simulated-offline
 * flag and runs the journal runner after going back online. The other logs out. A device-setup
 * tile appears only when the service provider can supply an IDeviceSetupShell.
 */
using System;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Threading.Tasks;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Components;

public class HomePage : ComponentBase
{
	[Inject]
	private IServiceProvider Services { get; set; } = default!;

	[Inject]
	private JournalRunner Runner { get; set; } = default!;

	[Inject]
	private SaperaSession Session { get; set; } = default!;

	[Inject]
	private UiErrors Errors { get; set; } = default!;

	[Inject]
	private Texts T { get; set; } = default!;

	/// <summary>Kaldes med den side forsiden åbner.</summary>
	[Parameter, EditorRequired]
	public EventCallback<MobilePage> OnOpen { get; set; }

	/// <summary>
	/// Sequence numbers are fixed literals tied to source position, so Blazor's diff can match
	/// frames between renders. Each AddTileContent call uses its start value through start+10, so
	/// the next literal is always start+11: the first tile starts at 5, uses 5–15, and the markup
	/// after it is 16.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "mobile-home");

		builder.OpenElement(2, "button");
		builder.AddAttribute(3, "class", "mobile-tile");
		builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnOpen.InvokeAsync(MobilePage.SalesOrders)));
		AddTileContent(builder, 5, "blue", "file", T["Salgsordrer"], T["Dine ordrer — arbejde og stumper"], "\r\n\t\t");
		builder.CloseElement();
		builder.AddMarkupContent(16, "\r\n\t");

		builder.OpenElement(17, "button");
		builder.AddAttribute(18, "class", "mobile-tile");
		builder.AddAttribute(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnOpen.InvokeAsync(MobilePage.StockCount)));
		AddTileContent(builder, 20, "green", "scan", T["Optælling"], T["Statusoptælling med scanner"], "\r\n\t\t");
		builder.CloseElement();
		builder.AddMarkupContent(31, "\r\n\t");

		builder.OpenElement(32, "button");
		builder.AddAttribute(33, "class", "mobile-tile");
		builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnOpen.InvokeAsync(MobilePage.MyDay)));
		AddTileContent(builder, 35, "orange", "calendar", T["Min dag"], T["Dagens sager og tid"], "\r\n\t\t");
		builder.CloseElement();
		builder.AddMarkupContent(46, "\r\n\t");

		builder.OpenElement(47, "button");
		builder.AddAttribute(48, "class", "mobile-tile");
		builder.AddAttribute(49, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnOpen.InvokeAsync(MobilePage.Tasks)));
		AddTileContent(builder, 50, "purple", "wrench", T["Opgaver"], T["Dine opgaver — status og tid"], "\r\n\t\t");
		builder.CloseElement();
		builder.AddMarkupContent(61, "\r\n\t");

		builder.OpenElement(62, "button");
		builder.AddAttribute(63, "class", "mobile-tile");
		builder.AddAttribute(64, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnOpen.InvokeAsync(MobilePage.GoodsReceipt)));
		AddTileContent(builder, 65, "blue", "truck", T["Modtagelser"], T["Modtag produkter på indkøbsordrer"], "\r\n\t\t");
		builder.CloseElement();
		builder.AddMarkupContent(76, "\r\n\t");

		builder.OpenElement(77, "button");
		builder.AddAttribute(78, "class", "mobile-tile");
		// This tile is rendered disabled and gets no onclick, so it only shows its placeholder
		// subtitle.
		builder.AddAttribute(79, "disabled");
		AddTileContent(builder, 80, "grey", "user", T["Kunder"], T["Kommer"], "\r\n\t\t");
		builder.CloseElement();
		builder.AddMarkupContent(91, "\r\n\t");

		builder.OpenElement(92, "button");
		builder.AddAttribute(93, "class", "mobile-tile");
		builder.AddAttribute(94, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnOpen.InvokeAsync(MobilePage.Journal)));
		AddTileContent(builder, 95, "grey", "history", T["Ændringer"], T["Hvad der er sendt, og hvad der venter"], "\r\n\t\t");
		builder.CloseElement();
		builder.AddMarkupContent(106, "\r\n\t");

		builder.OpenElement(107, "button");
		builder.AddAttribute(108, "class", "mobile-tile");
		// The handler is ToggleOfflineAsync rather than OnOpen, so the home page stays open. Title
		// and subtitle are picked from SimulateOffline at render time and switch once the
		// component re-renders after the toggle.
		builder.AddAttribute(109, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleOfflineAsync));
		AddTileContent(builder, 110, "grey", "refresh",
			Session.SimulateOffline ? T["Gå online igen"] : T["Simulér offline"],
			Session.SimulateOffline ? T["Ændringer venter, til du går online"] : T["Prøv appen uden forbindelse"],
			"\r\n\t\t");
		builder.CloseElement();

		// GetService returns null when no IDeviceSetupShell is registered, and then the tile is
		// skipped. Its frames sit in their own range, 121–134, so leaving it out doesn't change
		// the numbers of the logout tile.
		if (Services.GetService(typeof(IDeviceSetupShell)) is IDeviceSetupShell shell)
		{
			builder.OpenElement(121, "button");
			builder.AddAttribute(122, "class", "mobile-tile");
			builder.AddAttribute(123, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, shell.SetUpAgain));
			AddTileContent(builder, 124, "grey", "more", T["Opsæt tabletten"], T["Skift til kasse eller anden butik"], "\r\n\t\t\t");
			builder.CloseElement();
		}

		builder.OpenElement(135, "button");
		builder.AddAttribute(136, "class", "mobile-tile");
		builder.AddAttribute(137, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Session.LogOut));
		// The subtitle is the logged-in tenant, or null when Session.Login is null.
		AddTileContent(builder, 138, "grey", "x", T["Log af"], Session.Login?.Tenant, "\r\n\t\t");
		builder.CloseElement();

		builder.CloseElement();
	}

	/// <summary>
	/// Emits an icon span, a strong title and a small subtitle, with the spacing string inserted as
	/// raw markup between them. It uses sequence through sequence+10, so callers must leave eleven
	/// numbers free; a start of 20 uses 20–30.
	/// </summary>
	private static void AddTileContent(RenderTreeBuilder builder, int sequence, string tone, string icon, string? title, string? subtitle, string spacing)
	{
		builder.OpenElement(sequence, "span");
		builder.AddAttribute(sequence + 1, "class", "mobile-tile-icon mobile-tone-" + tone);
		builder.OpenComponent<Icon>(sequence + 2);
		builder.AddComponentParameter(sequence + 3, "Name", icon);
		builder.AddComponentParameter(sequence + 4, "Size", 22);
		builder.CloseComponent();
		builder.CloseElement();
		builder.AddMarkupContent(sequence + 5, spacing);
		builder.OpenElement(sequence + 6, "strong");
		builder.AddContent(sequence + 7, title);
		builder.CloseElement();
		builder.AddMarkupContent(sequence + 8, spacing);
		builder.OpenElement(sequence + 9, "small");
		builder.AddContent(sequence + 10, subtitle);
		builder.CloseElement();
	}

	/// <summary>
	/// The flag is written first and then read back, so the runner only runs when the new state is
	/// online. Turning simulation on does nothing more. For example, true becomes false and
	/// RunAsync is called.
	/// </summary>
	private async Task ToggleOfflineAsync()
	{
		await Session.SetSimulateOfflineAsync(!Session.SimulateOffline);
		if (!Session.SimulateOffline) await Runner.RunAsync();
	}
}
