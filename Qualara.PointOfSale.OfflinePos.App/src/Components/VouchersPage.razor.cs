/*
 * Shows either gift cards or refund coupons, depending on List, in a data grid with a number
 * search. One row can be opened into a side card that shows its withdrawals and offers withdrawal
 * and, for gift cards, sell, block and unblock actions. OnParametersSetAsync clears the selection,
 * loads gift-card types, builds the columns and loads the rows. A grid change reloads only when
 * the chosen type ids differ from the last loaded set. Every server call goes through RunAsync,
 * which tracks _busy and turns exceptions into _error, and each action ends in ReloadAsync so the
 * card and the grid show the same data.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>Gavekort og tilgodesedler i én grid.</summary>
public class VouchersPage : ComponentBase
{
	/// <summary>
	/// Fixed culture for the grid's texts, so dates and N2 amounts look the same on every machine;
	/// the card's own N2 values further down use the current culture instead.
	/// </summary>
	static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

	[Inject] OnlineVouchers Vouchers { get; set; } = null!;
	[Inject] UiErrors Errors { get; set; } = null!;
	[Inject] Texts T { get; set; } = null!;
	/// <summary>
	/// Drives the title, grid name, column set, which actions are rendered and what CanWithdraw
	/// allows, so changing it must go through OnParametersSetAsync to rebuild the columns.
	/// </summary>
	[Parameter, EditorRequired] public VoucherList List { get; set; }

	string Title => List == VoucherList.GiftCards ? T["Gavekort"] : T["Tilgodesedler"];
	/// <summary>Hver liste har sin egen grid-konfiguration.</summary>
	private string GridName => List == VoucherList.GiftCards ? "pos_gift_cards" : "pos_refund_coupons";

	/// <summary>
	/// Bound to the search input and passed to ListAsync unchanged, null included.
	/// </summary>
	string? _search;
	/// <summary>
	/// Null until a load succeeds, and while null the page shows «Henter …» instead of the grid; a
	/// failed load leaves the previous value in place.
	/// </summary>
	IReadOnlyList<VoucherRow>? _rows;
	IReadOnlyList<GridColumn<VoucherRow>> _columns = Array.Empty<GridColumn<VoucherRow>>();
	IReadOnlyList<NamedItem> _types = Array.Empty<NamedItem>();
	/// <summary>
	/// The opened voucher; its Id highlights the grid row and is the target of every action, which
	/// is why those actions use it with the null-forgiving operator.
	/// </summary>
	VoucherRow? _chosen;
	/// <summary>
	/// A null amount makes _amount &gt; 0 false, so the submit button stays disabled for null, zero
	/// and negative input.
	/// </summary>
	decimal? _amount;
	string? _description;
	bool _busy;
	/// <summary>
	/// Id of the gift card waiting for a second click on discard; only the card with this id shows
	/// the confirm buttons.
	/// </summary>
	int? _confirmDiscard;
	/// <summary>
	/// Cleared at the start of every RunAsync, while _message is only replaced, so a success
	/// message stays visible through later calls.
	/// </summary>
	string? _error;
	string? _message;
	/// <summary>
	/// Last state reported by the grid; null until the first change, which ChosenTypeIds treats as
	/// no type filter.
	/// </summary>
	GridState? _grid;
	/// <summary>
	/// Type key of the last LoadAsync, compared in GridChangedAsync so that only type-filter
	/// changes trigger a server reload.
	/// </summary>
	string? _loadedTypes;

	/// <summary>
	/// Hand-written render tree; each sequence number belongs to one source position and is used by
	/// Blazor's diffing, so new elements need new constant numbers rather than reused or computed
	/// ones.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "section");
		builder.AddAttribute(1, "class", "pos-page");
		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-page-head");
		builder.OpenElement(4, "h2");
		builder.AddContent(5, Title);
		builder.OpenComponent<HelpLink>(6);
		builder.AddComponentParameter(7, "Tag", ScreenHelp.Vouchers(List == VoucherList.GiftCards));
		builder.CloseComponent();
		builder.CloseElement();
		builder.AddMarkupContent(8, "\r\n\t\t");
		builder.OpenElement(9, "form");
		builder.AddAttribute(10, "class", "pos-line-edit");
		// Submitting the search form reloads the list from the server with the current _search and
		// type ids.
		builder.AddAttribute(11, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, LoadAsync));
		builder.OpenElement(12, "input");
		builder.AddAttribute(13, "class", "pos-field pos-search-input");
		builder.AddAttribute(14, "data-hotkey", "Alt+S");
		builder.AddAttribute(15, "placeholder", T["Nummer …"]);
		builder.AddAttribute(16, "autocomplete", "off");
		builder.AddAttribute(17, "data-scan", "field");
		builder.AddAttribute(18, "value", BindConverter.FormatValue(_search));
		builder.AddAttribute(19, "onchange", EventCallback.Factory.CreateBinder(this, value => _search = value, _search));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();

		if (_error is not null)
		{
			builder.OpenElement(20, "p");
			builder.AddAttribute(21, "class", "pos-error");
			builder.AddContent(22, _error);
			builder.CloseElement();
		}
		if (_message is not null)
		{
			builder.OpenElement(23, "p");
			builder.AddAttribute(24, "class", "pos-hint");
			builder.AddContent(25, _message);
			builder.CloseElement();
		}

		builder.OpenElement(26, "div");
		// The extra class switches the layout to make room for the card only while a voucher is
		// open.
		builder.AddAttribute(27, "class", "pos-products " + (_chosen is not null ? "pos-products-open" : ""));
		builder.OpenElement(28, "div");
		builder.AddAttribute(29, "class", "pos-products-list");
		if (_rows is null)
		{
			builder.OpenElement(30, "p");
			builder.AddAttribute(31, "class", "pos-muted");
			builder.AddContent(32, T["Henter …"]);
			builder.CloseElement();
		}
		else
		{
			builder.OpenComponent<DataGrid<VoucherRow>>(33);
			builder.AddComponentParameter(34, "Name", GridName);
			builder.AddComponentParameter(35, "Columns", _columns);
			builder.AddComponentParameter(36, "Rows", _rows);
			builder.AddComponentParameter(37, "OnStateChanged", EventCallback.Factory.Create<GridState>(this, GridChangedAsync));
			// Rows are compared by Id, not by reference, so the highlight survives a reload that
			// returns new row objects.
			builder.AddComponentParameter(38, "RowClass", (Func<VoucherRow, string>)(it => it.Id == _chosen?.Id ? "grid-row-on pos-voucher-row" : "pos-voucher-row"));
			// Clicking a row fetches the voucher by id instead of reusing the row object; if the
			// fetch fails, _chosen keeps whatever was open before.
			builder.AddComponentParameter(39, "OnRowClick", EventCallback.Factory.Create<VoucherRow>(this, row => OpenAsync(row.Id)));
			builder.CloseComponent();
		}
		builder.CloseElement();
		builder.AddMarkupContent(40, "\r\n\r\n\t\t");

		builder.OpenElement(41, "div");
		builder.AddAttribute(42, "class", "pos-product-card");
		// Copied to a local so the discard lambda further down captures this card's Id instead of
		// reading _chosen when it is clicked.
		VoucherRow? card = _chosen;
		if (card is not null)
		{
			builder.OpenElement(43, "button");
			builder.AddAttribute(44, "class", "pos-link pos-card-close");
			builder.AddAttribute(45, "title", T["Luk"]);
			// Closing only clears the selection; the entered amount and description stay for the
			// next card.
			builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _chosen = null));
			builder.OpenComponent<Icon>(47);
			builder.AddComponentParameter(48, "Name", "x");
			builder.CloseComponent();
			builder.CloseElement();
			builder.AddMarkupContent(49, "\r\n\t\t\t\t");

			builder.OpenElement(50, "div");
			builder.AddAttribute(51, "class", "pos-page-head");
			builder.OpenElement(52, "h3");
			builder.AddContent(53, card.Identifier);
			builder.AddContent(54, " ");
			builder.OpenElement(55, "span");
			builder.AddAttribute(56, "class", "pos-muted");
			builder.AddMarkupContent(57, "· ");
			builder.AddContent(58, card.Status);
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(59, "\r\n\t\t\t\t");

			builder.OpenElement(60, "div");
			builder.AddAttribute(61, "class", "pos-card-section");
			builder.OpenElement(62, "div");
			builder.AddAttribute(63, "class", "pos-sum-row");
			builder.OpenElement(64, "span");
			builder.AddContent(65, T["Beløb"]);
			builder.CloseElement();
			builder.OpenElement(66, "span");
			builder.AddContent(67, card.Amount.ToString("N2"));
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(68, "\r\n\t\t\t\t\t");
			builder.OpenElement(69, "div");
			builder.AddAttribute(70, "class", "pos-sum-row");
			builder.OpenElement(71, "span");
			builder.AddContent(72, T["Restbeløb"]);
			builder.CloseElement();
			builder.OpenElement(73, "strong");
			builder.AddContent(74, card.Remaining.ToString("N2"));
			builder.CloseElement();
			builder.CloseElement();
			// The type and sold rows appear only when the voucher has a type name, and a missing
			// sale date shows «Ikke solgt».
			if (card.TypeName is not null)
			{
				builder.OpenElement(75, "div");
				builder.AddAttribute(76, "class", "pos-sum-row");
				builder.OpenElement(77, "span");
				builder.AddContent(78, T["Type"]);
				builder.CloseElement();
				builder.OpenElement(79, "span");
				builder.AddContent(80, card.TypeName);
				builder.CloseElement();
				builder.CloseElement();
				builder.AddMarkupContent(81, "\r\n\t\t\t\t\t\t");
				builder.OpenElement(82, "div");
				builder.AddAttribute(83, "class", "pos-sum-row");
				builder.OpenElement(84, "span");
				builder.AddContent(85, T["Solgt"]);
				builder.CloseElement();
				builder.OpenElement(86, "span");
				builder.AddContent(87, card.SoldAt?.ToString("dd-MM-yyyy HH:mm") ?? T["Ikke solgt"]);
				builder.CloseElement();
				builder.CloseElement();
			}
			if (card.Description is not null)
			{
				builder.OpenElement(88, "div");
				builder.AddAttribute(89, "class", "pos-sum-row");
				builder.OpenElement(90, "span");
				builder.AddContent(91, T["Beskrivelse"]);
				builder.CloseElement();
				builder.OpenElement(92, "span");
				builder.AddContent(93, card.Description);
				builder.CloseElement();
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.AddMarkupContent(94, "\r\n\t\t\t\t");

			builder.OpenElement(95, "div");
			builder.AddAttribute(96, "class", "pos-card-section");
			builder.OpenElement(97, "h4");
			builder.AddContent(98, T["Hævninger"]);
			builder.CloseElement();
			// With no withdrawals the notice is shown and the loop below adds nothing.
			if (card.Withdraws.Count == 0)
			{
				builder.OpenElement(99, "p");
				builder.AddAttribute(100, "class", "pos-muted");
				builder.AddContent(101, T["Ingen hævninger."]);
				builder.CloseElement();
			}
			foreach (var withdraw in card.Withdraws)
			{
				builder.OpenElement(102, "div");
				builder.AddAttribute(103, "class", "pos-sum-row");
				builder.OpenElement(104, "span");
				builder.AddContent(105, withdraw.At?.ToString("dd-MM-yyyy HH:mm"));
				builder.AddMarkupContent(106, " · ");
				builder.AddContent(107, withdraw.Kind);
				// The separator is added only when a description exists, e.g. «12-03-2024 10:15 ·
				// Køb» without one.
				builder.AddContent(108, withdraw.Description is { } text ? " · " + text : "");
				builder.CloseElement();
				builder.OpenElement(109, "span");
				builder.AddContent(110, withdraw.Amount.ToString("N2"));
				builder.CloseElement();
				builder.CloseElement();
			}
			builder.CloseElement();

			// The withdrawal form is rendered only when CanWithdraw allows it, so WithdrawAsync
			// can assume an open card.
			if (CanWithdraw(card))
			{
				builder.OpenElement(111, "form");
				builder.AddAttribute(112, "class", "pos-card-section");
				builder.AddAttribute(113, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, WithdrawAsync));
				builder.OpenElement(114, "h4");
				builder.AddContent(115, T["Registrér hævning"]);
				builder.CloseElement();
				builder.AddMarkupContent(116, "\r\n\t\t\t\t\t\t");
				builder.OpenComponent<AmountInput>(117);
				builder.AddComponentParameter(118, "Value", _amount);
				builder.AddComponentParameter(119, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, value => _amount = value));
				builder.CloseComponent();
				builder.AddMarkupContent(120, "\r\n\t\t\t\t\t\t");
				builder.OpenElement(121, "input");
				builder.AddAttribute(122, "class", "pos-field");
				builder.AddAttribute(123, "placeholder", T["Beskrivelse"]);
				builder.AddAttribute(124, "autocomplete", "off");
				builder.AddAttribute(125, "data-scan", "field");
				builder.AddAttribute(126, "value", BindConverter.FormatValue(_description));
				builder.AddAttribute(127, "onchange", EventCallback.Factory.CreateBinder(this, value => _description = value, _description));
				builder.SetUpdatesAttributeName("value");
				builder.CloseElement();
				builder.AddMarkupContent(128, "\r\n\t\t\t\t\t\t");
				builder.OpenElement(129, "button");
				builder.AddAttribute(130, "type", "submit");
				builder.AddAttribute(131, "class", "pos-secondary");
				builder.AddAttribute(132, "disabled", _busy || !(_amount > 0));
				builder.AddContent(133, T["Registrér"]);
				builder.CloseElement();
				builder.CloseElement();
			}

			// Sell, block and unblock exist only in the gift-card list; refund coupons get no
			// action row.
			if (List == VoucherList.GiftCards)
			{
				builder.OpenElement(134, "div");
				builder.AddAttribute(135, "class", "pos-actions");
				// Marking as sold is offered only for a card that is neither sold nor blocked.
				if (card.SoldAt is null && !card.IsDiscarded)
				{
					builder.OpenElement(136, "button");
					builder.AddAttribute(137, "class", "pos-secondary");
					builder.AddAttribute(138, "disabled", _busy);
					builder.AddAttribute(139, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ActAsync(Vouchers.MarkSoldAsync, T["Gavekortet er markeret som solgt."])));
					builder.AddContent(140, T["Marker som solgt"]);
					builder.CloseElement();
				}
				if (!card.IsDiscarded)
				{
					// Blocking takes two clicks: the first stores the card id in _confirmDiscard,
					// and the second runs DiscardAsync; «Nej» clears the id again.
					if (_confirmDiscard == card.Id)
					{
						builder.OpenElement(141, "span");
						builder.AddAttribute(142, "class", "pos-confirm-inline");
						builder.AddContent(143, T["Spær gavekortet? Det kan ikke bruges bagefter."]);
						builder.CloseElement();
						builder.AddMarkupContent(144, "\r\n\t\t\t\t\t\t\t\t");
						builder.OpenElement(145, "button");
						builder.AddAttribute(146, "class", "pos-danger voucher-discard-yes");
						builder.AddAttribute(147, "disabled", _busy);
						builder.AddAttribute(148, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ActAsync(Vouchers.DiscardAsync, T["Gavekortet er spærret."])));
						builder.AddContent(149, T["Ja, spær"]);
						builder.CloseElement();
						builder.AddMarkupContent(150, "\r\n\t\t\t\t\t\t\t\t");
						builder.OpenElement(151, "button");
						builder.AddAttribute(152, "class", "pos-secondary");
						builder.AddAttribute(153, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _confirmDiscard = null));
						builder.AddContent(154, T["Nej"]);
						builder.CloseElement();
					}
					else
					{
						builder.OpenElement(155, "button");
						builder.AddAttribute(156, "class", "pos-secondary voucher-discard");
						builder.AddAttribute(157, "disabled", _busy);
						builder.AddAttribute(158, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _confirmDiscard = card.Id));
						builder.AddContent(159, T["Spær"]);
						builder.CloseElement();
					}
				}
				else
				{
					builder.OpenElement(160, "button");
					builder.AddAttribute(161, "class", "pos-secondary");
					builder.AddAttribute(162, "disabled", _busy);
					// A blocked card shows only this button, which calls UndoDiscardAsync.
					builder.AddAttribute(163, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ActAsync(Vouchers.UndoDiscardAsync, T["Gavekortet er aktiveret igen."])));
					builder.AddContent(164, T["Aktivér"]);
					builder.CloseElement();
				}
				builder.CloseElement();
			}
		}
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>
	/// The columns depend on List and _types, so they must be built after the types are loaded. For
	/// gift cards the type column gets the distinct type names as options and is marked
	/// server-filtered only when types exist; for example, types {1 "A", 2 "A"} give the single
	/// option "A". Refund coupons get a description column instead, and the sold column starts
	/// hidden for them.
	/// </summary>
	IReadOnlyList<GridColumn<VoucherRow>> BuildColumns() => new[]
	{
		new GridColumn<VoucherRow> { Key = "identifier", Caption = T["Nummer"], Text = it => it.Identifier },
		// Typen kan være fritekst (gavekort med en fritekst-beskrivelse), så den er en Options-kolonne med værdierne fra stamdata.
		List == VoucherList.GiftCards
			? new GridColumn<VoucherRow> { Key = "typeDisplayName", Caption = T["Type"], Filter = GridFilterKind.Options, Text = it => it.TypeName ?? "", Options = _types.Count > 0 ? _types.Select(it => it.Name).Distinct().ToList() : null, IsServerFiltered = _types.Count > 0 }
			: new GridColumn<VoucherRow> { Key = "relatedEntityDescription", Caption = T["Beskrivelse"], Text = it => it.Description ?? "" },
		new GridColumn<VoucherRow> { Key = "state", Caption = T["Status"], Filter = GridFilterKind.Options, Text = it => it.Status, Status = it => new StatusMark(Tone(it)) },
		new GridColumn<VoucherRow> { Key = "createdAt", Caption = T["Oprettet"], Filter = GridFilterKind.DateRange, Text = it => it.CreatedAt.ToLocalTime().ToString("dd-MM-yyyy", Danish), Date = it => it.CreatedAt },
		new GridColumn<VoucherRow> { Key = "soldAt", Caption = T["Solgt"], Filter = GridFilterKind.DateRange, Text = it => it.SoldAt?.ToLocalTime().ToString("dd-MM-yyyy", Danish) ?? "", Date = it => it.SoldAt, InitiallyHidden = List != VoucherList.GiftCards },
		new GridColumn<VoucherRow> { Key = "amount", Caption = T["Beløb"], Filter = GridFilterKind.NumberRange, Text = it => it.Amount.ToString("N2", Danish), Number = it => it.Amount, Sum = true },
		new GridColumn<VoucherRow> { Key = "remainingAmount", Caption = T["Restbeløb"], Filter = GridFilterKind.NumberRange, Text = it => it.Remaining.ToString("N2", Danish), Number = it => it.Remaining, Sum = true }
	};

	/// <summary>
	/// The checks run in order, so a blocked card is "danger" even with nothing left; a typed card
	/// that is not sold and has money left is "warn", and everything else with money left is "ok".
	/// </summary>
	static string Tone(VoucherRow row)
	{
		if (row.IsDiscarded) return "danger";
		if (row.Remaining <= 0) return "done";
		return row.SoldAt is null && row.TypeName is not null ? "warn" : "ok";
	}

	/// <summary>
	/// Runs on every parameter change: the open card is closed so a card from the other list can't
	/// stay open, the types load before BuildColumns needs them, and then the rows load.
	/// </summary>
	protected override async Task OnParametersSetAsync()
	{
		_chosen = null;
		// Kun gavekort har typer i grid-filteret.
		_types = List == VoucherList.GiftCards ? await Vouchers.GiftCardTypesAsync() : Array.Empty<NamedItem>();
		_columns = BuildColumns();
		await LoadAsync();
	}

	/// <summary>Hvilke gavekort-typer bag stamdata filteret dækker — null betyder alle, så filteret springes helt over.</summary>
	IReadOnlyList<int>? ChosenTypeIds()
	{
		// Without loaded types (refund coupons, or an empty type list) no type filter is sent.
		if (_types.Count == 0) return null;
		// No grid state yet, or no option filter on the type column, also means no filter.
		var names = _grid?.Filters.GetValueOrDefault("typeDisplayName")?.Options;
		if (names is null) return null;
		// Names map to every id that carries them, so a name shared by two types selects both.
		var ids = _types.Where(it => names.Contains(it.Name)).Select(it => it.Id).ToList();
		// Udvalget var stalet og intet valgte mere findes — det må ikke blive til ingen filter, men til ikke at matche noget:
		// i den grid ville det heddet «alle» og vist hele listen.
		if (ids.Count == _types.Count) return null;
		// With types {1 A, 2 B, 3 C}, picking A and B gives [1,2], picking all three gives null,
		// and a selection matching none gives the sentinel [-1].
		return ids.Count == 0 ? [-1] : ids;
	}

	/// <summary>
	/// Turns the selection into a comparable string, e.g. [1,2] gives "1,2"; no filter gives an
	/// empty string.
	/// </summary>
	string TypeKey() => string.Join(",", ChosenTypeIds() ?? []);

	/// <summary>
	/// Every grid change is stored, but only a changed type selection reloads from the server;
	/// sorting and the other filters do not.
	/// </summary>
	private async Task GridChangedAsync(GridState state)
	{
		_grid = state;
		if (TypeKey() != _loadedTypes) await LoadAsync();
	}

	/// <summary>En hævning kan registreres på et gavekort som er solgt, og på en tilgodeseddel som endnu ikke er brugt.</summary>
	bool CanWithdraw(VoucherRow card) => !card.IsDiscarded && card.Remaining > 0 &&
		(List == VoucherList.RefundCoupons ? !card.HasWithdraws : card.SoldAt is not null && !(card.HasWithdraws && !card.IsMultipleWithdrawsAllowed));

	private Task LoadAsync() => RunAsync(async () =>
	{
		// The key is saved before the fetch, so grid changes that arrive during the await are
		// compared against the selection being loaded.
		_loadedTypes = TypeKey();
		_rows = await Vouchers.ListAsync(List, _search, ChosenTypeIds());
	});

	/// <summary>
	/// Loads the full voucher into the card through RunAsync, so failures end up in _error.
	/// </summary>
	private Task OpenAsync(int id) => RunAsync(async () => { _chosen = await Vouchers.GetAsync(List, id); });

	private Task WithdrawAsync() => RunAsync(async () =>
	{
		// Relies on the form only rendering for an open card and the button only enabling for a
		// positive amount, which makes both null-forgiving operators hold.
		await Vouchers.WithdrawAsync(List, _chosen!.Id, _amount!.Value, _description);
		// The message is built before _amount is cleared; swapping these lines would show an empty
		// amount.
		_message = T.Format("Hævning på {0:N2} kr. er registreret.", _amount);
		_amount = null;
		_description = null;
		await ReloadAsync();
	});

	/// <summary>
	/// Shared by sell, block and unblock: the action receives the open card's id, and done becomes
	/// the success message.
	/// </summary>
	private Task ActAsync(Func<int, Task> action, string done) => RunAsync(async () =>
	{
		await action(_chosen!.Id);
		_message = done;
		await ReloadAsync();
	});

	/// <summary>
	/// Refetches the open card first and then the list with the same search and type ids, so the
	/// card's balance and the grid row match after a change.
	/// </summary>
	private async Task ReloadAsync()
	{
		_chosen = await Vouchers.GetAsync(List, _chosen!.Id);
		_rows = await Vouchers.ListAsync(List, _search, ChosenTypeIds());
	}

	/// <summary>
	/// Wraps every server call in the same busy, error and re-render handling.
	/// </summary>
	private async Task RunAsync(Func<Task> action)
	{
		// While set, the action buttons render disabled, which blocks a second submit during the
		// call.
		_busy = true;
		_error = null;
		// OfflineException gets a fixed connection text, every other exception except
		// OutOfMemoryException goes to Errors.Report, and finally always clears _busy and
		// re-renders so the error or new data appears.
		try { await action(); }
		catch (OfflineException) { _error = T["Sapera kan ikke nås lige nu. Det kræver forbindelse."]; }
		catch (Exception ex) when (ex is not OutOfMemoryException) { _error = Errors.Report(ex); }
		finally { _busy = false; StateHasChanged(); }
	}
}
