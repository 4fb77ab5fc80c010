using System.Globalization;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Uudlignede kunder og leverandører: konti med åbent beløb, vist med navn og beløb og en
/// sum nederst. Fanerne "Kunder" og "Leverandører" skifter mellem debitor- og kreditorsiden.
///
/// Først vises den cachede liste (Settlements.KnownUnsettled), dernæst hentes frisk data
/// (Settlements.UnsettledAsync). Kan den friske liste ikke hentes, står den cachede liste
/// tilbage sammen med en fejlstrimmel. Vælger man en konto, åbnes SettlementDialog, og listen
/// genindlæses, når dialogen melder en ændring. F5 og knappen "Opdatér" henter listen igen.
/// </summary>
public class UnsettledPage : ComponentBase
{
	private static readonly CultureInfo Danish = new CultureInfo("da-DK");

	/// <summary>
	/// Startmodus: <c>Debtor</c> = kunderne, <c>Creditor</c> = leverandørerne.
	/// </summary>
	[Parameter]
	public EntryKind Kind { get; set; } = EntryKind.Debtor;

	[Inject]
	private RegisterAccess Access { get; set; } = null!;

	[Inject]
	private Settlements Settle { get; set; } = null!;

	[Inject]
	private Shared.Components.UiErrors Errors { get; set; } = null!;

	[Inject]
	private Texts T { get; set; } = null!;

	private IReadOnlyList<UnsettledActor>? _list;
	private UnsettledActor? _open;
	private bool _busy;
	private string? _error;

	/// <summary>
	/// Aktiv modus — fanerne skifter den uden at ændre parameteren.
	/// Initialiseres fra <see cref="Kind"/> i OnInitializedAsync.
	/// </summary>
	private EntryKind _kind;

