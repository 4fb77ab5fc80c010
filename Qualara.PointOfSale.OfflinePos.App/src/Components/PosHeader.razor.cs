/*
 * Renders the point-of-sale top bar: navigation (home, back, breadcrumb), store and register
 * labels, status pills for sync, outbox, parked sales and updates, and a profile menu with
 * log-out, screen sharing, theme and language. Most clicks go to the parent through EventCallback
 * parameters. Log-out, support sharing, language and store switching are handled here against
 * injected services. Two flags (_profileOpen, _changingStore) and two messages (_logOutWarning,
 * _supportError) carry menu state between renders. The component subscribes to update
 * notifications in OnInitialized and unsubscribes in Dispose, re-rendering through InvokeAsync.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Support;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.App.Sync;
using Qualara.PointOfSale.OfflinePos.App.Updates;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public class PosHeader : ComponentBase, IDisposable
{
	/// <summary>
	/// True while the profile menu and its backdrop are drawn; the profile button toggles it, and
	/// most menu actions clear it so the menu closes after use.
	/// </summary>
	private bool _profileOpen;
	/// <summary>
	/// Set by the store-switch button; while it is true and a setup shell is registered,
	/// StoreChangeDialog is rendered, and that dialog's OnClose resets it.
	/// </summary>
	private bool _changingStore;
	/// <summary>
	/// Non-null after an unconfirmed log-out found unsent items or no connection; while set, the
	/// plain log-out button is replaced by this text plus confirm and cancel buttons. Cancel, the
	/// backdrop or a finished log-out clear it.
	/// </summary>
	private string _logOutWarning;
	/// <summary>
	/// Message from Errors.Report when starting screen sharing fails; reset at the start of each
	/// attempt and shown under the support button.
	/// </summary>
	private string _supportError;

	[Parameter] public PosPage Page { get; set; }
	/// <summary>
	/// Optional group/entry pair, rendered as Item1, a right chevron, then Item2 in bold.
	/// </summary>
	[Parameter] public (string, string)? Crumb { get; set; }
	/// <summary>
	/// Any non-null value, even an empty string, shows a back button with this text and an
	/// Alt+ArrowLeft hotkey.
	/// </summary>
	[Parameter] public string BackLabel { get; set; }
	[Parameter] public EventCallback OnBack { get; set; }
	/// <summary>
	/// Count of queued items; above zero it shows the outbox pill and adds a warning to an
	/// unconfirmed log-out.
	/// </summary>
	[Parameter] public long Unsent { get; set; }
	[Parameter] public EventCallback OnShowHome { get; set; }
	[Parameter] public EventCallback OnOperator { get; set; }
	[Parameter] public EventCallback OnPrintMenu { get; set; }
	[Parameter] public EventCallback OnAssistant { get; set; }
	[Parameter] public EventCallback OnNotifications { get; set; }
	[Parameter] public EventCallback<int> OnOpenOrder { get; set; }
	[Parameter] public EventCallback OnSyncNow { get; set; }
	[Parameter] public EventCallback OnLogOut { get; set; }
	[Parameter] public EventCallback OnLogin { get; set; }
	[Parameter] public EventCallback<string> OnSetTheme { get; set; }

	[Inject] private NavigationManager Navigation { get; set; }
	[Inject] private AppUpdates Updates { get; set; } = null!;

	protected override void OnInitialized()
	{
		// Paired with the unsubscribe in Dispose; without it the service's event would keep a
		// reference to this component and call it after removal.
		Updates.Changed += OnUpdatesChanged;
	}

	public void Dispose()
	{
		Updates.Changed -= OnUpdatesChanged;
	}

	private void OnUpdatesChanged()
	{
		// InvokeAsync runs StateHasChanged on the renderer's dispatcher, so the event may be
		// raised from any thread; the returned task is discarded.
		_ = InvokeAsync(StateHasChanged);
	}

	/// <summary>
	/// Closes the menu, and choosing the current language stops there. Otherwise it stores the new
	/// language and reloads the current address with forceLoad, so the page is loaded afresh
	/// instead of re-rendered in place.
	/// </summary>
	private void SetLanguage(string language)
	{
		_profileOpen = false;
		if (T.Language == language)
			return;
		T.Language = language;
		Navigation.NavigateTo(Navigation.Uri, forceLoad: true);
	}

	/// <summary>
	/// Non-null only when the device options place the store switch in the header and a setup shell
	/// is registered; LogOutAsync uses this to pick its first path.
	/// </summary>
	private Qualara.PointOfSale.OfflinePos.Shared.IDeviceSetupShell StoreShell =>
		DeviceOptions.StoreSwitchInHeader ? SwitchShell : null;

	/// <summary>
	/// Resolved from the service provider on every access, and null when no IDeviceSetupShell is
	/// registered. Rendering uses it to show the store switch and to hide the separate store label.
	/// </summary>
	private Qualara.PointOfSale.OfflinePos.Shared.IDeviceSetupShell SwitchShell =>
		Services.GetService(typeof(Qualara.PointOfSale.OfflinePos.Shared.IDeviceSetupShell))
			as Qualara.PointOfSale.OfflinePos.Shared.IDeviceSetupShell;

	/// <summary>
	/// Three paths. With the header store switch, it closes the menu and calls SetUpAgain, with no
	/// warning and no Access.LogOut. Without any setup shell, it hands log-out to the parent
	/// through OnLogOut. Otherwise an unconfirmed call first gathers warnings and stops if there
	/// are any. The confirm button then calls again with confirmed true, which skips them.
	/// </summary>
	private async Task LogOutAsync(bool confirmed)
	{
		var shell = StoreShell;
		if (shell is not null)
		{
			_profileOpen = false;
			shell.SetUpAgain();
			return;
		}
		var registerShell = Services.GetService(typeof(Qualara.PointOfSale.OfflinePos.Shared.IDeviceSetupShell))
			as Qualara.PointOfSale.OfflinePos.Shared.IDeviceSetupShell;
		if (registerShell is null)
		{
			_profileOpen = false;
			await OnLogOut.InvokeAsync();
			return;
		}
		if (!confirmed)
		{
			// Example: Unsent = 3 gives a message that 3 sales are not sent yet and will stay in
			// the store; Unsent = 0 gives null.
			var unsentWarning = Unsent > 0
				? T.Format("{0} salg er ikke sendt endnu. De bliver i butikken og sendes, når der logges på den igen.", Unsent)
				: null;
			// Only added when offline, because then nobody can sign in again until the connection
			// returns.
			var signInWarning = Sync.IsOnline
				? null
				: T["Uden forbindelse kan ingen logge på igen, før der er forbindelse."];
			// OfType<string> drops the null entries, so parts holds zero, one or two messages;
			// with zero, log-out proceeds without asking.
			var parts = new[] { unsentWarning, signInWarning }.OfType<string>().ToList();
			if (parts.Count > 0)
			{
				_logOutWarning = string.Join(" ", parts);
				return;
			}
		}
		// The menu is closed and the warning cleared before Access.LogOut, and the shell then
		// restarts device setup.
		_profileOpen = false;
		_logOutWarning = null;
		Access.LogOut();
		registerShell.SetUpAgain();
	}

	[Inject] private SupportShare Share { get; set; } = null!;

	private async Task StartSupportAsync()
	{
		_supportError = null;
		try
		{
			// Joins store, device and user names with " · " and skips blank ones; for example,
			// store "A", an empty device name and user "B" give "A · B".
			var label = string.Join(" · ", new[] { DeviceOptions.StoreName, DeviceOptions.DeviceName, Access.UserName }
				.Where(it => !string.IsNullOrWhiteSpace(it)));
			await Share.StartAsync(label);
			// The menu closes only on success; on failure it stays open so the error below the
			// support button is visible.
			_profileOpen = false;
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			// Any failure except OutOfMemoryException becomes a displayable message instead of
			// escaping the click handler.
			_supportError = Errors.Report(ex);
		}
	}

	private async Task LogInAsync()
	{
		_profileOpen = false;
		await OnLogin.InvokeAsync();
	}

	/// <summary>
	/// Sequence numbers are fixed literals per source position, so Blazor's diff can match elements
	/// across renders. Conditional blocks keep their own numbers, and the theme loop body reuses
	/// the same numbers for each item.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "header");
		// A test platform adds pos-header-test; a null Platform counts as not test.
		builder.AddAttribute(1, "class", "pos-header " + ((Access.Platform?.IsTest ?? false) ? "pos-header-test" : ""));

		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-header-nav");
		// The home button is shown only when logged in and gets pos-home-on while Page is Home.
		if (Access.IsLoggedIn)
		{
			builder.OpenElement(4, "button");
			builder.AddAttribute(5, "class", "pos-icon-button pos-home-button " + (Page == PosPage.Home ? "pos-home-on" : ""));
			builder.AddAttribute(6, "title", T["Forside"]);
			builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnShowHome));
			builder.OpenComponent<Icon>(8);
			builder.AddComponentParameter(9, "Name", "home");
			builder.AddComponentParameter(10, "Size", 22);
			builder.CloseComponent();
			builder.CloseElement();
		}
		if (BackLabel is { } backLabel)
		{
			builder.OpenElement(11, "button");
			builder.AddAttribute(12, "class", "pos-secondary pos-back-button");
			builder.AddAttribute(13, "data-hotkey", "Alt+ArrowLeft");
			builder.AddAttribute(14, "title", T["Tilbage (Alt+←)"]);
			builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBack));
			builder.OpenComponent<Icon>(16);
			builder.AddComponentParameter(17, "Name", "chevron-left");
			builder.AddComponentParameter(18, "Size", 16);
			builder.CloseComponent();
			builder.AddContent(19, backLabel);
			builder.CloseElement();
		}
		if (Crumb is { } crumb)
		{
			builder.OpenElement(20, "span");
			builder.AddAttribute(21, "class", "pos-crumb");
			builder.OpenElement(22, "span");
			builder.AddAttribute(23, "class", "pos-crumb-group");
			builder.AddContent(24, crumb.Item1);
			builder.CloseElement();
			builder.OpenComponent<Icon>(25);
			builder.AddComponentParameter(26, "Name", "chevron-right");
			builder.AddComponentParameter(27, "Size", 16);
			builder.CloseComponent();
			builder.OpenElement(28, "strong");
			builder.AddAttribute(29, "class", "pos-crumb-entry");
			builder.AddContent(30, crumb.Item2);
			builder.CloseElement();
			builder.CloseElement();
		}
		builder.CloseElement();

		// The store name is hidden when it is blank, equals "Misavia Go", is already shown by the
		// store switch, or already appears in the register name. A register called "Nørreport
		// Kasse 1" with the store "Nørreport" shows no separate store label.
		if (!string.IsNullOrWhiteSpace(Settings.StoreName) && Settings.StoreName != "Misavia Go" && SwitchShell is null
			&& Identity.CashRegisterName?.Contains(Settings.StoreName, StringComparison.CurrentCultureIgnoreCase) != true)
		{
			builder.OpenElement(31, "div");
			builder.AddAttribute(32, "class", "pos-store");
			builder.AddContent(33, Settings.StoreName);
			builder.CloseElement();
		}

		// Shown only when the platform defines a test mark; the tooltip names the tenant (blank
		// when null) and the platform.
		if (Access.Platform is { } platform && platform.TestMark is { } testMark)
		{
			builder.OpenElement(34, "span");
			builder.AddAttribute(35, "class", "pos-env-mark");
			builder.AddAttribute(36, "title", T.Format("Logget på {0} på {1} - ikke drift", Access.Tenant ?? "", platform.Name));
			builder.AddContent(37, testMark);
			builder.CloseElement();
		}

		// Falls back to fixed labels when the register or operator name is null; clicking it
		// raises OnOperator.
		if (Access.StoreHasCashRegister)
		{
			builder.OpenElement(38, "button");
			builder.AddAttribute(39, "class", "pos-pill pos-pill-button pos-identity");
			builder.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnOperator));
			builder.AddAttribute(41, "title", T["Skift sælger"]);
			builder.AddContent(42, Identity.CashRegisterName ?? T["Ingen kasse"]);
			builder.AddMarkupContent(43, " · ");
			builder.AddContent(44, Identity.OperatorName ?? T["ingen sælger"]);
			builder.CloseElement();
		}

		builder.OpenElement(45, "div");
		builder.AddAttribute(46, "class", "pos-status");
		if (Access.IsLoggedIn)
		{
			// The assistant button depends on the AI permission, while the print and notification
			// buttons only need a login.
			if (Access.Permissions.Ai)
			{
				builder.OpenElement(47, "button");
				builder.AddAttribute(48, "class", "pos-notify-button pos-assistant-button");
				builder.AddAttribute(49, "data-hotkey", "Alt+Shift+A");
				builder.AddAttribute(50, "title", T["Saga"]);
				builder.AddAttribute(51, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnAssistant));
				builder.OpenComponent<SagaLogo>(52);
				builder.AddComponentParameter(53, "Size", 20);
				builder.CloseComponent();
				builder.CloseElement();
			}
			builder.OpenElement(54, "button");
			builder.AddAttribute(55, "class", "pos-notify-button");
			builder.AddAttribute(56, "title", T["Udskrift"]);
			builder.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnPrintMenu));
			builder.OpenComponent<Icon>(58);
			builder.AddComponentParameter(59, "Name", "print");
			builder.AddComponentParameter(60, "Size", 22);
			builder.CloseComponent();
			builder.CloseElement();

			builder.OpenElement(62, "button");
			// pos-notify-new marks unseen notifications, and the count badge is added only when
			// Count is above zero.
			builder.AddAttribute(63, "class", "pos-notify-button " + (Notes.HasNew ? "pos-notify-new" : ""));
			builder.AddAttribute(64, "title", T["Notifikationer"]);
			builder.AddAttribute(65, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnNotifications));
			builder.OpenComponent<Icon>(66);
			builder.AddComponentParameter(67, "Name", "speaker");
			builder.AddComponentParameter(68, "Size", 22);
			builder.CloseComponent();
			if (Notes.Count > 0)
			{
				builder.OpenElement(69, "span");
				builder.AddAttribute(70, "class", "pos-notify-badge");
				builder.AddContent(71, Notes.Count);
				builder.CloseElement();
			}
			builder.CloseElement();
		}
		// Parked positions are joined with commas, so [2, 5] renders as "Parkeret: 2, 5".
		if (Sale.ParkedPositions.Count > 0)
		{
			builder.OpenElement(72, "span");
			builder.AddAttribute(73, "class", "pos-pill");
			builder.AddContent(74, T.Format("Parkeret: {0}", string.Join(", ", Sale.ParkedPositions)));
			builder.CloseElement();
		}
		if (Access.IsLoggedIn)
		{
			builder.OpenComponent<RunningTimerBadge>(75);
			builder.AddComponentParameter(76, "OnOpenOrder", EventCallback.Factory.Create<int>(this, OnOpenOrder));
			builder.CloseComponent();
		}
		// When both a ready version and a store name are known, the tooltip points to that store.
		// With only a ready version, the else branch says it installs when the register is idle.
		// Both buttons call Updates.ApplyAsync, and nothing shows when Ready is null.
		if (Updates.Ready is { } readyVersion && Updates.Store is { } updateStore)
		{
			builder.OpenElement(77, "button");
			builder.AddAttribute(78, "class", "pos-pill pos-pill-button pos-pill-warn pos-update-ready");
			builder.AddAttribute(79, "title", T.Format("Version {0} findes i {1}. Klik for at åbne den.", readyVersion, updateStore));
			builder.AddAttribute(80, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Updates.ApplyAsync));
			builder.AddContent(81, T["Opdatering klar"]);
			builder.CloseElement();
		}
		else if (Updates.Ready is { } downloadedVersion)
		{
			builder.OpenElement(82, "button");
			builder.AddAttribute(83, "class", "pos-pill pos-pill-button pos-pill-warn pos-update-ready");
			builder.AddAttribute(84, "title", T.Format("Version {0} er hentet og installeres, når kassen er ledig. Klik for at installere nu.", downloadedVersion));
			builder.AddAttribute(85, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Updates.ApplyAsync));
			builder.AddContent(86, T["Opdatering klar"]);
			builder.CloseElement();
		}
		if (Unsent > 0)
		{
			builder.OpenElement(87, "span");
			builder.AddAttribute(88, "class", "pos-pill pos-pill-warn");
			builder.AddAttribute(89, "title", T["Salg, udbetalinger og kunder, der venter på at blive sendt til Misavia"]);
			builder.AddContent(90, T.Format("Udbakke: {0}", Unsent));
			builder.CloseElement();
		}

		builder.OpenElement(91, "button");
		// Online gives pos-pill-ok. Offline while not yet checked or mid-sync gives pos-pill-warn,
		// and otherwise pos-pill-offline. NeedsLogin adds its own class on top of any of these.
		builder.AddAttribute(92, "class", "pos-pill pos-pill-button "
			+ (Sync.IsOnline ? "pos-pill-ok" : !Sync.HasChecked || Sync.IsSyncing ? "pos-pill-warn" : "pos-pill-offline")
			+ " " + (Sync.NeedsLogin ? "pos-sync-needs-login" : ""));
		// The same button signs in again when sync needs a login, and otherwise asks the parent to
		// sync now.
		builder.AddAttribute(93, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
			() => Sync.NeedsLogin ? LogInAsync() : OnSyncNow.InvokeAsync()));
		// The last error takes precedence over the last result; with neither, the tooltip invites
		// a manual sync.
		builder.AddAttribute(94, "title", Sync.LastError ?? Sync.LastResult ?? T["Klik for at synkronisere nu"]);
		// Label precedence: needs login (unless syncing), syncing, connecting, online, offline.
		// For example, online with a last sync at 14:05 shows "Online · 14:05", and online with no
		// sync yet shows a dash.
		if (Sync.NeedsLogin && !Sync.IsSyncing)
		{
			builder.AddContent(95, T["Log på Misavia igen"]);
		}
		else if (Sync.IsSyncing)
		{
			builder.AddContent(96, T["Synkroniserer …"]);
		}
		else if (!Sync.HasChecked)
		{
			builder.AddContent(97, T["Forbinder …"]);
		}
		else if (Sync.IsOnline)
		{
			builder.AddMarkupContent(98, "Online · ");
			// Invariant culture with HH gives a 24-hour time regardless of the chosen language.
			builder.AddContent(99, Sync.LastSync?.ToString("HH:mm", CultureInfo.InvariantCulture) ?? "–");
		}
		else
		{
			builder.AddContent(100, Sync.OfflineSince is { } offlineSince
				? T.Format("Offline siden {0}", offlineSince.ToString("HH:mm", CultureInfo.InvariantCulture))
				: T["Offline"]);
		}
		builder.CloseElement();

		// The store switch needs both a registered setup shell and a login; its label is the
		// current store name.
		if (SwitchShell is not null && Access.IsLoggedIn)
		{
			builder.OpenElement(101, "button");
			builder.AddAttribute(102, "class", "pos-pill pos-pill-button pos-store-switch");
			builder.AddAttribute(103, "data-test", "store-switch");
			builder.AddAttribute(104, "title", T["Skift butik"]);
			// Only sets the flag; Blazor re-renders after the handler, which then draws
			// StoreChangeDialog.
			builder.AddAttribute(105, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _changingStore = true; }));
			builder.OpenComponent<Icon>(106);
			builder.AddComponentParameter(107, "Name", "building");
			builder.AddComponentParameter(108, "Size", 16);
			builder.CloseComponent();
			builder.AddContent(109, Settings.StoreName);
			builder.OpenComponent<Icon>(110);
			builder.AddComponentParameter(111, "Name", "chevron-down");
			builder.AddComponentParameter(112, "Size", 14);
			builder.CloseComponent();
			builder.CloseElement();
		}

		builder.OpenElement(113, "button");
		builder.AddAttribute(114, "class", "pos-notify-button pos-profile-button");
		builder.AddAttribute(115, "title", T["Profil"]);
		builder.AddAttribute(116, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _profileOpen = !_profileOpen; }));
		builder.OpenComponent<Icon>(117);
		builder.AddComponentParameter(118, "Name", "user");
		builder.AddComponentParameter(119, "Size", 22);
		builder.CloseComponent();
		builder.CloseElement();
		// Closes the status div and then the header, so the store dialog and profile menu below
		// are rendered as siblings after the header.
		builder.CloseElement();
		builder.CloseElement();

		if (_changingStore && SwitchShell is { } switchShell)
		{
			builder.OpenComponent<StoreChangeDialog>(120);
			builder.AddComponentParameter(121, "Shell", switchShell);
			builder.AddComponentParameter(122, "OnClose", EventCallback.Factory.Create(this, () => { _changingStore = false; }));
			builder.CloseComponent();
		}

		if (_profileOpen)
		{
			builder.OpenElement(123, "div");
			builder.AddAttribute(124, "class", "pos-menu-backdrop pos-profile-backdrop");
			// Clicking outside the menu closes it and drops any pending log-out warning, so the
			// next log-out asks again.
			builder.AddAttribute(125, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
			{
				_profileOpen = false;
				_logOutWarning = null;
			}));
			builder.CloseElement();

			builder.OpenElement(127, "div");
			builder.AddAttribute(128, "class", "pos-profile-menu");
			if (Access.IsLoggedIn)
			{
				builder.OpenElement(129, "div");
				builder.AddAttribute(130, "class", "pos-profile-user");
				builder.AddContent(131, T["Logget på som"]);
				builder.AddContent(132, " ");
				builder.OpenElement(133, "b");
				builder.AddContent(134, Access.UserName);
				builder.CloseElement();
				builder.CloseElement();
				if (Access.Platform is { } currentPlatform)
				{
					builder.OpenElement(135, "div");
					builder.AddAttribute(136, "class", "pos-profile-platform pos-muted");
					builder.AddContent(137, Access.Tenant);
					builder.AddMarkupContent(138, " · ");
					builder.AddContent(139, currentPlatform.Name);
					builder.CloseElement();
				}
				if (Sync.NeedsLogin)
				{
					builder.OpenElement(140, "button");
					builder.AddAttribute(141, "class", "pos-profile-login-again");
					builder.AddAttribute(142, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LogInAsync));
					builder.AddContent(143, T["Log på Misavia igen"]);
					builder.CloseElement();
				}
				// While a warning is pending, confirm calls LogOutAsync(true) and cancel clears
				// only the warning, leaving the menu open.
				if (_logOutWarning is { } warning)
				{
					builder.OpenElement(144, "p");
					builder.AddAttribute(145, "class", "pos-hint pos-profile-logout-warning");
					builder.AddContent(146, warning);
					builder.CloseElement();

					builder.OpenElement(148, "button");
					builder.AddAttribute(149, "class", "pos-profile-logout-confirm");
					builder.AddAttribute(150, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => LogOutAsync(true)));
					builder.AddContent(151, T["Log af alligevel"]);
					builder.CloseElement();

					builder.OpenElement(153, "button");
					builder.AddAttribute(154, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _logOutWarning = null; }));
					builder.AddContent(155, T["Annullér"]);
					builder.CloseElement();
				}
				else
				{
					builder.OpenElement(156, "button");
					builder.AddAttribute(157, "class", "pos-profile-logout");
					builder.AddAttribute(158, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => LogOutAsync(false)));
					builder.AddContent(159, T["Log af"]);
					builder.CloseElement();
				}
			}
			else
			{
				builder.OpenElement(160, "button");
				builder.AddAttribute(161, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LogInAsync));
				builder.AddContent(162, T["Log kassen på Misavia"]);
				builder.CloseElement();
			}

			builder.OpenElement(163, "button");
			builder.AddAttribute(164, "class", "pos-profile-support");
			// Disabled when offline or when Share.State is anything other than its default value;
			// the tooltip explains only the offline case.
			builder.AddAttribute(165, "disabled", !Sync.IsOnline || Share.State != default);
			builder.AddAttribute(166, "title", Sync.IsOnline ? null : T["Kræver forbindelse"]);
			builder.AddAttribute(167, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, StartSupportAsync));
			builder.AddContent(168, T["Del skærm med support"]);
			builder.CloseElement();
			if (_supportError != null)
			{
				builder.OpenElement(169, "p");
				builder.AddAttribute(170, "class", "pos-error");
				builder.AddContent(171, _supportError);
				builder.CloseElement();
			}

			builder.OpenElement(172, "div");
			builder.AddAttribute(173, "class", "pos-profile-label");
			builder.AddContent(174, T["Tema"]);
			builder.CloseElement();

			builder.OpenElement(176, "div");
			builder.AddAttribute(177, "class", "pos-profile-theme");
			// Labels are keys from Texts.K and are translated with T at render time; the button
			// whose key equals the Theme parameter is highlighted.
			var themes = new[]
			{
				("light", Texts.K("Lyst")),
				("dark", Texts.K("Mørkt")),
				("system", Texts.K("Som enheden")),
			};
			foreach (var (theme, themeLabel) in themes)
			{
				builder.OpenElement(178, "button");
				builder.AddAttribute(179, "class", theme == Theme ? "pos-profile-theme-on" : "");
				builder.AddAttribute(180, "data-theme", theme);
				// The foreach variable is fresh on each iteration, so each lambda passes its own
				// theme key rather than the last one.
				builder.AddAttribute(181, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnSetTheme.InvokeAsync(theme)));
				builder.AddContent(182, T[themeLabel]);
				builder.CloseElement();
			}
			builder.CloseElement();

			builder.OpenElement(184, "div");
			builder.AddAttribute(185, "class", "pos-profile-label");
			builder.AddContent(186, T["Sprog"]);
			builder.CloseElement();

			builder.OpenElement(188, "div");
			builder.AddAttribute(189, "class", "pos-profile-theme pos-profile-language");
			builder.OpenElement(190, "button");
			// Only two languages are offered: English is highlighted when T.IsEnglish, and Danish
			// is highlighted otherwise.
			builder.AddAttribute(191, "class", T.IsEnglish ? "" : "pos-profile-theme-on");
			builder.AddAttribute(192, "data-language", "da");
			builder.AddAttribute(193, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetLanguage("da")));
			// Language names are written in their own language and are deliberately not passed
			// through T.
			builder.AddContent(194, "Dansk");
			builder.CloseElement();
			builder.OpenElement(196, "button");
			builder.AddAttribute(197, "class", T.IsEnglish ? "pos-profile-theme-on" : "");
			builder.AddAttribute(198, "data-language", "en");
			builder.AddAttribute(199, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetLanguage("en")));
			builder.AddContent(200, "English");
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
		}
	}

	/// <summary>
	/// These services are injected by the framework before OnInitialized regardless of where they
	/// are declared, so BuildRenderTree and the handlers can rely on them.
	/// </summary>
	[Inject] private IServiceProvider Services { get; set; } = null!;
	[Inject] private PosDeviceOptions DeviceOptions { get; set; } = null!;
	[Inject] private SyncService Sync { get; set; } = null!;
	[Inject] private SaleSession Sale { get; set; } = null!;
	[Inject] private Notifications Notes { get; set; } = null!;
	[Inject] private RegisterAccess Access { get; set; } = null!;
	[Inject] private DeviceIdentity Identity { get; set; } = null!;
	[Inject] private PosSettings Settings { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	/// <summary>
	/// Defaults to "light"; compared against the theme keys "light", "dark" and "system" to pick
	/// the highlighted button.
	/// </summary>
	[Parameter] public string Theme { get; set; } = "light";
}
