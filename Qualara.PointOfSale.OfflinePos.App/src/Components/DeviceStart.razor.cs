using Qualara.PointOfSale.OfflinePos.App.Sync;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Threading.Tasks;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// The start-up screen until a snapshot is ready — the first fetch builds the
/// local copy, which can take about a minute. Meanwhile the screen tells the
/// operator what the wait is for instead of sitting on a blank page, and
/// offers a retry (and the sync server's address) when the fetch failed; the
/// automatic retries keep going on their own.
///
/// Once a snapshot is there, the sale runs inside RegisterErrorBoundary. When
/// the server knows this till as belonging to another store, the screen says
/// so and offers to set the device up again.
/// </summary>
public class DeviceStart : ComponentBase, IDisposable
{
	private const string Logo =
		"<img class=\"pos-splash-logo\" src=\"_content/Qualara.PointOfSale.OfflinePos.Shared/sapera-logo.svg\" alt=\"Sapera\">";
	private const string DefaultServer = "https://sync-server.example/";

	private string? _address;
	// The server knows this till as belonging to another store; continue to the
	// sale anyway, from the data the configured store finished with last time.
	private bool _sellWithoutServer;

	[Inject] private IServiceProvider Services { get; set; } = default!;
	[Inject] private SyncService Sync { get; set; } = default!;
	[Inject] private PosDevice Device { get; set; } = default!;
	[Inject] private UiErrors Errors { get; set; } = default!;
	[Inject] private Texts T { get; set; } = default!;