	/// <inheritdoc />
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "section");
		builder.AddAttribute(1, "class", "pos-page unsettled-page");

		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-page-head");
		builder.OpenElement(4, "h2");
		builder.AddContent(5, _kind == EntryKind.Debtor ? T["Uudlignede kunder"] : T["Uudlignede leverandører"]);
		builder.OpenComponent<HelpLink>(6);
		builder.AddComponentParameter(7, "Tag", "ScreenUnsettledDebtorsList");
		builder.CloseComponent();
		builder.CloseElement();

		builder.OpenElement(9, "div");
		builder.AddAttribute(10, "class", "task-segments");
		builder.OpenElement(11, "button");
		builder.AddAttribute(12, "class", _kind == EntryKind.Debtor ? "task-segment-on" : "");
		builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SwitchAsync(EntryKind.Debtor)));
		builder.AddContent(14, T["Kunder"]);
		builder.CloseElement();
		builder.OpenElement(16, "button");
		builder.AddAttribute(17, "class", "unsettled-suppliers " + (_kind == EntryKind.Creditor ? "task-segment-on" : ""));
		builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SwitchAsync(EntryKind.Creditor)));
		builder.AddContent(19, T["Leverandører"]);
		builder.CloseElement();
		builder.CloseElement();

		builder.OpenElement(21, "button");
		builder.AddAttribute(22, "class", "pos-secondary pos-icon-button");
		builder.AddAttribute(23, "data-hotkey", "F5");
		builder.AddAttribute(24, "title", T["Opdatér"]);
		// The button is disabled while a load is running.
		builder.AddAttribute(25, "disabled", _busy);
		builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadAsync));
		builder.OpenComponent<Icon>(27);
		builder.AddComponentParameter(28, "Name", "refresh");
		builder.CloseComponent();
		builder.CloseElement();
		builder.CloseElement();

		if (_error != null)
		{
			builder.OpenElement(29, "p");
			builder.AddAttribute(30, "class", "pos-error");
			builder.AddContent(31, _error);
			builder.CloseElement();
		}

		if (_list == null)
		{
			builder.OpenElement(32, "p");
			builder.AddAttribute(33, "class", "pos-muted");
			builder.AddContent(34, T["Henter …"]);
			builder.CloseElement();
		}
		else if (_list.Count == 0)
		{
			builder.OpenElement(35, "p");
			builder.AddAttribute(36, "class", "pos-muted");
			builder.AddContent(37, T["Ingen uudlignede konti."]);
			builder.CloseElement();
		}
		else
		{
			builder.OpenElement(38, "table");
			builder.AddAttribute(39, "class", "grid-table unsettled-table");

			builder.OpenElement(40, "thead");
			builder.OpenElement(41, "tr");
			builder.OpenElement(42, "th");
			builder.AddContent(43, T["Navn"]);
			builder.CloseElement();
			builder.OpenElement(45, "th");
			builder.AddAttribute(46, "class", "grid-num");
			builder.AddContent(47, T["Åbent beløb"]);
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();

			builder.OpenElement(49, "tbody");
			foreach (UnsettledActor actor in _list)
			{
				builder.OpenElement(50, "tr");
				builder.AddAttribute(51, "class", "unsettled-row");
				// Each row's lambda captures its own actor from the foreach, so a click opens the
				// account that was clicked.
				builder.AddAttribute(52, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _open = actor; }));
				builder.OpenElement(53, "td");
				builder.AddContent(54, actor.Name);
				builder.CloseElement();
				builder.OpenElement(56, "td");
				builder.AddAttribute(57, "class", "grid-num");
				// Amounts are always formatted in da-DK, whatever the thread culture is. For
				// example, 1234.5 shows as "1.234,50".
				builder.AddContent(58, actor.Amount.ToString("N2", Danish));
				builder.CloseElement();
				builder.CloseElement();
			}
			builder.CloseElement();

			builder.OpenElement(60, "tfoot");
			builder.OpenElement(61, "tr");
			builder.OpenElement(62, "td");
			builder.AddContent(63, T.Format("{0} konti", _list.Count));
			builder.CloseElement();
			builder.OpenElement(65, "td");
			builder.AddAttribute(66, "class", "grid-num");
			builder.OpenElement(67, "strong");
			// The footer total is the sum of the listed amounts. For example, 100.50 and 49.50
			// give "150,00".
			builder.AddContent(68, _list.Sum(it => it.Amount).ToString("N2", Danish));
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();

			builder.CloseElement();
		}
		builder.CloseElement();

		// Read _open once, so every dialog parameter comes from the same account.
		UnsettledActor? open = _open;
		if (open is not null)
		{
			builder.OpenComponent<SettlementDialog>(69);
			builder.AddComponentParameter(70, "ActorId", open.ActorId);
			builder.AddComponentParameter(71, "Name", open.Name);
			builder.AddComponentParameter(72, "Kind", _kind);
			builder.AddComponentParameter(73, "OnClose", EventCallback.Factory.Create<bool>(this, ClosedAsync));
			builder.CloseComponent();
		}
	}

	/// <inheritdoc />
	protected override Task OnInitializedAsync()
	{
		// Kind is read only once, here. After that only the tabs change _kind, so a later change
		// to the parameter does not switch the list.
		_kind = Kind;
		return LoadAsync();
	}

	/// <summary>
	/// The tab is set before loading, so the cached list and the fresh list both belong to the tab
	/// just clicked.
	/// </summary>
	private async Task SwitchAsync(EntryKind kind)
	{
		_kind = kind;
		await LoadAsync();
	}

	/// <summary>
	/// Viser først den cachede liste med det samme og henter derefter frisk data.
	/// Kaldes også, når dialogen lukker med en ændring.
	/// </summary>
	private async Task LoadAsync()
	{
		// Show the cached list straight away. Blazor renders after the first await below, so the
		// cashier sees cached rows while the fresh list loads. If the cache returns null, the
		// "Henter …" text shows instead.
		EntryKind kind = _kind;
		_list = Settle.KnownUnsettled(kind);      // først det som vises, cachen
		_busy = true;
		_error = null;
		try
		{
			var fresh = await Settle.UnsettledAsync(kind);  // derefter frisk data fra Sapera
			if (kind == _kind)
				_list = fresh;
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			if (kind != _kind)
				return;
			// If the fresh load fails, a non-null cached list stays on screen beside the error. A
			// null cache becomes an empty list, so the page shows "Ingen uudlignede konti."
			// instead of loading forever.
			if (_list == null)      // tom cache — ellers beholdes den sidst kendte
				_list = Array.Empty<UnsettledActor>();
			_error = ex is OfflineException
				? T["Sapera kan ikke nås lige nu."]
				: Errors.Report(ex, "LoadAsync");
		}
		finally
		{
			// The refresh button is disabled while _busy is true, so F5 cannot start a second load
			// until this one ends.
			_busy = false;
		}
	}

	private async Task ClosedAsync(bool changed)
	{
		// Clear the selection before reloading, so the dialog disappears at once and does not stay
		// open over the new list.
		_open = null;
		if (changed)
			await LoadAsync();    // der er udlignet — listen genindlæses
	}
}
