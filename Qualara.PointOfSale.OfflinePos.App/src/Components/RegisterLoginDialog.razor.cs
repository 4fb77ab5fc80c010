/*
 * Shows where the register will log in and collects a user, a password and, when RegisterAccess
 * asks for one, a one-time code, then hands them to RegisterAccess.LogInAsync. That call returns
 * null on success or a text to show, and only on success does the dialog notify SyncService and
 * close through OnClose. The target platform is fetched once at initialization, and if it is
 * missing an error shows from the start. IsRequired and the current error together decide whether
 * any close button is offered.
 */
using System;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Sync;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Logs the cash register in to Sapera with a Sapera user, asking for a one-time code when Sapera
/// wants one. A successful login is passed on to the sync service.
/// </summary>
public partial class RegisterLoginDialog : ComponentBase
{
	[Inject] private SyncService Sync { get; set; } = null!;
	[Inject] private RegisterAccess Access { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	/// <summary>
	/// Invoked for cancel or later, and also after a successful login even when IsRequired is set.
	/// </summary>
	[Parameter][EditorRequired] public EventCallback OnClose { get; set; }

	/// <summary>Makes the dialog mandatory: it can only be put off once a login attempt has failed.</summary>
	[Parameter] public bool IsRequired { get; set; }

	/// <summary>
	/// Stays null until OnInitializedAsync finishes, and remains null when the sync server can't be
	/// reached.
	/// </summary>
	private SaperaPlatform? _platform;

	private string _user = "";
	private string _password = "";
	private string _code = "";
	/// <summary>
	/// Holds the last text from login or initialization. Each login attempt overwrites it, so a
	/// success clears an earlier error.
	/// </summary>
	private string? _error;
	private bool _busy;

	protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
	{
		// The backdrop has no click handler, so clicking outside doesn't close this dialog.
		__builder.OpenElement(0, "div");
		__builder.AddAttribute(1, "class", (string?)("pos-overlay"));
		__builder.OpenElement(2, "div");
		__builder.AddAttribute(3, "class", (string?)("pos-dialog pos-login-dialog"));
		__builder.AddEventStopPropagationAttribute(4, "onclick", true);
		__builder.AddMarkupContent(5, "<img class=\"pos-login-logo\" src=\"_content/Qualara.PointOfSale.OfflinePos.Shared/sapera-logo.svg\" alt=\"Sapera\">\r\n\t\t");
		__builder.OpenElement(6, "h2");
		__builder.AddContent(7, (object?)T["Log kassen på Sapera"]);
		__builder.CloseElement();

		if (IsRequired)
		{
			__builder.OpenElement(8, "p");
			__builder.AddContent(9, (object?)T["Kassen skal logges på med en Sapera-bruger: dens salg kommer ind i Sapera som den bruger. Uden login gemmes salgene på serveren, til kassen logges på."]);
			__builder.CloseElement();
		}

		__builder.OpenElement(10, "p");
		__builder.AddContent(11, (object?)T["Brugeren bestemmer, hvad kassen må: salgshistorik, produkter og labelkladder følger brugerens tilladelser i Sapera. Sælgeren vælges som før."]);
		__builder.CloseElement();

		if (_platform is not null)
		{
			__builder.OpenElement(12, "p");
			__builder.AddAttribute(13, "class", (string?)("pos-muted"));
			__builder.AddContent(14, (object?)_platform.Tenant);
			__builder.AddMarkupContent(15, " · ");
			__builder.AddContent(16, (object?)new Uri(_platform.GatewayUrl).Host);
			__builder.CloseElement();
		}

		__builder.OpenElement(17, "label");
		__builder.AddAttribute(18, "class", (string?)("pos-label"));
		__builder.AddContent(19, (object?)T["Bruger"]);
		__builder.OpenElement(20, "input");
		__builder.AddAttribute(21, "data-scan", (string?)("field"));
		__builder.AddAttribute(22, "class", (string?)("pos-field"));
		__builder.AddAttribute(23, "autocomplete", (string?)("off"));
		__builder.AddAttribute(24, "autocapitalize", (string?)("off"));
		__builder.AddAttribute(25, "autocorrect", (string?)("off"));
		__builder.AddAttribute(26, "spellcheck", (string?)("false"));
		__builder.AddAttribute(27, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue((string?)_user));
		// This is bound on input, so the fields update on each keystroke and the log-in button's
		// enabled state follows as the user types; a null value from the binding becomes an empty
		// string.
		__builder.AddAttribute(28, "oninput", EventCallback.Factory.CreateBinder(this, (System.Action<string?>)(__value => _user = __value ?? ""), _user ?? ""));
		__builder.SetUpdatesAttributeName("value");
		__builder.CloseElement();
		__builder.CloseElement();
		__builder.AddMarkupContent(29, "\r\n\t\t");
		__builder.OpenElement(30, "label");
		__builder.AddAttribute(31, "class", (string?)("pos-label"));
		__builder.AddContent(32, (object?)T["Adgangskode"]);
		__builder.OpenElement(33, "input");
		__builder.AddAttribute(34, "data-scan", (string?)("field"));
		__builder.AddAttribute(35, "class", (string?)("pos-field"));
		__builder.AddAttribute(36, "type", (string?)("password"));
		// Pressing Enter in this field logs in through KeyDown.
		__builder.AddAttribute(37, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>((object?)this, KeyDown));
		__builder.AddAttribute(38, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue((string?)_password));
		__builder.AddAttribute(39, "oninput", EventCallback.Factory.CreateBinder(this, (System.Action<string?>)(__value => _password = __value ?? ""), _password ?? ""));
		__builder.SetUpdatesAttributeName("value");
		__builder.CloseElement();
		__builder.CloseElement();

		// This is re-read on each render, so the code field appears once a login attempt leaves
		// RegisterAccess asking for a one-time code.
		if (Access.AsksForOneTimePassword)
		{
			__builder.OpenElement(40, "label");
			__builder.AddAttribute(41, "class", (string?)("pos-label"));
			__builder.AddContent(42, (object?)T["Engangskode"]);
			__builder.OpenElement(43, "input");
			__builder.AddAttribute(44, "data-scan", (string?)("field"));
			__builder.AddAttribute(45, "class", (string?)("pos-field login-otp"));
			__builder.AddAttribute(46, "inputmode", (string?)("numeric"));
			__builder.AddAttribute(47, "autocomplete", (string?)("one-time-code"));
			__builder.AddAttribute(48, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>((object?)this, KeyDown));
			__builder.AddAttribute(49, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue((string?)_code));
			__builder.AddAttribute(50, "oninput", EventCallback.Factory.CreateBinder(this, (System.Action<string?>)(__value => _code = __value ?? ""), _code ?? ""));
			__builder.SetUpdatesAttributeName("value");
			__builder.CloseElement();
			__builder.CloseElement();
		}

		if (_error != null)
		{
			__builder.OpenElement(51, "p");
			__builder.AddAttribute(52, "class", (string?)("pos-error"));
			__builder.AddContent(53, (object?)_error);
			__builder.CloseElement();
		}

		__builder.OpenElement(54, "div");
		__builder.AddAttribute(55, "class", (string?)("pos-actions"));

		// When login is required, the way out appears only after an error, including the
		// initialization error when the platform couldn't be fetched, and it is labelled as
		// postponing rather than cancelling. Otherwise an empty span takes its place in the action
		// row.
		if (!IsRequired || _error != null)
		{
			__builder.OpenElement(56, "button");
			__builder.AddAttribute(57, "class", (string?)("pos-secondary"));
			__builder.AddAttribute(58, "data-hotkey", (string?)("Escape"));
			__builder.AddAttribute(59, "onclick", EventCallback.Factory.Create<MouseEventArgs>((object?)this, OnClose));
			__builder.AddContent(60, (object?)(IsRequired ? T["Senere"] : T["Annullér"]));
			__builder.CloseElement();
		}
		else
		{
			__builder.AddMarkupContent(61, "<span></span>");
		}

		__builder.OpenElement(62, "button");
		__builder.AddAttribute(63, "class", (string?)("pos-primary"));
		// The user must be non-blank, but the password only needs to be non-empty, so a password
		// of spaces is accepted.
		__builder.AddAttribute(64, "disabled", (object?)(_busy || string.IsNullOrWhiteSpace(_user) || string.IsNullOrEmpty(_password)));
		__builder.AddAttribute(65, "onclick", EventCallback.Factory.Create<MouseEventArgs>((object?)this, LogInAsync));
		__builder.AddContent(66, (object?)(_busy ? T["Logger på …"] : T["Log på"]));
		__builder.CloseElement();
		__builder.CloseElement();
		__builder.CloseElement();
		__builder.CloseElement();
	}

	/// <summary>Closes the dialog unless logging in is mandatory.</summary>
	private async Task CloseIfAllowed()
	{
		if (!IsRequired)
			await OnClose.InvokeAsync();
	}

	protected override async Task OnInitializedAsync()
	{
		// Fetched once. If it fails, the error text set here also makes the close button available
		// when the dialog is required.
		_platform = await Access.PlatformAsync();

		if (_platform is null)
			_error = T["Kassen kan ikke nå sync-serveren, så den ved ikke hvor den skal logge på."];
	}

	/// <summary>Enter logs in from the password or one-time code field.</summary>
	private async Task KeyDown(KeyboardEventArgs e)
	{
		// Uses the same conditions on user and password as the log-in button, so Enter can't start
		// a login that the button would refuse.
		if (e.Key == "Enter" && !string.IsNullOrWhiteSpace(_user) && !string.IsNullOrEmpty(_password))
			await LogInAsync();
	}

	private async Task LogInAsync()
	{
		// _busy disables the log-in button and switches its label while the attempt runs.
		_busy = true;
		_error = await Access.LogInAsync(_user, _password, _code);
		_busy = false;
		// The one-time code is cleared after every attempt, successful or not, so each retry needs
		// a fresh code.
		_code = "";

		// While a one-time code is asked for, the password is kept so only a new code needs typing.
		if (!Access.AsksForOneTimePassword)
			_password = "";

		if (_error is not null)
			return;

		// The sync service is told about the login only after it succeeds, and before the dialog
		// closes.
		Sync.LoggedIn();
		await OnClose.InvokeAsync();
	}
}