	[Parameter] public SyncEndpoint? Endpoint { get; set; }
	[Parameter] public EventCallback<Uri> OnEndpointChanged { get; set; }

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// Checked before the snapshot, so a till set up for another store sees this screen even
		// when it has data to sell from, until the operator chooses to carry on.
		var otherStore = Sync.StoreNotOnServer;
		if (otherStore != null && !_sellWithoutServer)
		{
			RenderStoreMoved(builder, otherStore);
			return;
		}
		if (Device.HasUsableSnapshot)
		{
			// The sequence numbers here (25 to 27) differ from those used by the other two
			// screens, so the renderer never matches a frame from one branch against another when
			// the screen switches.
			builder.OpenComponent<RegisterErrorBoundary>(25);
			builder.AddAttribute(26, "ChildContent", (RenderFragment)(screen =>
			{
				screen.OpenComponent<PosScreen>(27);
				screen.CloseComponent();
			}));
			builder.CloseComponent();
			return;
		}
		RenderWaiting(builder);
	}

	private void RenderStoreMoved(RenderTreeBuilder builder, string otherStore)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-splash");
		builder.AddMarkupContent(2, Logo);
		builder.OpenElement(3, "div");
		builder.AddAttribute(4, "class", "pos-splash-card pos-store-moved");
		builder.OpenElement(5, "h2");
		builder.AddContent(6, T["Kassen er sat op til en anden butik"]);
		builder.CloseElement();
		builder.OpenElement(8, "p");
		builder.AddContent(9, otherStore);
		builder.CloseElement();
		builder.OpenElement(11, "p");
		builder.AddAttribute(12, "class", "pos-muted");
		builder.AddContent(13, T.DeviceFormat(
			"Kassen er sat op til {0}. Opsæt tabletten til den butik og det firma, sync-serveren har — kassens data for {0} bliver liggende på tabletten.",
			"Kassen er sat op til {0}. Opsæt computeren til den butik og det firma, sync-serveren har — kassens data for {0} bliver liggende på computeren.",
			new object[] { Device.Options.StoreName }));
		builder.CloseElement();
		builder.OpenElement(15, "div");
		builder.AddAttribute(16, "class", "pos-actions");
		// Selling on without the server is offered only when a local snapshot exists; without one
		// the sale would have nothing to show.
		if (Device.HasUsableSnapshot)
		{
			builder.OpenElement(17, "button");
			builder.AddAttribute(18, "class", "pos-secondary");
			builder.AddAttribute(19, "onclick",
				EventCallback.Factory.Create<MouseEventArgs>(this, () => _sellWithoutServer = true));
			builder.AddContent(20, T["Sælg videre uden server"]);
			builder.CloseElement();
		}
		// The set-up shell is optional, resolved at render time; where none is registered the
		// button is left out rather than failing.
		if (Services.GetService(typeof(IDeviceSetupShell)) is IDeviceSetupShell shell)
		{
			builder.OpenElement(21, "button");
			builder.AddAttribute(22, "class", "pos-primary");
			builder.AddAttribute(23, "onclick",
				EventCallback.Factory.Create<MouseEventArgs>(this, shell.SetUpAgain));
			builder.AddContent(24, T.Device("Opsæt tabletten igen", "Opsæt computeren igen"));
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
	}

	private void RenderWaiting(RenderTreeBuilder builder)
	{
		builder.OpenElement(28, "div");
		builder.AddAttribute(29, "class", "pos-splash");
		builder.AddMarkupContent(30, Logo);
		builder.OpenElement(31, "div");
		builder.AddAttribute(32, "class", "pos-splash-name");
		builder.AddContent(33, T["app"]);
		builder.CloseElement();
		builder.AddMarkupContent(35, "<div class=\"pos-splash-bar\"><span></span></div>");
		builder.OpenElement(36, "div");
		builder.AddAttribute(37, "class", "pos-splash-text");
		builder.AddContent(38, T["Henter butikkens produkter, priser og opsætning … første gang tager det et minut."]);
		builder.CloseElement();
		// The error card shows only between attempts; while a sync runs, the bar and text alone
		// are shown, so a stale error does not flash during a retry.
		if (!Sync.IsSyncing && Sync.LastError != null)
		{
			builder.OpenElement(39, "div");
			builder.AddAttribute(40, "class", "pos-splash-card");
			builder.OpenElement(41, "p");
			builder.AddAttribute(42, "class", "pos-error");
			builder.AddContent(43, Sync.LastError);
			builder.CloseElement();
			builder.OpenElement(45, "p");
			builder.AddAttribute(46, "class", "pos-muted");
			builder.AddContent(47, T["Kassen prøver igen af sig selv, når den har forbindelse."]);
			builder.CloseElement();
			// The address field appears only when a non-default server is configured; on the
			// default server the operator gets just the retry button. The comparison is on the
			// string form, so a trailing slash or case difference counts as a different server.
			if (Endpoint != null && Endpoint.Current.ToString() != DefaultServer)
			{
				builder.OpenElement(48, "label");
				builder.AddAttribute(49, "class", "pos-label");
				builder.AddContent(50, T["Sync-server"]);
				builder.OpenElement(52, "input");
				builder.AddAttribute(53, "data-scan", "field");
				builder.AddAttribute(54, "class", "pos-field");
				builder.AddAttribute(55, "placeholder", "http://192.168.1.10:5299/");
				builder.AddAttribute(56, "autocomplete", "off");
				builder.AddAttribute(57, "value", BindConverter.FormatValue(_address));
				builder.AddAttribute(58, "onchange",
					EventCallback.Factory.CreateBinder(this, value => _address = value, _address));
				// Lets the renderer treat the input's value as updated by the change binding, so
				// typing is not overwritten on the next render.
				builder.SetUpdatesAttributeName("value");
				builder.CloseElement();
				builder.CloseElement();
			}
			builder.OpenElement(59, "div");
			builder.AddAttribute(60, "class", "pos-actions");
			builder.OpenElement(61, "button");
			builder.AddAttribute(62, "class", "pos-secondary");
			builder.AddAttribute(63, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RetryAsync));
			builder.AddContent(64, T["Prøv igen nu"]);
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
		}
		builder.CloseElement();
	}

	protected override void OnInitialized()
	{
		// Seeded once; later changes to Endpoint do not refresh the field, so what the operator
		// typed survives re-renders.
		_address = Endpoint?.Current.ToString();
		// Sync raises Changed from outside the render context; the handler marshals through
		// InvokeAsync, and Dispose unhooks it so a discarded screen is not kept alive or
		// re-rendered.
		Sync.Changed += OnSyncChanged;
	}

	public void Dispose() => Sync.Changed -= OnSyncChanged;

	private void OnSyncChanged() => InvokeAsync(StateHasChanged);

	private async Task RetryAsync()
	{
		// Picking up the server the company uses now: the address is only
		// remembered — and only then used — when it parses to a web address.
		if (Endpoint != null && Uri.TryCreate((_address ?? "").Trim(), UriKind.Absolute, out var endpoint))
		{
			// The access key is kept; only the address moves. The parent hears of the new address
			// before the sync starts, so it can remember it.
			Endpoint.Change(endpoint, Endpoint.AccessKey);
			await OnEndpointChanged.InvokeAsync(endpoint);
		}
		await Sync.SyncNowAsync();
	}
}
