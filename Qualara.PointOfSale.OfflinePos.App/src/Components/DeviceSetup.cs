/*
 * Walks a device through its first setup and hands a DeviceSetupResult to OnDone once a store is
 * chosen. OnInitializedAsync splits the starting address into server, company and platform, starts
 * an update check without waiting for it, and loads the platform list. FindStoresAsync then takes
 * one of two paths. It can list the stores directly, with the login coming after the store is
 * chosen and written straight into that store's data folder. Or, when a company is typed or the
 * server demands it, it logs in first into memory, lists the stores as that user, and copies the
 * login once a store is picked. The render tree reads the shared fields (_platform, _store,
 * _loginFirst, _login, _stores, _busy, _starting) to decide which screen shows, so each step
 * changes those fields and leaves the drawing to the next render.
 */
#pragma warning disable 1591
#nullable enable

namespace Qualara.PointOfSale.OfflinePos.App.Components
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Net.Http;
	using System.Net.Http.Json;
	using System.Threading;
	using System.Threading.Tasks;
	using Microsoft.AspNetCore.Components;
	using System.Text.Json;

	public partial class DeviceSetup : ComponentBase
	{
		#pragma warning disable 1998
		/// <summary>
		/// Draws one of three screens. The restart splash shows while _starting is set. The login
		/// form shows once a platform is known and either a store is chosen outside login-first
		/// mode or login-first has not logged in yet. Otherwise the server, company and store form
		/// shows. The update notice sits above all three.
		/// </summary>
		protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
		{
			__builder.OpenElement(0, "div");
			__builder.AddAttribute(1, "class", "pos-start pos-start-brand");
			__builder.OpenElement(2, "div");
			__builder.AddAttribute(3, "class", "pos-dialog mobile-login");
			__builder.AddMarkupContent(4, "<img class=\"pos-login-logo\" src=\"_content/Qualara.PointOfSale.OfflinePos.Shared/sapera-logo.svg\" alt=\"Sapera\">\r\n\t\t");
			__builder.OpenElement(5, "h2");
			__builder.AddContent(6, T.Device("Opsæt tabletten", "Opsæt computeren"));
			__builder.CloseElement();
			// Set only after a newer version has been downloaded. The install button appears only
			// after ApplyAsync has returned and the app is still running.
			if (_update is not null)
			{
				__builder.OpenElement(7, "p");
				__builder.AddAttribute(8, "class", "pos-hint setup-update");
				__builder.AddContent(9, T.Format("Installerer Sapera Go {0} …", _update));
				__builder.CloseElement();
				if (_updateAsked)
				{
					__builder.OpenElement(10, "button");
					__builder.AddAttribute(11, "class", "pos-secondary setup-update-again");
					__builder.AddAttribute(12, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, InstallUpdateAsync));
					__builder.AddContent(13, T["Installér opdateringen"]);
					__builder.CloseElement();
				}
			}
			if (_starting)
			{
				__builder.OpenElement(14, "div");
				__builder.AddAttribute(15, "class", "setup-starting");
				__builder.AddMarkupContent(16, "<div class=\"pos-splash-bar\"><span></span></div>\r\n\t\t\t\t");
				__builder.OpenElement(17, "p");
				__builder.OpenElement(18, "strong");
				__builder.AddContent(19, T["Kassen starter igen …"]);
				__builder.CloseElement();
				__builder.CloseElement();
				__builder.AddMarkupContent(20, "\r\n\t\t\t\t");
				__builder.OpenElement(21, "p");
				__builder.AddAttribute(22, "class", "pos-muted");
				__builder.AddContent(23, T["Appen genstarter og henter butikkens produkter, priser og opsætning. Første gang kan det tage et par minutter — luk ikke appen."]);
				__builder.CloseElement();
				__builder.CloseElement();
			}
			else
			{
				// Trace: with _platform set, _loginFirst true and _login null, this shows the
				// login form without a store name. After the login, _login is set, so the test
				// fails and the store list shows instead. With _loginFirst false, the form needs a
				// chosen store.
				if (_platform is not null && ((_store is not null && !_loginFirst) || _loginFirst && _login is null))
				{
					if (_store is not null)
					{
						__builder.OpenElement(24, "p");
						__builder.AddContent(25, T["Log kassen på Sapera —"]);
						__builder.AddContent(26, " ");
						__builder.OpenElement(27, "strong");
						__builder.AddContent(28, _store.Name);
						__builder.CloseElement();
						__builder.AddContent(29, " ");
						// Shows only the host part of the gateway address next to the company.
						__builder.AddContent(30, T.Format("hos {0} ({1}). Kassens salg kommer ind i Sapera som denne bruger.", _platform.Tenant, new Uri(_platform.GatewayUrl).Host));
						__builder.CloseElement();
					}
					else
					{
						__builder.OpenElement(31, "p");
						__builder.AddContent(32, T.Format("Log kassen på Sapera hos {0} ({1}). Kassens salg kommer ind i Sapera som denne bruger.", _platform.Tenant, new Uri(_platform.GatewayUrl).Host));
						__builder.CloseElement();
					}
					__builder.OpenElement(33, "label");
					__builder.AddAttribute(34, "class", "pos-label");
					__builder.AddContent(35, T["Bruger"]);
					__builder.AddMarkupContent(36, "\r\n\t\t\t\t");
					__builder.OpenElement(37, "input");
					__builder.AddAttribute(38, "data-scan", "field");
					__builder.AddAttribute(39, "class", "pos-field");
					__builder.AddAttribute(40, "autocomplete", "off");
					__builder.AddAttribute(41, "autocapitalize", "off");
					__builder.AddAttribute(42, "autocorrect", "off");
					__builder.AddAttribute(43, "spellcheck", "false");
					__builder.AddAttribute(44, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(_user));
					// Bound on input rather than change, so the log-in button's disabled state
					// follows each keystroke.
					__builder.AddAttribute(45, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => _user = __value, _user));
					__builder.SetUpdatesAttributeName("value");
					__builder.CloseElement();
					__builder.CloseElement();
					__builder.AddMarkupContent(46, "\r\n\t\t\t");
					__builder.OpenElement(47, "label");
					__builder.AddAttribute(48, "class", "pos-label");
					__builder.AddContent(49, T["Adgangskode"]);
					__builder.AddMarkupContent(50, "\r\n\t\t\t\t");
					__builder.OpenElement(51, "input");
					__builder.AddAttribute(52, "data-scan", "field");
					__builder.AddAttribute(53, "class", "pos-field");
					__builder.AddAttribute(54, "type", "password");
					// Enter calls LoginKeyDown, which checks the same user and password conditions
					// as the button.
					__builder.AddAttribute(55, "onkeydown", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.KeyboardEventArgs>(this, LoginKeyDown));
					__builder.AddAttribute(56, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(_password));
					__builder.AddAttribute(57, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => _password = __value, _password));
					__builder.SetUpdatesAttributeName("value");
					__builder.CloseElement();
					__builder.CloseElement();
					// The one-time code field appears only after a login attempt reported that the
					// server asks for one.
					if (_asksForCode)
					{
						__builder.OpenElement(58, "label");
						__builder.AddAttribute(59, "class", "pos-label");
						__builder.AddContent(60, T["Engangskode"]);
						__builder.AddMarkupContent(61, "\r\n\t\t\t\t\t");
						__builder.OpenElement(62, "input");
						__builder.AddAttribute(63, "data-scan", "field");
						__builder.AddAttribute(64, "class", "pos-field login-otp");
						__builder.AddAttribute(65, "inputmode", "numeric");
						__builder.AddAttribute(66, "autocomplete", "one-time-code");
						__builder.AddAttribute(67, "onkeydown", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.KeyboardEventArgs>(this, LoginKeyDown));
						__builder.AddAttribute(68, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(_code));
						__builder.AddAttribute(69, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => _code = __value, _code));
						__builder.SetUpdatesAttributeName("value");
						__builder.CloseElement();
						__builder.CloseElement();
					}
					if (_error is not null)
					{
						__builder.OpenElement(70, "p");
						__builder.AddAttribute(71, "class", "pos-error");
						__builder.AddContent(72, _error);
						__builder.CloseElement();
					}
					if (_status is not null)
					{
						__builder.OpenElement(73, "p");
						__builder.AddAttribute(74, "class", "pos-hint");
						__builder.AddContent(75, _status);
						__builder.CloseElement();
					}
					__builder.OpenElement(76, "div");
					__builder.AddAttribute(77, "class", "pos-actions");
					__builder.OpenElement(78, "button");
					__builder.AddAttribute(79, "class", "pos-secondary");
					__builder.AddAttribute(80, "disabled", _busy);
					__builder.AddAttribute(81, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Back));
					__builder.AddContent(82, T["Tilbage"]);
					__builder.CloseElement();
					__builder.AddMarkupContent(83, "\r\n\t\t\t\t");
					__builder.OpenElement(84, "button");
					__builder.AddAttribute(85, "class", "pos-primary");
					// Disabled while busy, with a blank user, or with an empty password. A
					// password made only of spaces still passes, but a user made only of spaces
					// does not.
					__builder.AddAttribute(86, "disabled", _busy || String.IsNullOrWhiteSpace(_user) || String.IsNullOrEmpty(_password));
					__builder.AddAttribute(87, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, LogInAsync));
					__builder.AddContent(88, _busy ? T["Logger på …"] : T["Log på"]);
					__builder.CloseElement();
					__builder.CloseElement();
				}
				else
				{
					__builder.OpenElement(89, "p");
					__builder.AddContent(90, T["Vælg platform og firma, og log på som i Sapera. Kassen henter butikkens data første gang og sælger bagefter også uden forbindelse."]);
					__builder.CloseElement();
					if (ShowsServer)
					{
						__builder.OpenElement(91, "label");
						__builder.AddAttribute(92, "class", "pos-label");
						__builder.AddContent(93, T["Sync-server"]);
						__builder.AddMarkupContent(94, "\r\n\t\t\t\t\t");
						__builder.OpenElement(95, "input");
						__builder.AddAttribute(96, "data-scan", "field");
						__builder.AddAttribute(97, "class", "pos-field");
						__builder.AddAttribute(98, "placeholder", "http://192.168.1.10:5299/");
						__builder.AddAttribute(99, "autocomplete", "off");
						__builder.AddAttribute(100, "autocapitalize", "off");
						__builder.AddAttribute(101, "autocorrect", "off");
						__builder.AddAttribute(102, "spellcheck", "false");
						__builder.AddAttribute(103, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(_address));
						// Bound on change, so leaving the field reloads the platform list for the
						// new server. The select below then follows that server.
						__builder.AddAttribute(104, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredBindSetter<System.String>(async __value => { _address = __value; await LoadPlatformsAsync(); }, _address), _address));
						__builder.SetUpdatesAttributeName("value");
						__builder.CloseElement();
						__builder.CloseElement();
					}
					// The select shows only when there are at least two platforms. With one or
					// none, LoadPlatformsAsync clears _platformName.
					if (_platforms is { Count: > 1 })
					{
						__builder.OpenElement(105, "label");
						__builder.AddAttribute(106, "class", "pos-label");
						__builder.AddContent(107, T["Platform"]);
						__builder.AddMarkupContent(108, "\r\n\t\t\t\t\t");
						__builder.OpenElement(109, "select");
						__builder.AddAttribute(110, "class", "pos-field setup-platform");
						__builder.AddAttribute(111, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(_platformName));
						__builder.AddAttribute(112, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => _platformName = __value, _platformName));
						__builder.SetUpdatesAttributeName("value");
						__builder.OpenElement(113, "option");
						// The empty option lets the user clear the choice. FindStoresAsync rejects
						// an empty name when there are several platforms.
						__builder.AddAttribute(114, "value");
						__builder.AddContent(115, T["Vælg platform"]);
						__builder.CloseElement();
						foreach (var platform in _platforms)
						{
							__builder.OpenElement(116, "option");
							__builder.AddAttribute(117, "value", platform.Name);
							__builder.AddContent(118, platform.Name);
							__builder.CloseElement();
						}
						__builder.CloseElement();
						__builder.CloseElement();
					}
					__builder.OpenElement(119, "label");
					__builder.AddAttribute(120, "class", "pos-label");
					__builder.AddContent(121, T["Firma"]);
					__builder.AddMarkupContent(122, "\r\n\t\t\t\t");
					__builder.OpenElement(123, "input");
					__builder.AddAttribute(124, "data-scan", "field");
					__builder.AddAttribute(125, "class", "pos-field");
					__builder.AddAttribute(126, "placeholder", T["Firmaets domænenavn i Sapera"]);
					__builder.AddAttribute(127, "autocomplete", "off");
					__builder.AddAttribute(128, "autocapitalize", "off");
					__builder.AddAttribute(129, "autocorrect", "off");
					__builder.AddAttribute(130, "spellcheck", "false");
					__builder.AddAttribute(131, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(_tenant));
					__builder.AddAttribute(132, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => _tenant = __value, _tenant));
					__builder.SetUpdatesAttributeName("value");
					__builder.CloseElement();
					__builder.CloseElement();
					if (_error is not null)
					{
						__builder.OpenElement(133, "p");
						__builder.AddAttribute(134, "class", "pos-error");
						__builder.AddContent(135, _error);
						__builder.CloseElement();
					}
					// While no stores are known, the find button shows. Once stores arrive, the
					// list replaces it.
					if (_stores.Count == 0)
					{
						__builder.OpenElement(136, "div");
						__builder.AddAttribute(137, "class", "pos-actions");
						if (!ShowsServer)
						{
							__builder.OpenElement(138, "button");
							__builder.AddAttribute(139, "class", "pos-link setup-other-server");
							// Sets _otherServer, which makes ShowsServer true and reveals the
							// address field. The link is offered only while that field is hidden.
							__builder.AddAttribute(140, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => _otherServer = true));
							__builder.AddContent(141, T["Anden server"]);
							__builder.CloseElement();
						}
						__builder.OpenElement(142, "button");
						__builder.AddAttribute(143, "class", "pos-primary");
						__builder.AddAttribute(144, "disabled", _busy);
						__builder.AddAttribute(145, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, FindStoresAsync));
						__builder.AddContent(146, _busy ? T["Forbinder …"] : T["Find butikker"]);
						__builder.CloseElement();
						__builder.CloseElement();
					}
					else
					{
						__builder.OpenElement(147, "p");
						__builder.AddContent(148, T.Device("Hvilken butik står tabletten i?", "Hvilken butik står computeren i?"));
						__builder.CloseElement();
						// The search box appears only above eight stores: nine stores show it,
						// eight do not.
						if (_stores.Count > 8)
						{
							__builder.OpenElement(149, "input");
							__builder.AddAttribute(150, "class", "pos-field pos-search-input");
							__builder.AddAttribute(151, "data-hotkey", "Alt+S");
							__builder.AddAttribute(152, "placeholder", T["Søg butik"]);
							__builder.AddAttribute(153, "autocomplete", "off");
							__builder.AddAttribute(154, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(_filter));
							__builder.AddAttribute(155, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => _filter = __value, _filter));
							__builder.SetUpdatesAttributeName("value");
							__builder.CloseElement();
						}
						__builder.OpenElement(156, "div");
						__builder.AddAttribute(157, "class", "mobile-lines setup-stores");
						// A blank filter shows every store. Otherwise the trimmed filter must
						// appear anywhere in the name, ignoring case under the current culture, so
						// " nord " matches "Nordhavn".
						foreach (var store in _stores.Where(it => String.IsNullOrWhiteSpace(_filter) ||
								it.Name.Contains(_filter.Trim(), StringComparison.CurrentCultureIgnoreCase)))
						{
							__builder.OpenElement(158, "button");
							__builder.AddAttribute(159, "class", "mobile-line mobile-card");
							__builder.AddAttribute(160, "disabled", _busy);
							__builder.AddAttribute(161, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => ChooseStoreAsync(store)));
							__builder.OpenElement(162, "span");
							__builder.AddContent(163, store.Name);
							__builder.OpenElement(164, "small");
							// 0 gives the no-register text, 1 the singular text, and any other
							// count is formatted, so 3 becomes "3 kasser".
							__builder.AddContent(165, store.CashRegisters switch
							{
								0 => T["Ingen kasse — ordrer, kunder og økonomi"],
								1 => T["1 kasse"],
								var n => T.Format("{0} kasser", n)
							});
							__builder.CloseElement();
							__builder.CloseElement();
							__builder.AddMarkupContent(166, "\r\n\t\t\t\t\t\t\t<span></span>\r\n\t\t\t\t\t\t\t");
							__builder.OpenElement(167, "span");
							__builder.AddContent(168, T["Vælg"]);
							__builder.CloseElement();
							__builder.CloseElement();
						}
						__builder.CloseElement();
						__builder.AddMarkupContent(169, "\r\n\t\t\t\t");
						__builder.OpenElement(170, "div");
						__builder.AddAttribute(171, "class", "pos-actions");
						__builder.OpenElement(172, "button");
						__builder.AddAttribute(173, "class", "pos-secondary");
						__builder.AddAttribute(174, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Back));
						__builder.AddContent(175, T["Tilbage"]);
						__builder.CloseElement();
						__builder.AddMarkupContent(176, "\r\n\t\t\t\t\t<span></span>");
						__builder.CloseElement();
					}
				}
			}
			__builder.CloseElement();
			__builder.CloseElement();
		}
		#pragma warning restore 1998

	/// <summary>
	/// Split in OnInitializedAsync into the server address, company and platform name.
	/// </summary>
	[Parameter]
	public string? InitialAddress { get; set; }

	/// <summary>
	/// Becomes _key, which Http sends as a header on every request.
	/// </summary>
	[Parameter]
	public string? InitialAccessKey { get; set; }

	/// <summary>
	/// Lets ListStoresAsUserAsync pick the same store again right after a login-first login.
	/// </summary>
	[Parameter]
	public int? InitialStoreOrganizationalUnitId { get; set; }

	/// <summary>
	/// Receives the finished setup. If it throws, FinishAsync brings the form back and rethrows.
	/// </summary>
	[Parameter, EditorRequired]
	public EventCallback<DeviceSetupResult> OnDone { get; set; }

	/// <summary>
	/// Opens the session storage for a device's data folder. Unset, the device is set up without a
	/// login, and a server that asks for a login first cannot be used.
	/// </summary>
	[Parameter]
	public Func<string?, Qualara.PointOfSale.OfflinePos.JalbeZa.ISessionStorage>? LoginStorage { get; set; }

	/// <summary>
	/// The updater is looked up here at run time, so the component still works when none is
	/// registered.
	/// </summary>
	[Inject] IServiceProvider Services { get; set; } = null!;
	[Inject] Qualara.PointOfSale.OfflinePos.Store.UiStall Stall { get; set; } = null!;
	[Inject] TimeProvider Time { get; set; } = null!;
	[Inject] Qualara.PointOfSale.OfflinePos.Shared.Components.UiErrors Errors { get; set; } = null!;
	[Inject] Qualara.PointOfSale.OfflinePos.Store.Localization.Texts T { get; set; } = null!;

	/// <summary>
	/// Read from api/stores with the web JSON defaults, so the server's camelCase names match these
	/// properties.
	/// </summary>
	sealed record SetupStore(int OrganizationalUnitId, string Name, int CashRegisters);
	/// <summary>
	/// Read from api/platforms. Only Name is shown and used to build BaseAddress.
	/// </summary>
	sealed record SetupPlatform(string Name, string GatewayUrl);

	/// <summary>
	/// Together these three build BaseAddress through SyncServerAddress.For.
	/// </summary>
	string _address = "", _tenant = "", _platformName = "";
	IReadOnlyList<SetupPlatform>? _platforms;
	/// <summary>
	/// An empty list tells the render tree that no stores have been found yet, so it shows the find
	/// button.
	/// </summary>
	IReadOnlyList<SetupStore> _stores = Array.Empty<SetupStore>();
	/// <summary>
	/// _key may hold null when InitialAccessKey is null. Every use tests it with
	/// IsNullOrWhiteSpace.
	/// </summary>
	string _user = "", _password = "", _code = "", _key = "", _filter = "";
	string? _error;
	/// <summary>
	/// True while a network step runs. It disables the buttons that would start another one.
	/// </summary>
	bool _busy;
	/// <summary>
	/// With _loginFirst false, a chosen store plus a platform switches the screen to the login
	/// form.
	/// </summary>
	SetupStore? _store;
	/// <summary>
	/// Supplies the gateway and company for the login, and part of the data folder name.
	/// </summary>
	Qualara.PointOfSale.OfflinePos.App.Online.SaperaPlatform? _platform;
	/// <summary>
	/// Taken from the last login attempt. It decides whether the code field shows and whether the
	/// password is kept.
	/// </summary>
	bool _asksForCode;
	/// <summary>
	/// Whether the platform runs the login before a store is chosen. <see cref="_login"/> holds that
	/// login until the store is.
	/// </summary>
	bool _loginFirst;
	/// <summary>
	/// A login made before any data folder exists. ChooseStoreAsync copies it into the folder of
	/// the chosen store.
	/// </summary>
	Qualara.PointOfSale.OfflinePos.JalbeZa.MemorySessionStorage? _login;
	/// <summary>
	/// Whether the user asked to type another sync-server than the default one.
	/// </summary>
	bool _otherServer;
	/// <summary>
	/// Web defaults give camelCase names and case-insensitive matching for every JSON read here.
	/// </summary>
	static readonly System.Text.Json.JsonSerializerOptions Json =
		new(System.Text.Json.JsonSerializerDefaults.Web);
	/// <summary>
	/// The version text of a downloaded update. While it is null, no update notice shows.
	/// </summary>
	string? _update;
	/// <summary>
	/// Set once ApplyAsync has returned without the app going away.
	/// </summary>
	bool _updateAsked;
	/// <summary>
	/// What the setup is doing right now — shown as a hint, not as an error.
	/// </summary>
	string? _status;
	/// <summary>
	/// Set by FinishAsync and reset only when OnDone throws.
	/// </summary>
	bool _starting;

	/// <summary>
	/// The update check runs alongside the rest, and its own catch logs its failures. Stores are
	/// looked up at once only when a company is known and login storage exists, because a company
	/// always leads to a login first.
	/// </summary>
	protected override async Task OnInitializedAsync()
	{
		(_address, _tenant, _platformName) = Qualara.PointOfSale.OfflinePos.Store.SyncServerAddress.Split(InitialAddress);
		_key = InitialAccessKey;
		// Look for a newer version before anything is typed.
		_ = UpdateFirstAsync();
		// The platforms are loaded before FindStoresAsync, which needs them to check the platform
		// choice.
		await LoadPlatformsAsync();

		if (!String.IsNullOrWhiteSpace(_tenant) && LoginStorage is not null)
			await FindStoresAsync();
	}

	/// <summary>
	/// Whether the sync-server field is shown: when asked for, or when the address is not the default
	/// server.
	/// </summary>
	bool ShowsServer =>
		_otherServer
		|| Qualara.PointOfSale.OfflinePos.Store.SyncServerAddress.For(_address, null, null)?.ToString()
			!= "https://sapera-sync.vendor.example/";

	/// <summary>
	/// Before the setup asks anything, downloads a newer version if there is one and installs it.
	/// </summary>
	async Task UpdateFirstAsync()
	{
		// Returns quietly when no updater is registered, when it reports no current version, or
		// when its Store is set.
		if (Services.GetService(typeof(Qualara.PointOfSale.OfflinePos.App.Updates.IAppUpdater))
				is not Qualara.PointOfSale.OfflinePos.App.Updates.IAppUpdater updater
			|| updater.CurrentVersion is null || updater.Store is not null)
			return;

		try
		{
			// Give up on a download that hangs.
			using var timeout = new CancellationTokenSource(TimeSpan.FromMinutes(5));
			// Task.Run keeps the download off the UI thread. The token cancels it after five
			// minutes, and that cancellation lands in the catch below.
			var version = await Task.Run(() => updater.DownloadNewerAsync(timeout.Token));
			if (version is null) return;
			_update = version;
			// This method runs without being awaited, so the re-render goes through InvokeAsync
			// onto the renderer's dispatcher.
			await InvokeAsync(StateHasChanged);
			// Install it right away, without asking.
			await InstallUpdateAsync();
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			// A failed update is logged only. Setup carries on with the installed version.
			Errors.Log(ex, "UpdateFirstAsync");
		}
	}

	/// <summary>
	/// Called right after a download and again from the install button. It returns when no updater
	/// is registered.
	/// </summary>
	async Task InstallUpdateAsync()
	{
		if (Services.GetService(typeof(Qualara.PointOfSale.OfflinePos.App.Updates.IAppUpdater))
			is not Qualara.PointOfSale.OfflinePos.App.Updates.IAppUpdater updater)
			return;

		// If this returns, the app is still running, so the notice offers the install again.
		await updater.ApplyAsync();
		// Still here after applying: offer to install it again.
		_updateAsked = true;
		await InvokeAsync(StateHasChanged);
	}

	/// <summary>
	/// Asks the plain server address, built without company or platform, for its platforms. Any
	/// failure leaves _platforms null, which FindStoresAsync reads as an unreachable server when a
	/// company is typed.
	/// </summary>
	async Task LoadPlatformsAsync()
	{
		_platforms = null;
		var local = Qualara.PointOfSale.OfflinePos.Store.SyncServerAddress.For(_address, null, null);
		if (local is null) return;
		try
		{
			using var http = Http(local, null);
			using var response = await http.GetAsync("api/platforms");
			// A failing status also leaves _platforms null.
			if (!response.IsSuccessStatusCode) return;
			var platforms = await response.Content.ReadFromJsonAsync<List<SetupPlatform>>(Json);
			_platforms = platforms ?? new List<SetupPlatform>();
			// With one platform or none there is nothing to choose, so the name is cleared and
			// BaseAddress is built without it.
			if (_platforms.Count <= 1) _platformName = null!;
		}
		catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException or JsonException)
		{ }
	}

	/// <summary>
	/// Steps back one level. A store chosen outside login-first returns to the store list and keeps
	/// it. Any other state clears the stores, platform and held login, and returns to the server
	/// and company form.
	/// </summary>
	void Back()
	{
		if (_store is not null && !_loginFirst) { _store = null; _platform = null; }
		else
		{
			_stores = Array.Empty<SetupStore>();
			_store = null;
			_platform = null;
			_login = null;
			_loginFirst = false;
		}
		_error = null;
	}

	/// <summary>
	/// Resolves the address, checks the platform choice, then either starts a login-first flow or
	/// reads the store list. Network, timeout and JSON errors become a message naming the address.
	/// </summary>
	async Task FindStoresAsync()
	{
		_error = null;
		// Null when no address can be built from what has been typed.
		var address = BaseAddress;
		if (address is null)
		{
			_error = T["Skriv serverens adresse, fx http://192.168.1.10:5299/"];
			return;
		}
		_busy = true;
		try
		{
			// Retries the platform list when an earlier load failed.
			if (_platforms is null)
				await LoadPlatformsAsync();
			// Without a company, missing platforms are not fatal, and the plain store list is
			// tried instead.
			if (_platforms is null && !String.IsNullOrWhiteSpace(_tenant))
			{
				_error = T.Device(
					"Sapera Go kan ikke hente platformene. Tjek tablettens forbindelse og prøv igen.",
					"Sapera Go kan ikke hente platformene. Tjek computerens forbindelse og prøv igen.");
				return;
			}
			// With several platforms, one must be chosen before the company can be found.
			if (_platforms is { Count: > 1 } && String.IsNullOrWhiteSpace(_platformName))
			{
				_error = T["Vælg platformen, firmaet ligger på."];
				return;
			}
			// Always re-resolve after Platform selection: changing the platform must replace a
			// previously discovered platform's address with the newly selected one.
			address = BaseAddress;

			// A company logs in before it chooses a store.
			if (!String.IsNullOrWhiteSpace(_tenant))
			{
				// Errors thrown in StartLoginFirstAsync are caught here by the same catch, and
				// _busy is still reset.
				await StartLoginFirstAsync(address!);
				return;
			}
			using var http = Http(address!, null);
			using var response = await http.GetAsync("api/stores");
			// A 401 carrying the login scheme means the server wants a user login first. A 401
			// without it means the access key is wrong.
			if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized
				&& response.Headers.WwwAuthenticate.Any(it => it.Scheme == "SaperaLogin"))
			{
				// The server asks for a login before it lists its stores.
				await StartLoginFirstAsync(address!);
				return;
			}
			if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
			{
				_error = T["Serveren kræver en adgangsnøgle — den skrevne passer ikke."];
				return;
			}
			// Any other failure status throws HttpRequestException, which the catch turns into the
			// error text.
			response.EnsureSuccessStatusCode();
			// A null body becomes an empty list, which produces the no-stores message.
			_stores = await response.Content.ReadFromJsonAsync<List<SetupStore>>(Json) ?? new();
			if (_stores.Count == 0)
				_error = T["Serveren kender ingen butikker med en kasse."];
		}
		catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException or JsonException)
		{
			// Names the address resolved last, after the platform choice.
			_error = T.Format("Kunne ikke nå serveren på {0}: {1}", address, ex.Message);
		}
		finally { _busy = false; }
	}

	/// <summary>
	/// Fetches the platform of a server that runs the login first, so the user logs in before a
	/// store is chosen.
	/// </summary>
	async Task StartLoginFirstAsync(Uri address)
	{
		// It does not catch its own exceptions. FindStoresAsync handles them.
		using var http = Http(address, null);
		using var response = await http.GetAsync("api/platform");
		// The server does not know the company that was typed.
		if (response.StatusCode == System.Net.HttpStatusCode.NotFound
			&& !String.IsNullOrWhiteSpace(_tenant))
		{
			_error = T.Format(
				"Sync-serveren kender ikke tenant {0}. Skriv firmaets domænenavn, som du logger på Sapera med.",
				_tenant.Trim());
			return;
		}
		if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
		{
			// A sync-server that hides its platform details from everybody without the access key.
			_error = T["Serveren kræver en adgangsnøgle — den skrevne passer ikke."];
			return;
		}
		// Other failure statuses throw to FindStoresAsync's catch.
		response.EnsureSuccessStatusCode();
		var platform = await response.Content.ReadFromJsonAsync<Qualara.PointOfSale.OfflinePos.App.Online.SaperaPlatform>(Json);
		_platform = platform;
		// Login-first needs both a platform and LoginStorage. Without either, both fields are
		// reset so the render tree stays on the first form.
		_loginFirst = true;
		if (_platform is null || LoginStorage is null)
		{
			_platform = null;
			_loginFirst = false;
			_error = T["Sync-serveren svarer kun en bruger, der er logget på, og kassen kan ikke logge på her."];
		}
	}

	/// <summary>
	/// Takes one of three paths. An already-held login is copied and the setup finishes. With no
	/// login storage, the setup finishes without a login. Otherwise the platform is fetched, and
	/// the login form follows because _store and _platform are both set.
	/// </summary>
	async Task ChooseStoreAsync(SetupStore store)
	{
		_error = null;
		_store = store;
		if (_loginFirst && _login is not null)
		{
			// Already logged in: keep the login in the store's data folder and carry on.
			_login.CopyTo(LoginStorage!(DataFolder));
			await FinishAsync();
			return;
		}
		if (LoginStorage is null)
		{
			// No login to keep: set the device up with the platform, if the server knows one.
			_platform = await PlatformAsync();
			await FinishAsync();
			return;
		}
		// When this succeeds, the render tree shows the login form because _store and _platform
		// are set and _loginFirst is false.
		_platform = await PlatformAsync();
		if (_platform is null)
		{
			// Without the platform the cashier cannot log in.
			_store = null;
			_error = T["Sync-serveren ved ikke, hvilken Sapera kassen skal logge på (Sapera:GatewayUrl og Sapera:Tenant). Kassen kan ikke sættes op uden login."];
		}
	}

	/// <summary>
	/// Returns null on a failing status or on any network, timeout or JSON error.
	/// </summary>
	async Task<Qualara.PointOfSale.OfflinePos.App.Online.SaperaPlatform?> PlatformAsync()
	{
		try
		{
			using var http = Http(BaseAddress!, null);
			using var response = await http.GetAsync("api/platform");
			return response.IsSuccessStatusCode
				? await response.Content.ReadFromJsonAsync<Qualara.PointOfSale.OfflinePos.App.Online.SaperaPlatform>(Json)
				: null;
		}
		catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException or JsonException) { return null; }
	}

	/// <summary>
	/// Checks the same user and password conditions as the log-in button.
	/// </summary>
	async Task LoginKeyDown(Microsoft.AspNetCore.Components.Web.KeyboardEventArgs e)
	{
		if (e.Key == "Enter" && !String.IsNullOrWhiteSpace(_user) && !String.IsNullOrEmpty(_password))
			await LogInAsync();
	}

	/// <summary>
	/// Logs in on a background thread with a 45-second limit. Login-first then lists stores as the
	/// user; otherwise the setup finishes for the store already chosen.
	/// </summary>
	async Task LogInAsync()
	{
		var status = T["Logger på Sapera …"];
		_busy = true;
		_error = null;
		_status = status;
		// StateHasChanged followed by Task.Yield lets the busy status paint before the login work
		// starts.
		StateHasChanged();

		// Let Blazor paint the status before the login occupies the UI thread.
		await Task.Yield();

		// Everything the background work needs is copied into locals first, so it never reads the
		// component's fields.
		var gateway = _platform!.GatewayUrl;
		var tenant = _platform.Tenant;
		var user = _user;
		var password = _password;
		var code = _code;
		// Login-first has no store and so no data folder yet, so the session goes into fresh
		// memory storage. Otherwise it goes straight into the chosen store's folder.
		var storage = _loginFirst
			? (Qualara.PointOfSale.OfflinePos.JalbeZa.ISessionStorage)new Qualara.PointOfSale.OfflinePos.JalbeZa.MemorySessionStorage()
			: LoginStorage!(DataFolder);
		string? token = null;
		try
		{
			// A login must never hang the register: give it 45 seconds.
			(_error, token, _asksForCode) = await Task.Run(async () =>
			{
				using var session = new Qualara.PointOfSale.OfflinePos.JalbeZa.SaperaSession(storage, Time, Stall);
				session.LogOut();
				var error = await session.LogInAsync(gateway, tenant, user, password, null, code);
				// Returns the error, a token only when there is no error, and whether a one-time
				// code is asked for.
				return (error, error is null ? await session.CurrentTokenAsync() : null, session.AsksForOneTimePassword);
			}).WaitAsync(TimeSpan.FromSeconds(45));
		}
		catch (TimeoutException)
		{
			_error = T.Device(
				"Sapera svarede ikke inden for 45 sekunder. Tjek tablettens forbindelse og prøv igen.",
				"Sapera svarede ikke inden for 45 sekunder. Tjek computerens forbindelse og prøv igen.");
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			_error = T.Format("Login fejlede: {0}", Errors.Report(ex, "LogInAsync"));
		}
		finally
		{
			// The password is kept when a code is asked for, so the user types only the code. The
			// code is cleared every time.
			if (!_asksForCode) _password = "";
			_code = "";
			_busy = false;
		}

		// On error, the form stays as it is and shows only the error.
		if (_error is not null) { _status = null; return; }
		if (_loginFirst)
		{
			// Logged in first: list the stores the user may choose.
			_status = null;
			// The cast holds because the login-first branch above created a MemorySessionStorage.
			await ListStoresAsUserAsync((Qualara.PointOfSale.OfflinePos.JalbeZa.MemorySessionStorage)storage, token);
		}
		else
		{
			// Logged in: start the register.
			_status = T["Logget på — starter kassen …"];
			StateHasChanged();
			// A failure in OnDone is shown as an error. FinishAsync has already reset _starting,
			// so the form returns.
			try { await FinishAsync(); }
			catch (Exception ex) when (ex is not OutOfMemoryException)
			{
				var message = T.Format("Kassen kunne ikke starte: {0}", Errors.Report(ex, "LogInAsync"));
				_status = null;
				_error = message;
			}
		}
	}

	/// <summary>
	/// Lists the stores the logged-in user may use, and chooses the remembered one, or the only one,
	/// at once.
	/// </summary>
	async Task ListStoresAsUserAsync(Qualara.PointOfSale.OfflinePos.JalbeZa.MemorySessionStorage login, string? token)
	{
		// Sends the token so the server lists only the stores this user may use.
		_busy = true;
		try
		{
			using var http = Http(BaseAddress!, token);
			using var response = await http.GetAsync("api/stores");
			if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
			{
				_error = T["Sync-serveren godtog ikke login'et — er brugeren fra et andet firma?"];
				return;
			}
			response.EnsureSuccessStatusCode();
			_stores = await response.Content.ReadFromJsonAsync<List<SetupStore>>(Json) ?? new();
			// The login is kept even when no stores come back, so the render tree leaves the login
			// form either way.
			_login = login;
			if (_stores.Count == 0)
			{
				_error = T["Brugeren har ikke adgang til nogen butik i firmaet."];
				return;
			}
			// Trace: for stores 4 and 7, a remembered 7 picks 7. With no match and two stores,
			// none is picked. With one store, it is picked at once.
			var remembered = _stores.FirstOrDefault(it =>
				it.OrganizationalUnitId == InitialStoreOrganizationalUnitId)
				?? (_stores.Count == 1 ? _stores[0] : null);
			if (remembered is not null)
				await ChooseStoreAsync(remembered);
		}
		catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException or JsonException)
		{
			// This catch covers errors from ChooseStoreAsync as well as from the store list.
			_error = T.Format("Kunne ikke nå serveren på {0}: {1}", BaseAddress, ex.Message);
		}
		finally { _busy = false; }
	}

	/// <summary>
	/// Null when no address can be built. Code after FindStoresAsync's check uses it with the
	/// null-forgiving operator.
	/// </summary>
	Uri? BaseAddress => Qualara.PointOfSale.OfflinePos.Store.SyncServerAddress.For(_address, _tenant, _platformName);

	/// <summary>
	/// Builds a fresh client with a 15-second timeout. The caller disposes it, and a timeout
	/// surfaces as TaskCanceledException.
	/// </summary>
	HttpClient Http(Uri address, string? token)
	{
		var http = new HttpClient { BaseAddress = address, Timeout = TimeSpan.FromSeconds(15) };
		// The access key goes in a header, not in the address.
		if (!String.IsNullOrWhiteSpace(_key))
			http.DefaultRequestHeaders.Add("X-Sapera-Sync-Key", _key.Trim());
		if (token is not null)
			http.DefaultRequestHeaders.Add("X-Sapera-User-Token", token);
		return http;
	}

	/// <summary>
	/// The folder this device keeps its data under, by platform, company and store.
	/// </summary>
	string DataFolder => DeviceSetupResult.FolderFor(_platform?.GatewayUrl, _platform?.Tenant,
		_store!.OrganizationalUnitId);

	/// <summary>
	/// Builds the result from the chosen store, the resolved address and the trimmed key (null when
	/// blank), shows the splash, and then calls OnDone.
	/// </summary>
	async Task FinishAsync()
	{
		var result = new DeviceSetupResult("pos", BaseAddress!, String.IsNullOrWhiteSpace(_key) ? null : _key.Trim(),
			_store!.OrganizationalUnitId, _store.Name, DataFolder);
		// Show that the register restarts before handing over.
		_starting = true;
		StateHasChanged();
		// Waits two seconds on the injected TimeProvider, so the splash is visible before the
		// handover.
		await Task.Delay(TimeSpan.FromSeconds(2), Time);
		// On failure _starting is cleared so the form comes back, and the exception is rethrown.
		// LogInAsync catches it; ChooseStoreAsync passes it on.
		try { await OnDone.InvokeAsync(result); }
		catch { _starting = false; throw; }
	}
	}
}
