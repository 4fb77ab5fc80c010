/*
 * Shows a modal customer picker with two modes, searching existing customers or creating a new
 * one, and reports the chosen or created customer through OnSelected. Each keystroke in the search
 * box runs a local search at once and, for longer queries while logged in, a delayed search
 * through Editing.CustomersAsync whose hits are appended. The shared _saperaDelay token source
 * ties these together: each new keystroke cancels the pending remote search, so only the latest
 * query can change the list. Creation prefills name or phone from the query, loads debtor
 * categories when online, and builds the customer through Customers.Create. For company customers
 * (kind 2), a CvrSearch pick or a typed number fills the company fields through FromCvr.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public class CustomerDialog : ComponentBase, IDisposable
{
	[Inject] CvrLookup Cvr { get; set; } = default!;
	[Inject] CustomerDebtorSettings DebtorSettings { get; set; } = default!;
	[Inject] Orders.OrderEditing Editing { get; set; } = default!;
	[Inject] DebtorCategories Categories { get; set; } = default!;
	[Inject] RegisterAccess Access { get; set; } = default!;
	[Inject] CustomerDirectory Customers { get; set; } = default!;
	[Inject] Shared.Components.UiErrors Errors { get; set; } = default!;
	[Inject] Texts T { get; set; } = default!;
	/// <summary>
	/// Raw search text as typed; it is trimmed wherever it is used, both for searching and for
	/// prefilling the create form.
	/// </summary>
	string _query = "";
	/// <summary>
	/// Customers currently listed: local hits first, then any appended remote hits that are not
	/// already present.
	/// </summary>
	IReadOnlyList<CustomerInfo> _results = [];

	/// <summary>Åbn direkte i opret-tilstand (1 = privat, 2 = firma).</summary>
	[Parameter] public int? CreateKind { get; set; }
	[Parameter, EditorRequired] public EventCallback<CustomerInfo> OnSelected { get; set; }
	[Parameter, EditorRequired] public EventCallback OnClose { get; set; }

	/// <summary>
	/// Chooses between BuildSearch and BuildCreate, and while true it stops an overlay click from
	/// closing the dialog.
	/// </summary>
	bool _creating;
	/// <summary>
	/// 1 is a private customer and 2 a company; it selects the headings and labels, whether the
	/// company fields are shown, and which values Create passes on.
	/// </summary>
	int _kind = 1;
	string _name = "";
	string _cvr = null;
	string _phone = "";
	string _email = "";
	string _address = null;
	string _postalCode = null;
	string _city = null;
	/// <summary>
	/// Token source for the remote search that is waiting or running. Each SearchAsync call
	/// replaces it, and Dispose cancels it.
	/// </summary>
	CancellationTokenSource _saperaDelay;
	/// <summary>
	/// True while a remote search is outstanding; it shows the searching notice and hides the
	/// no-match message.
	/// </summary>
	bool _searchingSapera;

	/// <summary>
	/// Null means the categories are unknown, for example offline, so no category selector is shown
	/// and none is required.
	/// </summary>
	IReadOnlyList<DebtorChoice> _categories = null;
	string _category = null;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay");
		// An overlay click closes the dialog only in search mode, so a half-filled create form is
		// not lost by a stray click.
		builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _creating ? Task.CompletedTask : OnClose.InvokeAsync()));
		builder.OpenElement(3, "div");
		builder.AddAttribute(4, "class", "pos-dialog pos-customer-dialog");
		// Stops clicks inside the dialog from bubbling to the overlay's close handler.
		builder.AddEventStopPropagationAttribute(5, "onclick", true);
		if (!_creating)
			BuildSearch(builder);
		else
			BuildCreate(builder);
		builder.CloseElement();
		builder.CloseElement();
	}

	void BuildSearch(RenderTreeBuilder builder)
	{
		builder.OpenElement(6, "div");
		builder.AddAttribute(7, "class", "pos-dialog-head");
		builder.OpenElement(8, "h2");
		builder.AddContent(9, T["Vælg kunde"]);
		builder.CloseElement();
		builder.AddMarkupContent(10, " ");
		builder.OpenElement(11, "button");
		builder.AddAttribute(12, "class", "pos-link");
		builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => StartCreate(1)));
		builder.AddContent(14, T["Opret privatkunde"]);
		builder.CloseElement();
		builder.AddMarkupContent(15, " ");
		builder.OpenElement(16, "button");
		builder.AddAttribute(17, "class", "pos-link");
		builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => StartCreate(2)));
		builder.AddContent(19, T["Opret firmakunde"]);
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(20, " ");

		builder.OpenElement(21, "input");
		builder.AddAttribute(22, "class", "pos-field pos-search-input");
		builder.AddAttribute(23, "data-hotkey", "Alt+S");
		builder.AddAttribute(24, "placeholder", T["Søg på navn, telefon eller mail"]);
		builder.AddAttribute(25, "autocomplete", "off");
		builder.AddAttribute(26, "autofocus");
		builder.AddAttribute(27, "value", BindConverter.FormatValue(_query));
		// Each keystroke stores the text and runs SearchAsync, rather than waiting for a change
		// event.
		builder.AddAttribute(28, "oninput", EventCallback.Factory.CreateBinder(this, value =>
		{
			_query = value;
			return SearchAsync();
		}, _query));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.AddMarkupContent(29, " ");

		builder.OpenElement(30, "div");
		builder.AddAttribute(31, "class", "pos-customer-list");
		foreach (var customer in _results)
		{
			builder.OpenElement(32, "button");
			builder.AddAttribute(33, "class", "pos-customer");
			// The lambda captures the customer of this iteration, so each button reports its own
			// row.
			builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnSelected.InvokeAsync(customer)));
			builder.OpenElement(35, "span");
			builder.AddAttribute(36, "class", "pos-customer-name");
			builder.AddContent(37, customer.Name);
			if (customer.IsCreatedOnDevice)
			{
				builder.OpenElement(38, "span");
				builder.AddAttribute(39, "class", "pos-tag pos-tag-new");
				builder.AddContent(40, T["Oprettet her"]);
				builder.CloseElement();
			}
			// CategoryName gives null for a missing or predefined category, so the tag is only
			// drawn for user-defined codes.
			if (CategoryName(customer.DebtorCategory) is { } category)
			{
				builder.OpenElement(41, "span");
				builder.AddAttribute(42, "class", "pos-tag");
				builder.AddContent(43, category);
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.AddMarkupContent(44, " ");
			builder.OpenElement(45, "span");
			builder.AddAttribute(46, "class", "pos-customer-meta");
			// Blank parts are skipped. For example, phone "12345678", an empty email and city
			// "Aarhus" give "12345678 · Aarhus".
			builder.AddContent(47, string.Join(" · ", new[] { customer.Phone, customer.Email, customer.City }.Where(it => !string.IsNullOrWhiteSpace(it))));
			builder.CloseElement();
			// The balance is shown only when it is known and non-zero.
			if (customer.Balance is { } balance && balance != 0)
			{
				builder.OpenElement(48, "span");
				builder.AddAttribute(49, "class", "pos-customer-balance");
				builder.AddContent(50, T.Format("Saldo {0}", balance.ToString("N2")));
				builder.CloseElement();
			}
			builder.CloseElement();
		}

		if (_searchingSapera)
		{
			builder.OpenElement(51, "div");
			builder.AddAttribute(52, "class", "pos-muted");
			builder.AddContent(53, T["Søger også i Sapera …"]);
			builder.CloseElement();
		}
		else if (_query.Trim().Length >= 2 && _results.Count == 0)
		{
			builder.OpenElement(54, "div");
			builder.AddAttribute(55, "class", "pos-message");
			builder.AddContent(56, T["Ingen kunder matcher. Du kan oprette kunden her på kassen."]);
			builder.CloseElement();
		}
		builder.CloseElement();
	}

	void BuildCreate(RenderTreeBuilder builder)
	{
		builder.OpenElement(57, "h2");
		builder.AddContent(58, _kind == 1 ? T["Opret privatkunde"] : T["Opret firmakunde"]);
		builder.CloseElement();
		builder.AddMarkupContent(59, " ");

		builder.OpenElement(60, "label");
		builder.AddAttribute(61, "class", "pos-label");
		builder.AddContent(62, _kind == 1 ? T["Navn"] : T["Firmanavn"]);
		builder.OpenElement(63, "input");
		builder.AddAttribute(64, "data-scan", "field");
		builder.AddAttribute(65, "class", "pos-field customer-create-name");
		builder.AddAttribute(66, "autofocus");
		builder.AddAttribute(67, "value", BindConverter.FormatValue(_name));
		// The name binds on every keystroke so that the disabled state of the create button and
		// the Name passed to CvrSearch follow it live. The other fields bind only on change.
		builder.AddAttribute(68, "oninput", EventCallback.Factory.CreateBinder(this, value => _name = value, _name));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.CloseElement();

		if (_kind == 2)
		{
			// CvrSearch gets the current name, and a company picked in it is merged into the form
			// through FromCvr.
			builder.OpenComponent<CvrSearch>(69);
			builder.AddComponentParameter(70, "Name", _name);
			builder.AddComponentParameter(71, "OnPicked", EventCallback.Factory.Create<CvrCompany>(this, FromCvr));
			builder.CloseComponent();
			builder.AddMarkupContent(72, " ");

			builder.OpenElement(73, "label");
			builder.AddAttribute(74, "class", "pos-label");
			builder.AddContent(75, T["CVR"]);
			builder.OpenElement(76, "input");
			builder.AddAttribute(77, "data-scan", "field");
			builder.AddAttribute(78, "class", "pos-field customer-create-cvr");
			// This field is not two-way bound. Its changes go through CvrTypedAsync, which trims
			// the value and may fill the other fields.
			builder.AddAttribute(79, "value", _cvr);
			builder.AddAttribute(80, "inputmode", "numeric");
			builder.AddAttribute(81, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, CvrTypedAsync));
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(82, " ");

			builder.OpenElement(83, "label");
			builder.AddAttribute(84, "class", "pos-label");
			builder.AddContent(85, T["Adresse"]);
			builder.OpenElement(86, "input");
			builder.AddAttribute(87, "data-scan", "field");
			builder.AddAttribute(88, "class", "pos-field customer-create-address");
			builder.AddAttribute(89, "value", BindConverter.FormatValue(_address));
			builder.AddAttribute(90, "onchange", EventCallback.Factory.CreateBinder(this, value => _address = value, _address));
			builder.SetUpdatesAttributeName("value");
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(91, " ");

			builder.OpenElement(92, "div");
			builder.AddAttribute(93, "class", "pos-customer-card-row");
			builder.OpenElement(94, "label");
			builder.AddAttribute(95, "class", "pos-label");
			builder.AddContent(96, T["Postnr."]);
			builder.OpenElement(97, "input");
			builder.AddAttribute(98, "data-scan", "field");
			builder.AddAttribute(99, "class", "pos-field customer-create-postal");
			builder.AddAttribute(100, "inputmode", "numeric");
			builder.AddAttribute(101, "value", BindConverter.FormatValue(_postalCode));
			builder.AddAttribute(102, "onchange", EventCallback.Factory.CreateBinder(this, value => _postalCode = value, _postalCode));
			builder.SetUpdatesAttributeName("value");
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(103, " ");
			builder.OpenElement(104, "label");
			builder.AddAttribute(105, "class", "pos-label");
			builder.AddContent(106, T["By"]);
			builder.OpenElement(107, "input");
			builder.AddAttribute(108, "data-scan", "field");
			builder.AddAttribute(109, "class", "pos-field customer-create-city");
			builder.AddAttribute(110, "value", BindConverter.FormatValue(_city));
			builder.AddAttribute(111, "onchange", EventCallback.Factory.CreateBinder(this, value => _city = value, _city));
			builder.SetUpdatesAttributeName("value");
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
		}

		builder.OpenElement(112, "label");
		builder.AddAttribute(113, "class", "pos-label");
		builder.AddContent(114, T["Telefon"]);
		builder.OpenElement(115, "input");
		builder.AddAttribute(116, "data-scan", "field");
		builder.AddAttribute(117, "class", "pos-field");
		builder.AddAttribute(118, "inputmode", "tel");
		builder.AddAttribute(119, "value", BindConverter.FormatValue(_phone));
		builder.AddAttribute(120, "onchange", EventCallback.Factory.CreateBinder(this, value => _phone = value, _phone));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(121, " ");

		builder.OpenElement(122, "label");
		builder.AddAttribute(123, "class", "pos-label");
		builder.AddContent(124, T["Mail"]);
		builder.OpenElement(125, "input");
		builder.AddAttribute(126, "data-scan", "field");
		builder.AddAttribute(127, "class", "pos-field");
		builder.AddAttribute(128, "inputmode", "email");
		builder.AddAttribute(129, "value", BindConverter.FormatValue(_email));
		builder.AddAttribute(130, "onchange", EventCallback.Factory.CreateBinder(this, value => _email = value, _email));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.CloseElement();

		if (_categories is { Count: > 0 } categories)
		{
			builder.OpenElement(131, "label");
			// The label is marked as missing while no category has been chosen.
			builder.AddAttribute(132, "class", "pos-label " + (_category is null ? "customer-field-missing" : ""));
			builder.AddContent(133, T["Kundekategori"]);
			builder.AddMarkupContent(134, " *");
			builder.OpenElement(135, "select");
			builder.AddAttribute(136, "class", "pos-field customer-create-category");
			// The empty "Vælg" option maps back to null, so picking it again blocks creation once
			// more.
			builder.AddAttribute(137, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => _category = string.IsNullOrEmpty(e.Value?.ToString()) ? null : e.Value?.ToString()));
			builder.OpenElement(138, "option");
			builder.AddAttribute(139, "value");
			builder.AddAttribute(140, "selected", _category is null);
			builder.AddContent(141, T["Vælg"]);
			builder.CloseElement();
			foreach (var category in categories)
			{
				builder.OpenElement(142, "option");
				builder.AddAttribute(143, "value", category.SystemName);
				builder.AddAttribute(144, "selected", _category == category.SystemName);
				builder.AddContent(145, category.Name);
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.CloseElement();
		}

		builder.OpenElement(146, "p");
		builder.AddAttribute(147, "class", "pos-hint");
		builder.AddContent(148, T["Kunden oprettes på kassen og sendes til Sapera ved næste synkronisering."]);
		builder.CloseElement();
		builder.AddMarkupContent(149, " ");

		builder.OpenElement(150, "div");
		builder.AddAttribute(151, "class", "pos-actions");
		builder.OpenElement(152, "button");
		builder.AddAttribute(153, "class", "pos-secondary");
		// Going back only leaves create mode. The query and results stay, and StartCreate resets
		// the name, phone and category on the next entry.
		builder.AddAttribute(154, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _creating = false));
		builder.AddContent(155, T["Tilbage"]);
		builder.CloseElement();
		builder.AddMarkupContent(156, " ");
		builder.OpenElement(157, "button");
		builder.AddAttribute(158, "class", "pos-primary");
		// Creation needs a non-blank name and, when categories were loaded, a chosen category.
		builder.AddAttribute(159, "disabled", string.IsNullOrWhiteSpace(_name) || (_categories is { Count: > 0 } && _category is null));
		builder.AddAttribute(160, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Create));
		builder.AddContent(161, T["Opret og vælg"]);
		builder.CloseElement();
		builder.CloseElement();
	}

	protected override async Task OnInitializedAsync()
	{
		// When opened straight into create mode the query is still empty, so both name and phone
		// start blank.
		if (CreateKind is { } kind)
			await StartCreate(kind);
	}

	public void Dispose()
	{
		// Cancelling before disposing lets a SearchAsync that is still awaiting see cancellation
		// and leave the state alone.
		_saperaDelay?.Cancel();
		_saperaDelay?.Dispose();
	}

	async Task SearchAsync()
	{
		// Cancelling the previous call's token makes that call, when it resumes, return without
		// touching _results or the searching flag.
		_saperaDelay?.Cancel();
		_saperaDelay?.Dispose();
		_saperaDelay = null;
		_searchingSapera = false;

		var query = _query.Trim();
		// Local search needs at least two trimmed characters and returns at most 30 customers. A
		// shorter query clears the list.
		_results = query.Length < 2 ? [] : Customers.Search(query, 30);

		// Først når skrivningen har ro spørges Sapera også.
		if (query.Length < 3 || !Access.IsLoggedIn)
			return;
		// The token source is also kept in a local variable because a newer call may replace the
		// field. Every later check uses this call's own token.
		var delay = _saperaDelay = new CancellationTokenSource();
		try
		{
			// Lokalt først: de indtastede tegn må ikke fryse skærmen mens Sapera svarer.
			await Task.Delay(400, delay.Token);
			// The UI is refreshed here so the searching notice appears during the remote wait.
			_searchingSapera = true;
			StateHasChanged();
			var saperaCustomers = await Editing.CustomersAsync(query);
			// CustomersAsync is not given the token, so staleness is checked after it returns and
			// an outdated response is dropped.
			if (delay.IsCancellationRequested)
				return;
			// Remote hits are appended only when their id is not among the local ids. For example,
			// local ids {A, null} and remote {A, B} add just B. Local entries without an id never
			// block a remote hit.
			var known = _results.Where(it => it.Id is not null).Select(it => it.Id).ToHashSet();
			_results = [.. _results, .. saperaCustomers.Where(it => !known.Contains(it.Id))];
		}
		catch (OperationCanceledException) { }
		catch (Exception e) when (e is not OutOfMemoryException) { Errors.Log(e); }
		finally
		{
			// Only the current call clears the flag. A newer call has already reset it and may
			// have set it again for its own search.
			if (!delay.IsCancellationRequested)
				_searchingSapera = false;
		}
	}

	async Task StartCreate(int kind)
	{
		_kind = kind;
		// A query containing any letter becomes the name, otherwise it becomes the phone. "Jensen"
		// gives the name "Jensen", "12 34 56 78" gives that phone number, and an empty query
		// leaves both blank.
		_name = _query.Trim().Any(char.IsLetter) ? _query.Trim() : "";
		_phone = _query.Trim().Any(char.IsLetter) ? "" : _query.Trim();
		// Forrige oprettelses kategori og kartotek hører ikke med til den næste.
		_categories = null;
		_category = null;
		_creating = true;
		// Offline the categories stay null, so the selector is hidden and not required.
		if (!Access.IsOnline)
			return;
		try
		{
			var (known, rows) = await DebtorSettings.ForNewCustomerAsync();
			// When the settings report the categories as unknown, this falls back to null, with
			// the same effect as offline.
			_categories = known ? rows : null;
		}
		catch (Exception e) when (e is not OutOfMemoryException) { Errors.Log(e); }
	}

	async Task Create()
	{
		// The company fields are passed only for kind 2, so values left from an earlier company
		// form never reach a private customer.
		var customer = Customers.Create(_name, _kind, _phone, _email,
			debtorCategory: _category,
			cvr: _kind == 2 ? _cvr : null,
			address: _kind == 2 ? _address : null,
			postalCode: _kind == 2 ? _postalCode : null,
			city: _kind == 2 ? _city : null);
		// The new customer goes to the parent the same way as a customer picked from the list.
		await OnSelected.InvokeAsync(customer);
	}

	// === Firmaoplysninger ===

	void FromCvr(CvrCompany company)
	{
		// The company name replaces the typed one unless it is null. Phone and email are filled
		// only when they are still blank, so values already entered are kept.
		_name = company.Name ?? _name;
		_cvr = company.Cvr;
		_phone = string.IsNullOrWhiteSpace(_phone) ? company.Phone ?? "" : _phone;
		_email = string.IsNullOrWhiteSpace(_email) ? company.Email ?? "" : _email;
		// En tom Virk-adresse må ikke viskes ud over en allerede indført adresse.
		var address = company.Address ?? _address;
		var postalCode = company.PostalCode ?? _postalCode;
		var city = company.City ?? _city;
		_address = address;
		_postalCode = postalCode;
		_city = city;
	}

	async Task CvrTypedAsync(ChangeEventArgs e)
	{
		// The value is trimmed, and a missing value gives null.
		_cvr = e.Value?.ToString()?.Trim();
		// A lookup happens only for a value that IsCvrNumber accepts and when the lookup is
		// enabled. Otherwise the number is just stored.
		if (!CvrLookup.IsCvrNumber(_cvr) || !await Cvr.IsEnabledAsync())
			return;
		try
		{
			// A null result leaves the form unchanged. Failures are logged rather than thrown, so
			// the typed number is kept.
			if (await Cvr.CompanyAsync(_cvr) is { } company)
				FromCvr(company);
		}
		catch (Exception ex) when (ex is not OutOfMemoryException) { Errors.Log(ex); }
	}

	/// <summary>"Standard"/"1" vises ikke (de foruddefinerede): kun brugerdefinerede koder slås op.</summary>
	string CategoryName(string systemName) =>
		systemName is null or "1" or "Standard" ? null : Categories.Name(systemName);
}
