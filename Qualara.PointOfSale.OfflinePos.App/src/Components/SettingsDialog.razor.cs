/*
 * Backs a settings dialog that keeps the open section in _section and hands most changes straight
 * to injected services such as printers, sounds, function keys and shell settings. Each action
 * stores its outcome in fields for display, usually as a message text with a matching ok flag.
 * OnInitialized reads the shell settings and the catalog facts once. OnAfterRenderAsync fetches
 * the logical printers each time the Printers section is entered, using _loadedFor to tell a new
 * entry from a re-render. Failures go through UiErrors, and the text it returns is kept for
 * display.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Payments;
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.App.Sync;
using Qualara.PointOfSale.OfflinePos.App.Updates;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Shared.Printing;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Lokale indstillinger.
/// </summary>
public partial class SettingsDialog : ComponentBase
{
	[Inject] AppUpdates Updates { get; set; } = default!;
	[Inject] RegisterAccess Access { get; set; } = default!;
	[Inject] SaperaAgent Agent { get; set; } = default!;
	[Inject] FunctionKeys FunctionKeys { get; set; } = default!;
	[Inject] Sounds Sounds { get; set; } = default!;
	[Inject] CustomerDisplay.CustomerDisplay Display { get; set; } = default!;
	[Inject] CardTerminal Terminal { get; set; } = default!;
	[Inject] LogicalPrinters LogicalPrinters { get; set; } = default!;
	[Inject] LabelPrinter Labels { get; set; } = default!;
	[Inject] KitchenPrinter Kitchen { get; set; } = default!;
	[Inject] ReceiptPrinter Printer { get; set; } = default!;
	[Inject] PosDeviceOptions DeviceOptions { get; set; } = default!;
	[Inject] FieldDensity Density { get; set; } = default!;
	[Inject] FieldStyle Fields { get; set; } = default!;
	[Inject] PriceDisplay Prices { get; set; } = default!;
	[Inject] AppVersion Version { get; set; } = default!;
	[Inject] IServiceProvider Services { get; set; } = default!;
	[Inject] DeviceSigningKey SigningKey { get; set; } = default!;
	[Inject] SyncService Sync { get; set; } = default!;
	[Inject] SnapshotCatalog Catalog { get; set; } = default!;
	[Inject] PosSettings Settings { get; set; } = default!;
	[Inject] DeviceIdentity Identity { get; set; } = default!;
	[Inject] NavigationManager Navigation { get; set; } = default!;
	[Inject] AgentSettings AgentSettings { get; set; } = default!;
	[Inject] IppPrinter A4 { get; set; } = default!;
	[Inject] UiErrors Errors { get; set; } = default!;
	[Inject] Texts T { get; set; } = default!;

	/// <summary>
	/// Returns early when the language is unchanged, so picking the current language does not
	/// trigger a full page reload.
	/// </summary>
	void SetLanguage(string language)
	{
		if (T.Language == language) return;
		T.Language = language;
		// Hele appen skifter sprog, også det der sidder i Blazor's egen state.
		Navigation.NavigateTo(Navigation.Uri, forceLoad: true);
	}

	/// <summary>
	/// There is no early return here, so the customer display reloads even when the language is the
	/// same.
	/// </summary>
	void SetCustomerLanguage(string language)
	{
		T.CustomerLanguage = language;
		// Kundeskærmen sender hver tekst med sit opslag; uden genindlæsning
		// bliver de stående på det forrige sprog.
		Display.Reload();
	}

	/// <summary>Fliserne på forsiden: siden, dens overskrift og en kort status.</summary>
	IEnumerable<(Section Section, string Title, string Summary)> Tiles()
	{
		// Each tuple pairs a section with a title built through Texts.K and a summary built from
		// live service state, so the tiles reflect the values at render time.
		yield return (Section.Register, Texts.K("Kasse og sælger"),
			(Identity.CashRegisterName ?? T["Ingen kasse"]) + " · " + (Identity.OperatorName ?? T["ingen sælger"]));
		// The kiosk summary appears only when a shell exists and reports SupportsKiosk; otherwise
		// the tile describes the sync server setup.
		yield return (Section.Device, Texts.K("Tabletten"),
			_shell is { SupportsKiosk: true } shell
				? (shell.IsKiosk ? T["Kiosk til"] : T["Kiosk fra"])
				: T["Sync-server og opsætning"]);
		// Counts known logical printers that have a physical printer assigned; with three known
		// and two assigned, the summary reads "2 logiske sat op".
		var logicalSet = LogicalPrinters.Known().Count(it => it.PhysicalName != null);
		yield return (Section.Printers, Texts.K("Printere"),
			$"{T["Bon"]}: {Printer.Current?.Name ?? T["ingen"]} · {T.Format("{0} logiske sat op", logicalSet)}");
		yield return (Section.CardTerminal, Texts.K("Kortterminal"), Terminal.IsConfigured ? Terminal.Description : "Ikke sat op");
		yield return (Section.CustomerDisplay, Texts.K("Kundeskærm"), Display.IsEnabled ? T["Tændt"] : T["Slukket"]);
		yield return (Section.Agent, Texts.K("Sapera Agent"),
			Agent.IsConnected
				? T["Forbundet"]
				: Agent.ProfileId is not null ? T["Registreret, ikke forbundet"] : T["Ikke registreret"]);
		yield return (Section.Keys, Texts.K("Taster"),
			FunctionKeys.Mapped.Count == 0 ? T["Ingen F-taster"] : $"{FunctionKeys.Mapped.Count} F-taster");
		yield return (Section.Language, Texts.K("Sprog"),
			$"{(T.IsEnglish ? "English" : "Dansk")} · {T["bon"]} {(T.CustomerLanguage == "en" ? "English" : "Dansk")}");
		yield return (Section.Sound, Texts.K("Lyd"), Sounds.Volume == 0 ? T["Bip fra"] : T.Format("Bip {0} %", Sounds.Volume));
		// A missing LastSync shows a dash, and the invariant culture keeps the "dd-MM HH:mm"
		// format the same in either language.
		yield return (Section.About, Texts.K("Om enheden"),
			$"{_info.Products:N0} produkter · synk. {Sync.LastSync?.ToString("dd-MM HH:mm", CultureInfo.InvariantCulture) ?? "–"}");
	}

	/// <summary>
	/// None is the default value, so _section starts on the front page, and _loadedFor uses None to
	/// mean that nothing is loaded.
	/// </summary>
	enum Section
	{
		None = 0,
		Language = 1,
		Register = 2,
		Device = 3,
		Printers = 4,
		ReceiptPrinter = 5,
		KitchenPrinter = 6,
		LabelPrinter = 7,
		CardTerminal = 8,
		CustomerDisplay = 9,
		Agent = 10,
		Keys = 11,
		Sound = 12,
		About = 13
	}

	Section _section;

	/// <summary>Undersider under Printere: bon og køkken gemmes på enheden,
	/// de logiske findes kun i Sapera og hentes først, når siden vises.</summary>
	IReadOnlyList<LogicalPrinterSetting>? _logical;
	string? _printersError;
	bool _savingPrinter;
	/// <summary>
	/// Holds either Printers or None, and records whether the logical printers were already fetched
	/// for the current visit.
	/// </summary>
	Section _loadedFor;

	/// <summary>
	/// Stays set after a failed setup so the error message can name it, and is cleared only after a
	/// successful one.
	/// </summary>
	string? _a4Address;
	string? _a4Message;

	/// <summary>Henter de logiske printere, når siden Printere vises. Forlades
	/// siden, hentes de igen, næste gang den vises.</summary>
	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		// This runs after every render, and StateHasChanged below causes another render; without
		// this guard each render would fetch again and loop. Leaving the section resets
		// _loadedFor, so the next visit fetches again.
		if (_section != Section.Printers || _loadedFor == Section.Printers)
		{
			if (_section != Section.Printers) _loadedFor = Section.None;
			return;
		}
		// Set before the await so renders that happen while the fetch is running do not start a
		// second fetch.
		_loadedFor = Section.Printers;
		_printersError = null;
		try
		{
			_logical = await LogicalPrinters.ListAsync();
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			// On failure the previously known list is shown together with the error, instead of an
			// empty page.
			_logical = LogicalPrinters.Known();
			_printersError = Errors.Report(ex, "OnAfterRenderAsync");
		}
		// Siden var allerede tegnet: tegn den igen med de hentede.
		StateHasChanged();
	}

	/// <summary>Sætter, hvilken printer på den lokale enhed en logisk printer
	/// går til. Gemmes i Sapera på enhedens agent.</summary>
	async Task SetLogicalAsync(LogicalPrinterSetting logical, string? physical)
	{
		// _savingPrinter is shared with ConfigureA4Async, so either operation marks printer saving
		// as busy.
		_savingPrinter = true;
		_printersError = null;
		try
		{
			// An empty choice is sent as null, which matches the PhysicalName != null check Tiles
			// uses to count assigned printers.
			await LogicalPrinters.SetAsync(logical.SystemName, string.IsNullOrEmpty(physical) ? null : physical);
			_logical = LogicalPrinters.Known();
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			_printersError = Errors.Report(ex, "SetLogicalAsync");
		}
		finally
		{
			_savingPrinter = false;
		}
	}

	async Task ConfigureA4Async()
	{
		// A blank address returns before any flag or message changes.
		if (string.IsNullOrWhiteSpace(_a4Address)) return;
		_savingPrinter = true;
		_a4Message = null;
		try
		{
			var printer = await A4.ConfigureAsync(_a4Address);
			// Falls back to the typed address when the printer reports no name, and adds a note
			// when it cannot take PDF.
			_a4Message = T.Format("{0} er sat op. Sæt de logiske printere til den nedenfor.", printer.Name ?? _a4Address)
				+ (printer.TakesPdf ? "" : " " + T["Printeren tager ikke PDF; siderne sendes som billeder."]);
			_a4Address = null;
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			_a4Message = T.Format("Ingen IPP-printer svarede på {0}: {1}", _a4Address, Errors.Report(ex, "ConfigureA4Async"));
		}
		finally
		{
			_savingPrinter = false;
		}
	}

	void RemoveA4()
	{
		A4.Remove();
		_a4Message = null;
	}

	/// <summary>A4: hvor dokumenter går til. Uden andre PDF-printere end den
	/// lokale åbner udskriftsdialogen.</summary>
	string A4Text()
	{
		// Subtracts one for the local PDF printer. Three PDF-capable device printers give "Pc'ens
		// printere (2)"; one, or none (which gives -1), falls back to the print dialog text.
		var remote = LogicalPrinters.DevicePrinters().Count(it => it.PrintsPdf) - 1;   // minus den lokale
		if (remote <= 0) return T["Udskriftsdialogen (Android: Mopria eller printerens egen printtjeneste)"];
		return T.Format("Pc'ens printere ({0})", remote);
	}

	async Task TogglePrintAfterSaleAsync()
	{
		// The flag is flipped before saving, and a failed save is only logged through Errors.Log
		// and not reported in the dialog.
		Printer.PrintAfterSale = !Printer.PrintAfterSale;
		try
		{
			await AgentSettings.SavePrintAfterSaleAsync();
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			Errors.Log(ex, "TogglePrintAfterSaleAsync");
		}
	}

	[Parameter, EditorRequired]
	public EventCallback OnClose { get; set; }

	/// <summary>
	/// An actionKey that matches no action's Key, including null, passes null to FunctionKeys.Set.
	/// </summary>
	void SetFunctionKey(string key, string? actionKey) =>
		FunctionKeys.Set(key, FunctionKeyActions.FirstOrDefault(it => it.Key == actionKey));

	/// <summary>Funktionerne der kan lægges på fkeys. Fra Shell.</summary>
	[Parameter, EditorRequired]
	public required IReadOnlyList<FunctionKeyAction> FunctionKeyActions { get; set; }

	[Parameter, EditorRequired]
	public EventCallback OnChangeRegister { get; set; }

	[Parameter, EditorRequired]
	public EventCallback OnChangeOperator { get; set; }

	/// <summary>
	/// Stays zero until OnInitialized reads the catalog, so the About tile starts at 0 products.
	/// </summary>
	OfflinePos.Store.CatalogInfo _info = new(0, 0, 0);

	protected override void OnInitialized()
	{
		// GetService returns null when IShellSettings is not registered; _shell then stays null,
		// SaveServer and ToggleKiosk do nothing, and Tiles shows no kiosk state.
		_shell = Services.GetService(typeof(IShellSettings)) as IShellSettings;
		_server = _shell?.SyncServer?.ToString();
		_info = Catalog.GetInfo();
		// A missing or unparsable built_at value leaves _builtAt null; a valid one is shown in
		// local time.
		_builtAt = DateTimeOffset.TryParse(Catalog.ReadMeta("built_at"),
			CultureInfo.InvariantCulture, DateTimeStyles.None, out var built)
			? built.ToLocalTime().ToString("dd-MM HH:mm", CultureInfo.InvariantCulture)
			: null;
	}

	void SaveServer()
	{
		// Only trimmed absolute URIs are stored, so text such as "sync-host" is ignored without
		// any message.
		if (_shell is not null && Uri.TryCreate((_server ?? "").Trim(), UriKind.Absolute, out var uri))
			_shell.SyncServer = uri;
	}

	IShellSettings? _shell;
	string? _server, _builtAt;

	// Printerne forbindelserne har fundet, hver forbindelses egne for sig.
	IReadOnlyList<PrinterChoice> _found = Array.Empty<PrinterChoice>();
	string? _networkAddress;
	string? _printMessage;
	bool _printOk, _printing;
	bool _checkingUpdate;
	string? _updateMessage;
	bool _updateOk;

	/// <summary>Søger efter printere den her enhed kan se lige nu.</summary>
	async Task FindAsync(IPrinterConnector connector)
	{
		try
		{
			var found = await connector.FindAsync();
			// Replaces only the results of this connector's Kind; after a network search and then
			// a second search of another kind, the network entries remain.
			_found =
			[
				.. _found.Where(it => it.Kind != connector.Kind),
				.. found,
			];
			// A search that finds nothing still counts as ok, and shows the connector's own "none
			// found" text when it has one.
			_printMessage = found.Count == 0 ? connector.Source?.NoneFound : null;
			_printOk = true;
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			_printMessage = connector.Source?.Title + ": " + Errors.Report(ex, "FindAsync");
			_printOk = false;
		}
	}

	void Choose(PrinterChoice printer)
	{
		Printer.Choose(printer);
		_printMessage = T.Format("{0} er valgt. Tryk Testudskrift.", printer.Name);
		_printOk = true;
	}

	void ChooseNetwork()
	{
		// Input that is empty after trimming is ignored; otherwise it becomes a choice of kind
		// "network" and goes through Choose.
		var address = (_networkAddress ?? "").Trim();
		if (address.Length > 0)
			Choose(new PrinterChoice("network", address, T.Format("Netværk {0}", address)));
	}

	async Task TestPrintAsync()
	{
		_printing = true;
		// PrintTestAsync reports failure as a returned message instead of throwing, and null means
		// success.
		var error = await Printer.PrintTestAsync();
		_printing = false;
		_printOk = error is null;
		_printMessage = error ?? "Testudskriften er sendt til printeren.";
	}

	async Task CheckForUpdateAsync()
	{
		_checkingUpdate = true;
		_updateMessage = null;
		try
		{
			// version is null when no newer version exists; a non-null version leaves the message
			// empty, with _updateOk true.
			var version = await Task.Run(() => Updates.CheckNowAsync(CancellationToken.None));
			_updateOk = true;
			_updateMessage = version is null ? T["Du har den nyeste version."] : null;
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			_updateOk = false;
			_updateMessage = Errors.Report(ex, "CheckForUpdateAsync");
		}
		finally
		{
			_checkingUpdate = false;
		}
	}

	Task ConnectAgentAsync() => Agent.EnsureConnectedAsync();

	void SetVolume(ChangeEventArgs e)
	{
		// Non-numeric input is ignored, and this method applies no range check to the parsed
		// value.
		if (int.TryParse(e.Value?.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var volume))
			Sounds.Volume = volume;
	}

	void ToggleKiosk()
	{
		if (_shell is not null) _shell.IsKiosk = !_shell.IsKiosk;
	}
}
