/*
 * Shows one supplier's card as an editable form with a strip of related lists beneath it, with all
 * markup built by hand in BuildRenderTree and its helper methods. OnInitializedAsync loads the
 * card, and also the creditor settings when the user may see financial entries, then fetches the
 * rows of the opening tab through ShowTabAsync. Until the card arrives, only a loading line or an
 * error is shown. Text boxes replace the _edit record through Change while _loaded keeps the card
 * as it was loaded. SaveAsync hands both records to the store, saves the creditor picks, then
 * raises OnSaved and OnClose. Each failure is reported into _error, which renders above the
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Tasks;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// A supplier's card, read and edited on the same page.
/// </summary>
public class SupplierCardPage : ComponentBase
{
	/// <summary>
	/// Key of the financial entries tab. The case label in ShowTabAsync spells the same text as a
	/// literal, so both must change together or the entries never load.
	/// </summary>
	private const string EntriesTab = "ActorFinancialEntreis";
	private static readonly System.Globalization.CultureInfo Danish = System.Globalization.CultureInfo.GetCultureInfo("da-DK");

	/// <summary>The tabs beneath the card, by Sapera's own name and the key of their caption.
	/// The entries tab is only offered to users allowed to see financial entries.</summary>
	private static readonly (string, string)[] Tabs =
	[
		(EntriesTab, Texts.K("Posteringer")),
		("PurchaseOrders", Texts.K("Indkøbsordrer")),
		("PurchaseDeliveries", Texts.K("Modtagelser")),
		("PurchaseInvoices", Texts.K("Købsfakturaer")),
		("Tasks", Texts.K("Opgaver")),
		("EntityNotes", Texts.K("Noter")),
		("ActorAttachments", Texts.K("Vedhæftninger")),
		("SupplierInventoryEntries", Texts.K("Lagerposter")),
		("SupplierDiscounts", Texts.K("Rabatter")),
		("SupplierSentEmails", Texts.K("Sendte mails")),
		("Surveys", Texts.K("Spørgeskemaer")),
	];

	/// <summary>The tab shown beneath the card, by Sapera's own name.</summary>
	private string _tab = "PurchaseInvoices";
	/// <summary>The optional fields that were empty when the supplier was loaded. Only
	/// collected in the paper style.</summary>
	private readonly HashSet<string> _hiddenEmpty = [];

	/// <summary>Whether the optional fields carrying no value are shown.</summary>
	private bool _showEmpty;

	/// <summary>
	/// Read in OnInitializedAsync and again while rendering. The card is loaded only once, so
	/// giving a live component a new SupplierId does not reload the card; only the notes,
	/// attachments and stock tabs pick up the new id.
	/// </summary>
	[Parameter, EditorRequired] public int SupplierId { get; set; }
	/// <summary>
	/// Raised by the cancel button and again after a successful save, so the host decides how the
	/// page goes away.
	/// </summary>
	[Parameter, EditorRequired] public EventCallback OnClose { get; set; }

	/// <summary>Fired after a save, so the supplier list behind the card can reload.</summary>
	[Parameter] public EventCallback OnSaved { get; set; }

	/// <summary>Fired when a purchase document entry under the card is opened.</summary>
	[Parameter] public EventCallback<(DocumentKind Kind, int Id)> OnOpenDocument { get; set; }

	/// <summary>Fired when a task on the card is opened.</summary>
	[Parameter] public EventCallback<int> OnOpenTask { get; set; }

	/// <summary>Fired when a goods receipt is opened.</summary>
	[Parameter] public EventCallback<int> OnOpenReceipt { get; set; }

	/// <summary>Whether an optional field belongs on the card as it stands.</summary>
	private bool Shown(string key) =>
		_showEmpty || !_hiddenEmpty.Contains(key);

	/// <summary>
	/// Filled in by the framework before OnInitializedAsync runs; the default! initialisers only
	/// quiet the nullable warnings until then.
	/// </summary>
	[Inject] private TaskBoard TaskList { get; set; } = default!;
	[Inject] private OnlineLists Lists { get; set; } = default!;
	[Inject] private TimeProvider Time { get; set; } = default!;
	[Inject] private FieldStyle Fields { get; set; } = default!;
	[Inject] private RegisterAccess Access { get; set; } = default!;
	[Inject] private Online.Customers CustomerList { get; set; } = default!;
	[Inject] private Suppliers SupplierList { get; set; } = default!;
	[Inject] private SupplierCreditorSettings Creditor { get; set; } = default!;
	[Inject] private SupplierCards Cards { get; set; } = default!;

	[Inject] private UiErrors Errors { get; set; } = default!;
	[Inject] private Texts T { get; set; } = default!;

	/// <summary>
	/// _loaded is the card as it was loaded and is never replaced. _edit starts as that same
	/// record, and every keystroke swaps in a new copy, so the two differ once anything is typed.
	/// </summary>
	private SupplierCardData? _loaded;
	private SupplierCardData? _edit;
	/// <summary>
	/// Message from Errors.Report. It shows above the fields, and while _edit is still null it
	/// takes the place of the loading line. SaveAsync clears it before each attempt.
	/// </summary>
	private string? _error;
	/// <summary>
	/// True while SaveAsync runs. It disables the save button and switches its caption, and it is
	/// reset in a finally block so a failed save can be retried.
	/// </summary>
	private bool _saving;
	private bool _moreOpen;
	/// <summary>
	/// While true, the audit log dialog is rendered; the dialog's own close callback sets it back
	/// to false.
	/// </summary>
	private bool _auditLog;
	/// <summary>
	/// Each list stays null until ShowTabAsync first fetches it and is then kept for the life of
	/// the page, so switching back to a tab does not fetch again.
	/// </summary>
	private IReadOnlyList<CustomerEntry>? _entries;
	private IReadOnlyList<HomeListRow>? _invoices;
	private IReadOnlyList<HomeListRow>? _orders;
	private IReadOnlyList<HomeListRow>? _receipts;
	private IReadOnlyList<TaskItem>? _tasks;
	private IReadOnlyList<SentMailRow>? _mails;
	private IReadOnlyList<CustomerSurveyRow>? _surveys;
	private IReadOnlyList<DiscountRow>? _discounts;

	// Sapera's creditor settings: how this supplier is invoiced and paid, and the page's
	// working copy of them. The payment term and the currency may be taken from the
	// category, so they carry an inherit switch alongside the pick itself.
	private CreditorSettings? _creditor;
	/// <summary>
	/// Null means no category, which the select shows as its blank first option.
	/// </summary>
	private string? _category;
	/// <summary>
	/// Defaults only. OnInitializedAsync overwrites them with the loaded settings, and when no
	/// creditor settings were loaded these fields are never saved.
	/// </summary>
	private bool _inheritTerm = true;
	private int? _termId;
	private bool _inheritCurrency = true;
	private int? _currencyId;

	/// <summary>
	/// Sequence numbers are fixed per source position so the renderer can match elements between
	/// renders. Each helper runs inside a region, which lets it number its own frames from 0 again.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-customer-page supplier-page");
		builder.OpenRegion(2);
		BuildHead(builder);
		builder.CloseRegion();
		builder.AddMarkupContent(3, "\n");
		builder.OpenElement(4, "div");
		// The paper class follows the same Fields.AsPaper flag that decides whether empty bank
		// fields are collected as hidden at load.
		builder.AddAttribute(5, "class", "pos-customer-card pos-customer-page-card supplier-page-card " + (Fields.AsPaper ? "ord-paper" : ""));
		if (_error is not null)
		{
			builder.OpenElement(6, "div");
			builder.AddAttribute(7, "class", "pos-error");
			builder.AddContent(8, _error);
			builder.CloseElement();
		}
		// Three states: an error with no card shows only the error, no error and no card shows the
		// loading line, and a loaded card shows the fields.
		if (_edit is null)
		{
			if (_error is null)
			{
				builder.OpenElement(9, "div");
				builder.AddAttribute(10, "class", "pos-muted");
				builder.AddContent(11, T["Henter leverandøren fra Sapera …"]);
				builder.CloseElement();
			}
		}
		else
		{
			builder.OpenRegion(12);
			BuildFields(builder, _edit);
			builder.CloseRegion();
		}
		builder.CloseElement();
		// Tabs appear only once the card has loaded, so a failed load shows the error and no tabs.
		if (_loaded is not null)
		{
			builder.OpenRegion(13);
			BuildTabs(builder);
			builder.CloseRegion();
		}
		builder.CloseElement();
		// The dialog exists only while _auditLog is true. Its OnClose resets the flag, and the
		// next render drops the dialog.
		if (_auditLog)
		{
			builder.OpenComponent<AuditLogDialog>(14);
			builder.AddComponentParameter(15, "Owner", AuditOwner.Customer);
			builder.AddComponentParameter(16, "Id", SupplierId);
			builder.AddComponentParameter(17, "OnClose", EventCallback.Factory.Create(this, () => { _auditLog = false; }));
			builder.CloseComponent();
		}
	}

	/// <summary>The name, the more menu and the cancel and save buttons above the card.</summary>
	private void BuildHead(RenderTreeBuilder builder)
	{
		// Until the card has loaded, the heading falls back to a generic caption.
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "customer-card-head supplier-card-head");
		builder.OpenElement(2, "h2");
		builder.AddContent(3, _loaded?.Name ?? T["Leverandør"]);
		builder.CloseElement();
		builder.AddMarkupContent(4, "\n");
		builder.OpenElement(5, "span");
		builder.AddAttribute(6, "class", "ord-head-tools customer-page-tools");
		builder.OpenElement(7, "span");
		builder.AddAttribute(8, "class", "ord-more");
		builder.OpenElement(9, "button");
		builder.AddAttribute(10, "class", "pos-secondary ord-more-button supplier-more");
		builder.AddAttribute(11, "title", T["Flere handlinger"]);
		builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _moreOpen = !_moreOpen; }));
		builder.OpenComponent<Icon>(13);
		builder.AddComponentParameter(14, "Name", "more");
		builder.CloseComponent();
		builder.AddContent(15, T["Mere"]);
		builder.CloseElement();
		if (_moreOpen)
		{
			builder.OpenElement(16, "div");
			builder.AddAttribute(17, "class", "pos-menu-backdrop pos-more-backdrop");
			// A click on the backdrop outside the menu closes it without doing anything else.
			builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _moreOpen = false; }));
			builder.CloseElement();
			builder.AddMarkupContent(19, "\n");
			builder.OpenElement(20, "nav");
			builder.AddAttribute(21, "class", "pos-more-menu ord-more-menu");
			// A click on any menu button bubbles up to the nav, so the menu closes after the
			// button's own handler has run.
			builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _moreOpen = false; }));
			builder.OpenElement(23, "button");
			builder.AddAttribute(24, "class", "supplier-audit-log");
			// The audit log needs the loaded card, so it stays disabled while loading or after a
			// failed load.
			builder.AddAttribute(25, "disabled", _loaded is null);
			builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _auditLog = true; }));
			builder.AddContent(27, T["Ændringslog"]);
			builder.CloseElement();
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.AddMarkupContent(28, "\n");
		builder.OpenElement(29, "button");
		builder.AddAttribute(30, "class", "pos-secondary supplier-cancel");
		builder.AddAttribute(31, "data-hotkey", "Escape");
		builder.AddAttribute(32, "data-discard-scope", ".supplier-page-card");
		// Cancel only calls OnClose. Anything typed into _edit is dropped without being saved.
		builder.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.AddContent(34, T["Annullér"]);
		builder.CloseElement();
		builder.AddMarkupContent(35, "\n");
		builder.OpenElement(36, "button");
		builder.AddAttribute(37, "class", "pos-primary supplier-save");
		// Blank or whitespace-only names block saving. For example, a name of "  " leaves the
		// button disabled, and so does a save already in progress.
		builder.AddAttribute(38, "disabled", _edit is null || _saving || string.IsNullOrWhiteSpace(_edit.Name));
		builder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveAsync));
		builder.AddAttribute(40, "data-hotkey", "Alt+C F4 Alt+G");
		builder.AddContent(41, _saving ? T["Gemmer …"] : T["Gem"]);
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>The boxes of fields on the card: contact, invoicing and payment details.</summary>
	private void BuildFields(RenderTreeBuilder builder, SupplierCardData card)
	{
		// The card passed in is _edit, so each field shows the value as it now stands, typed text
		// included.
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "customer-fields customer-boxes supplier-fields");

		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "customer-box customer-box-contact");
		builder.OpenElement(4, "h4");
		builder.AddAttribute(5, "class", "customer-fields-group");
		builder.AddContent(6, T["Kontakt"]);
		builder.CloseElement();
		builder.AddMarkupContent(7, "\n");
		builder.OpenElement(8, "div");
		builder.AddAttribute(9, "class", "pos-customer-card-row");
		// The name setter turns null into an empty string, so Name is never null after an edit;
		// the other setters store null as it comes.
		Field(builder, 10, "pos-label", "Firmanavn", "pos-field supplier-name", card.Name, (it, value) => it with { Name = value ?? string.Empty });
		builder.AddMarkupContent(11, "\n");
		Field(builder, 12, "pos-label pos-customer-card-postal", "CVR", "pos-field supplier-cvr", card.Cvr, (it, value) => it with { Cvr = value }, "numeric");
		builder.CloseElement();
		builder.AddMarkupContent(13, "\n");
		builder.OpenElement(14, "div");
		builder.AddAttribute(15, "class", "pos-customer-card-row");
		Field(builder, 16, "pos-label", "Telefon", "pos-field supplier-phone", card.Phone, (it, value) => it with { Phone = value }, "tel");
		builder.AddMarkupContent(17, "\n");
		Field(builder, 18, "pos-label", "Mail", "pos-field supplier-email", card.Email, (it, value) => it with { Email = value }, "email");
		builder.CloseElement();
		builder.AddMarkupContent(19, "\n");
		Field(builder, 20, "pos-label", "Adresse", "pos-field supplier-address", card.Address, (it, value) => it with { Address = value });
		builder.AddMarkupContent(21, "\n");
		builder.OpenElement(22, "div");
		builder.AddAttribute(23, "class", "pos-customer-card-row");
		Field(builder, 24, "pos-label pos-customer-card-postal", "Postnr.", "pos-field supplier-postal", card.PostalCode, (it, value) => it with { PostalCode = value }, "numeric");
		builder.AddMarkupContent(25, "\n");
		Field(builder, 26, "pos-label", "By", "pos-field supplier-city", card.City, (it, value) => it with { City = value });
		builder.CloseElement();
		builder.CloseElement();

		// The invoicing box needs _creditor, which is loaded only for users allowed to see
		// financial entries.
		if (_creditor is { } creditor)
		{
			builder.OpenRegion(27);
			BuildCreditor(builder, creditor);
			builder.CloseRegion();
		}

		builder.OpenElement(28, "div");
		builder.AddAttribute(29, "class", "customer-box customer-box-bank");
		builder.OpenElement(30, "h4");
		builder.AddAttribute(31, "class", "customer-fields-group");
		builder.AddContent(32, T["Betalingsoplysninger"]);
		builder.CloseElement();
		builder.AddMarkupContent(33, "\n");
		builder.OpenElement(34, "div");
		builder.AddAttribute(35, "class", "pos-customer-card-row");
		// In paper style, fields that were empty at load are hidden unless the user toggles them
		// on. Membership is fixed at load, so text typed into a shown empty field stays in _edit
		// and is saved, but the field hides again when toggled off.
		if (Shown("bank"))
		{
			Field(builder, 36, "pos-label", "Bank", "pos-field supplier-bank", card.BankName, (it, value) => it with { BankName = value });
		}
		if (Shown("reg"))
		{
			Field(builder, 37, "pos-label pos-customer-card-postal", "Reg. nr.", "pos-field supplier-reg", card.BankRegistrationNumber, (it, value) => it with { BankRegistrationNumber = value }, "numeric");
		}
		if (Shown("account"))
		{
			Field(builder, 38, "pos-label", "Kontonummer", "pos-field supplier-account", card.BankAccountNumber, (it, value) => it with { BankAccountNumber = value }, "numeric");
		}
		builder.CloseElement();
		builder.AddMarkupContent(39, "\n");
		builder.OpenElement(40, "div");
		builder.AddAttribute(41, "class", "pos-customer-card-row");
		if (Shown("iban"))
		{
			Field(builder, 42, "pos-label", "IBAN", "pos-field supplier-iban", card.Iban, (it, value) => it with { Iban = value });
		}
		if (Shown("bic"))
		{
			Field(builder, 43, "pos-label pos-customer-card-postal", "BIC", "pos-field supplier-bic", card.Bic, (it, value) => it with { Bic = value });
		}
		if (Shown("fik"))
		{
			Field(builder, 44, "pos-label", "Kreditornr.", "pos-field supplier-fik", card.FikCreditorNumber, (it, value) => it with { FikCreditorNumber = value }, "numeric");
		}
		builder.CloseElement();
		builder.CloseElement();

		// The toggle appears only when at least one field was hidden at load. With three hidden
		// fields, the caption reads "+ 3 tomme felter" until the fields are shown.
		if (_hiddenEmpty.Count > 0)
		{
			builder.OpenElement(45, "button");
			builder.AddAttribute(46, "type", "button");
			builder.AddAttribute(47, "class", "pos-link customer-empty-toggle supplier-empty-toggle");
			builder.AddAttribute(48, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _showEmpty = !_showEmpty; }));
			builder.AddContent(49, _showEmpty ? T["Skjul tomme felter"] : T.Format("+ {0} tomme felter", _hiddenEmpty.Count));
			builder.CloseElement();
		}
		builder.CloseElement();
	}

	/// <summary>The invoicing box: the supplier's category, payment term and, where there is
	/// more than one to pick from, currency.</summary>
	private void BuildCreditor(RenderTreeBuilder builder, CreditorSettings creditor)
	{
		// The creditor picks edited here live in their own fields, not in _edit, and SaveAsync
		// writes them back separately.
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "customer-box customer-box-debtor");
		builder.OpenElement(2, "h4");
		builder.AddAttribute(3, "class", "customer-fields-group");
		builder.AddContent(4, T["Fakturering"]);
		builder.CloseElement();
		builder.AddMarkupContent(5, "\n");
		builder.OpenElement(6, "div");
		builder.AddAttribute(7, "class", "pos-customer-card-row supplier-creditor");

		builder.OpenElement(8, "label");
		builder.AddAttribute(9, "class", "pos-label");
		builder.AddContent(10, T["Leverandørkategori"]);
		builder.AddMarkupContent(11, "\n");
		builder.OpenElement(12, "select");
		builder.AddAttribute(13, "class", "pos-field supplier-category");
		// An empty string selects the blank option, which stands for no category.
		builder.AddAttribute(14, "value", _category ?? string.Empty);
		// Choice turns the blank option into null, so clearing the pick removes the category.
		builder.AddAttribute(15, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => { _category = Choice(e); }));
		builder.OpenElement(16, "option");
		builder.AddAttribute(17, "value");
		builder.CloseElement();
		foreach (var category in creditor.Categories)
		{
			builder.OpenElement(18, "option");
			builder.AddAttribute(19, "value", category.SystemName);
			builder.AddContent(20, category.Name);
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(21, "\n");

		builder.OpenElement(22, "label");
		builder.AddAttribute(23, "class", "pos-label");
		builder.AddContent(24, T["Betalingsbetingelse"]);
		builder.AddMarkupContent(25, "\n");
		builder.OpenElement(26, "select");
		builder.AddAttribute(27, "class", "pos-field supplier-payment-term");
		// When inheriting, the value is empty, which selects the "from the category" option;
		// otherwise it is the id as text. For example, _inheritTerm false and _termId 4 select the
		// option with value "4".
		builder.AddAttribute(28, "value", _inheritTerm ? string.Empty : _termId?.ToString() ?? string.Empty);
		// Picking the category option gives (true, null); picking a term gives (false, id). Both
		// fields change together.
		builder.AddAttribute(29, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => { (_inheritTerm, _termId) = IdChoice(e); }));
		builder.OpenElement(30, "option");
		builder.AddAttribute(31, "value");
		builder.AddContent(32, T["Fra kategorien"]);
		builder.CloseElement();
		foreach (var term in creditor.PaymentTerms)
		{
			builder.OpenElement(33, "option");
			builder.AddAttribute(34, "value", term.Id);
			builder.AddContent(35, term.Name);
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.CloseElement();

		// With one currency or none, no select is shown, and the loaded currency settings are
		// saved back unchanged.
		if (creditor.Currencies.Count > 1)
		{
			builder.OpenElement(36, "label");
			builder.AddAttribute(37, "class", "pos-label");
			builder.AddContent(38, T["Valuta"]);
			builder.AddMarkupContent(39, "\n");
			builder.OpenElement(40, "select");
			builder.AddAttribute(41, "class", "pos-field supplier-currency");
			builder.AddAttribute(42, "value", _inheritCurrency ? string.Empty : _currencyId?.ToString() ?? string.Empty);
			builder.AddAttribute(43, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => { (_inheritCurrency, _currencyId) = IdChoice(e); }));
			builder.OpenElement(44, "option");
			builder.AddAttribute(45, "value");
			builder.AddContent(46, T["Fra kategorien"]);
			builder.CloseElement();
			foreach (var currency in creditor.Currencies)
			{
				builder.OpenElement(47, "option");
				builder.AddAttribute(48, "value", currency.Id);
				builder.AddContent(49, currency.Name);
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>A labelled text box for one field of the supplier.</summary>
	private void Field(RenderTreeBuilder builder, int sequence, string labelClass, string caption, string inputClass,
		string? value, Func<SupplierCardData, string?, SupplierCardData> set, string? inputMode = null)
	{
		// The region gives every Field call its own sequence scope. The inner numbers 0 to 8 can
		// repeat across calls, and the caller's number tells the fields apart.
		builder.OpenRegion(sequence);
		builder.OpenElement(0, "label");
		builder.AddAttribute(1, "class", labelClass);
		builder.AddContent(2, T[caption]);
		builder.OpenElement(3, "input");
		builder.AddAttribute(4, "class", inputClass);
		builder.AddAttribute(5, "value", value);
		// Fires on each keystroke. Text reads the raw string, set builds a changed copy of the
		// record, and Change stores it in _edit. For example, typing "12" in CVR gives _edit with
		// Cvr "12" while _loaded keeps its old value.
		builder.AddAttribute(6, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => Change(it => set(it, Text(e)))));
		// Marks the handler as the updater of the value attribute, so the render tree records what
		// the browser already shows and a re-render does not overwrite typing in progress.
		builder.SetUpdatesAttributeName("value");
		if (inputMode is not null)
		{
			// The inputmode attribute is added only when the caller passes one.
			builder.AddAttribute(7, "inputmode", inputMode);
		}
		builder.AddAttribute(8, "data-scan", "field");
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseRegion();
	}

	/// <summary>The tabs strip beneath the card and the body of the tab shown.</summary>
	private void BuildTabs(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-customer-card pos-customer-page-card supplier-tabs-card");
		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-edit-tabs");
		// The entries tab is left out for users without the financial entries permission.
		foreach (var (tab, caption) in Tabs.Where(it => it.Item1 != EntriesTab || Access.Permissions.FinancialEntries))
		{
			builder.OpenElement(4, "button");
			builder.AddAttribute(5, "class", "pos-edit-tab " + (_tab == tab ? "pos-edit-tab-on" : ""));
			// ShowTabAsync switches the tab and fetches its rows if they have not been fetched
			// yet.
			builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowTabAsync(tab)));
			builder.AddContent(7, T[caption]);
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.AddMarkupContent(8, "\n");
		builder.OpenElement(9, "div");
		builder.AddAttribute(10, "class", "pos-card-section pos-edit-tab-body");
		// A tab name with no case here renders an empty body.
		switch (_tab)
		{
			case EntriesTab:
				// Null covers both a fetch still running and one that failed. After a failure the
				// loading text stays, while the error shows in the card above.
				if (_entries is null)
				{
					builder.OpenElement(11, "p");
					builder.AddAttribute(12, "class", "pos-muted");
					builder.AddContent(13, T["Henter …"]);
					builder.CloseElement();
				}
				else
				{
					builder.OpenElement(14, "div");
					builder.AddAttribute(15, "class", "supplier-entries-table");
					builder.OpenComponent<CustomerEntriesGrid>(16);
					builder.AddComponentParameter(17, "Entries", _entries);
					builder.CloseComponent();
					builder.CloseElement();
				}
				break;
			case "PurchaseInvoices":
				builder.OpenElement(18, "div");
				builder.AddAttribute(19, "class", "supplier-invoices-table");
				builder.OpenComponent<PurchaseDocumentGrid>(20);
				builder.AddComponentParameter(21, "Invoices", true);
				builder.AddComponentParameter(22, "RelatedKind", "actorSupplier");
				// Until the rows arrive, the grid gets an empty array, so an empty table shows
				// instead of a loading line.
				builder.AddComponentParameter(23, "Rows", _invoices ?? Array.Empty<HomeListRow>());
				builder.AddComponentParameter(24, "OnRowClick", EventCallback.Factory.Create<HomeListRow>(this,
					it => OnOpenDocument.InvokeAsync((DocumentKind.PurchaseInvoices, it.Id))));
				builder.CloseComponent();
				builder.CloseElement();
				break;
			case "PurchaseOrders":
				builder.OpenElement(25, "div");
				builder.AddAttribute(26, "class", "supplier-orders-table");
				builder.OpenComponent<PurchaseDocumentGrid>(27);
				builder.AddComponentParameter(28, "RelatedKind", "actorSupplier");
				builder.AddComponentParameter(29, "Rows", _orders ?? Array.Empty<HomeListRow>());
				builder.AddComponentParameter(30, "OnRowClick", EventCallback.Factory.Create<HomeListRow>(this,
					it => OnOpenDocument.InvokeAsync((DocumentKind.PurchaseOrders, it.Id))));
				builder.CloseComponent();
				builder.CloseElement();
				break;
			case "PurchaseDeliveries":
				builder.OpenElement(31, "div");
				builder.AddAttribute(32, "class", "supplier-receipts-table");
				builder.OpenComponent<PurchaseDocumentGrid>(33);
				builder.AddComponentParameter(34, "Deliveries", true);
				builder.AddComponentParameter(35, "RelatedKind", "actorSupplier");
				builder.AddComponentParameter(36, "Rows", _receipts ?? Array.Empty<HomeListRow>());
				builder.AddComponentParameter(37, "OnRowClick", EventCallback.Factory.Create<HomeListRow>(this,
					it => OnOpenReceipt.InvokeAsync(it.Id)));
				builder.CloseComponent();
				builder.CloseElement();
				break;
			case "Tasks":
				builder.OpenElement(38, "div");
				builder.AddAttribute(39, "class", "supplier-tasks-table");
				builder.OpenComponent<TaskGrid>(40);
				builder.AddComponentParameter(41, "Rows", _tasks ?? Array.Empty<TaskItem>());
				builder.AddComponentParameter(42, "RowClass", "supplier-page-task");
				builder.AddComponentParameter(43, "OnRowClick", EventCallback.Factory.Create<TaskItem>(this,
					it => OnOpenTask.InvokeAsync(it.Id)));
				builder.CloseComponent();
				builder.CloseElement();
				break;
			case "SupplierInventoryEntries":
				builder.OpenElement(44, "div");
				builder.AddAttribute(45, "class", "supplier-stock-table");
				builder.OpenComponent<ProductStockHistoryTab>(46);
				builder.AddComponentParameter(47, "SupplierId", (int?)SupplierId);
				builder.CloseComponent();
				builder.CloseElement();
				break;
			case "SupplierDiscounts":
				// Three states: fetching, fetched with no discounts (a plain sentence), or a grid
				// of rows.
				if (_discounts is null)
				{
					builder.OpenElement(48, "p");
					builder.AddAttribute(49, "class", "pos-muted");
					builder.AddContent(50, T["Henter …"]);
					builder.CloseElement();
				}
				else if (_discounts.Count == 0)
				{
					builder.OpenElement(51, "p");
					builder.AddAttribute(52, "class", "pos-muted");
					builder.AddContent(53, T["Leverandøren har ingen rabatter."]);
					builder.CloseElement();
				}
				else
				{
					builder.OpenElement(54, "div");
					builder.AddAttribute(55, "class", "supplier-discounts-table");
					builder.OpenComponent<DiscountGrid>(56);
					builder.AddComponentParameter(57, "Name", "SupplierDiscounts");
					builder.AddComponentParameter(58, "RowClass", "supplier-page-discount");
					builder.AddComponentParameter(59, "Rows", _discounts);
					builder.CloseComponent();
					builder.CloseElement();
				}
				break;
			case "Surveys":
				builder.OpenElement(60, "div");
				builder.AddAttribute(61, "class", "supplier-surveys-table");
				builder.OpenComponent<SurveyGrid>(62);
				builder.AddComponentParameter(63, "Rows", _surveys ?? Array.Empty<CustomerSurveyRow>());
				builder.AddComponentParameter(64, "RowClass", "supplier-survey");
				builder.CloseComponent();
				builder.CloseElement();
				break;
			case "SupplierSentEmails":
				builder.OpenElement(65, "div");
				builder.AddAttribute(66, "class", "supplier-mails-table");
				builder.OpenComponent<SentMailGrid>(67);
				builder.AddComponentParameter(68, "Rows", _mails ?? Array.Empty<SentMailRow>());
				builder.CloseComponent();
				builder.CloseElement();
				break;
			case "EntityNotes":
				// The notes and attachments panels load their own data from the owner or actor id.
				builder.OpenComponent<NotesPanel>(69);
				builder.AddComponentParameter(70, "Owner", new NoteOwner("Actor", SupplierId, null));
				builder.AddComponentParameter(71, "AsTable", true);
				builder.CloseComponent();
				break;
			case "ActorAttachments":
				builder.OpenComponent<CustomerAttachmentsPanel>(72);
				builder.AddComponentParameter(73, "ActorId", SupplierId);
				builder.AddComponentParameter(74, "AsTable", true);
				builder.CloseComponent();
				break;
		}
		builder.CloseElement();
		builder.CloseElement();
	}

	protected override async Task OnInitializedAsync()
	{
		try
		{
			// If LoadAsync throws, _loaded and _edit stay null and the catch below reports the
			// error.
			_loaded = await Cards.LoadAsync(SupplierId);
			// Both fields point at the same record until the first edit replaces _edit.
			_edit = _loaded;
			_hiddenEmpty.Clear();
			// Hidden empty fields are collected only in paper style; otherwise every bank field
			// shows.
			if (Fields.AsPaper)
			{
				foreach (var (key, value) in new[]
				{
					("bank", _loaded.BankName),
					("reg", _loaded.BankRegistrationNumber),
					("account", _loaded.BankAccountNumber),
					("iban", _loaded.Iban),
					("bic", _loaded.Bic),
					("fik", _loaded.FikCreditorNumber),
				})
				{
					// Whitespace-only values count as empty, so a bank name of " " is hidden too.
					if (string.IsNullOrWhiteSpace(value))
					{
						_hiddenEmpty.Add(key);
					}
				}
			}
			// Creditor settings are loaded only with the financial entries permission, which also
			// decides whether the invoicing box and the creditor save happen.
			if (Access.Permissions.FinancialEntries)
			{
				_creditor = await Creditor.LoadAsync(SupplierId);
				(_category, _inheritTerm, _termId, _inheritCurrency, _currencyId) = (
					_creditor.Category, _creditor.InheritPaymentTerm, _creditor.PaymentTermId,
					_creditor.InheritCurrency, _creditor.CurrencyId);
			}
			// Fetches the rows of the opening tab, so the first tab is filled without a click.
			await ShowTabAsync(_tab);
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			// Reports everything except running out of memory, which is left to propagate.
			_error = Errors.Report(ex);
		}
	}

	/// <summary>The value of a text box as typed.</summary>
	private static string? Text(ChangeEventArgs e) => e.Value?.ToString();

	/// <summary>A pick from one of Sapera's own lists: the record the user chose, or none.</summary>
	private static string? Choice(ChangeEventArgs e)
	{
		// Blank text from the empty option becomes null, and any other value passes through as it
		// is.
		var text = e.Value?.ToString();

		return string.IsNullOrEmpty(text) ? null : text;
	}

	/// <summary>
	/// A numeric value means a specific pick; empty or non-numeric means inherit. For example, "7"
	/// gives (false, 7) and "" gives (true, null).
	/// </summary>
	private static (bool Inherit, int? Id) IdChoice(ChangeEventArgs e) =>
		int.TryParse(e.Value?.ToString(), out var id) ? (false, id) : (true, null);

	/// <summary>
	/// The null-forgiving operator relies on the text boxes being rendered only while _edit is set.
	/// </summary>
	private void Change(Func<SupplierCardData, SupplierCardData> change) => _edit = change(_edit!);

	private async Task ShowTabAsync(string tab)
	{
		// The tab is switched before the fetch, so the tab button highlights at once even if the
		// fetch later fails.
		_tab = tab;
		try
		{
			switch (tab)
			{
				case "ActorFinancialEntreis":
					// ??= fetches only while the list is null. A failed fetch leaves it null, so
					// the next click on the tab tries again.
					_entries ??= await CustomerList.EntriesAsync(SupplierId);
					break;
				case "PurchaseOrders":
					// Orders and receipts are mapped into the shared HomeListRow shape, with null
					// for the columns these rows do not carry.
					_orders ??= (await SupplierList.PurchaseOrdersAsync(SupplierId))
						.Select(it => new HomeListRow(it.Id, it.Identifier, it.Party, null, it.Date, null, it.Total, it.State)).ToList();
					break;
				case "PurchaseDeliveries":
					_receipts ??= (await SupplierList.ReceiptsAsync(SupplierId))
						.Select(it => new HomeListRow(it.Id, it.Identifier, it.Party, null, it.Date, null, it.Total, it.State)).ToList();
					break;
				case "Tasks":
					_tasks ??= await TaskList.CustomerTasksAsync(SupplierId);
					break;
				case "SupplierDiscounts":
					_discounts ??= await Lists.SupplierDiscountsAsync(SupplierId);
					break;
				case "SupplierSentEmails":
					_mails ??= await Lists.CustomerMailsAsync(SupplierId);
					break;
				case "Surveys":
					_surveys ??= await Lists.CustomerSurveysAsync(SupplierId);
					break;
				case "PurchaseInvoices":
					// Invoice rows take the loaded supplier's name as party, use the supplier
					// reference or else the subject, and turn the state into a display name.
					_invoices ??= (await SupplierList.InvoicesAsync(SupplierId, false))
						.Select(it => new HomeListRow(it.Id, it.Identifier, _loaded?.Name,
							it.SupplierReference ?? it.Subject, it.InvoiceDate, it.PaymentDate, it.Total,
							Documents.PurchaseStateName(it.State))).ToList();
					break;
				// "EntityNotes", "ActorAttachments" and "SupplierInventoryEntries" need no
				// fetch of their own: the notes and attachments panels and the stock
				// history load what they show themselves.
			}
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			_error = Errors.Report(ex);
		}
	}

	private async Task SaveAsync()
	{
		// Saving needs both the loaded card and the edited copy; the save button is disabled in
		// the same case.
		if (_loaded is null || _edit is null) return;
		_saving = true;
		// Clears any earlier error so a retry starts clean.
		_error = null;
		try
		{
			// The store gets the card both as loaded and as edited.
			await Cards.SaveAsync(_loaded, _edit);
			// The creditor settings are saved on their own, given as they were loaded
			// and as they now stand on the card.
			if (_creditor is not null)
			{
				// The creditor settings go in as loaded and as a copy carrying the page's current
				// picks.
				await Creditor.SaveAsync(SupplierId, _creditor, _creditor with
				{
					Category = _category,
					InheritPaymentTerm = _inheritTerm,
					PaymentTermId = _termId,
					InheritCurrency = _inheritCurrency,
					CurrencyId = _currencyId,
				});
			}
			// OnSaved runs before OnClose, so the host can reload its list before the card closes.
			await OnSaved.InvokeAsync();
			await OnClose.InvokeAsync();
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			// On failure the page stays open with the edits intact, and the error shows above the
			// fields.
			_error = Errors.Report(ex);
		}
		finally
		{
			// Runs after success or failure, so the save button is always enabled again.
			_saving = false;
		}
	}
}
