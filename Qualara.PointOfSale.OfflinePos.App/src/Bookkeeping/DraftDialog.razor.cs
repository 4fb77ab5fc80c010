/*
 * Edits one posting draft, or creates one, in a modal form. On start it copies the given draft's
 * values into a DraftForm. It then fetches the number series and draft kinds and fills defaults
 * into fields still empty. The inputs write straight back into that same DraftForm, which
 * SaveAsync passes to UpdateDraftAsync or CreateDraftAsync depending on whether a draft was given.
 * Closing and saving reach the parent only through OnClose and OnSaved, so the parent decides when
 * the dialog goes away. Load and save failures are shown inside the dialog and leave it open.
 */
using System.Globalization;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

/// <summary>The draft dialog: a posting draft is its name, its code, the
/// number series its vouchers are drawn from, the kind of draft it is, and the
/// cell it opens on. Series and kinds are offered by name; the code is
/// freetyped. Without a draft to edit, it creates one instead.</summary>
public class DraftDialog : ComponentBase
{
	[Inject] private FieldStyle Fields { get; set; } = default!;
	[Inject] private PostingDrafts Drafts { get; set; } = default!;
	[Inject] private UiErrors Errors { get; set; } = default!;
	[Inject] private Store.Localization.Texts T { get; set; } = default!;

	/// <summary>The draft to edit; absent, a draft is created.</summary>
	[Parameter] public DraftSummary? Draft { get; set; }

	/// <summary>Raised when the dialog is closed without saving.</summary>
	[Parameter, EditorRequired] public EventCallback OnClose { get; set; }

	/// <summary>Raised once the draft has been saved.</summary>
	[Parameter, EditorRequired] public EventCallback OnSaved { get; set; }

	/// <summary>
	/// The single object the inputs change and the save calls receive whole. In create mode it
	/// starts with DraftForm's own initial values.
	/// </summary>
	private readonly DraftForm _form = new();
	/// <summary>
	/// Empty until DraftChoicesAsync returns, so the select first offers only the placeholder
	/// option. It stays empty if the fetch fails.
	/// </summary>
	private IReadOnlyList<NamedChoice> _series = Array.Empty<NamedChoice>();
	private IReadOnlyList<NamedChoice> _types = Array.Empty<NamedChoice>();
	/// <summary>
	/// True only while a save call runs; it disables the save button.
	/// </summary>
	private bool _busy;
	private string? _error;

	/// <summary>The cells a draft may open on, in the order they are
	/// offered.</summary>
	private static readonly (DefaultSelectedCellKind Those, string Label)[] Cells =
	{
		(DefaultSelectedCellKind.Appendix, Store.Localization.Texts.K("Bilagsnr.")),
		(DefaultSelectedCellKind.Date, Store.Localization.Texts.K("Finansdato")),
		(DefaultSelectedCellKind.Account, Store.Localization.Texts.K("Finanskonto")),
		(DefaultSelectedCellKind.EntryKind, Store.Localization.Texts.K("Type")),
		(DefaultSelectedCellKind.Actor, Store.Localization.Texts.K("Aktør")),
		(DefaultSelectedCellKind.SameAsLineAbove, Store.Localization.Texts.K("Samme som linjen over")),
	};

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay");
		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-dialog draft-dialog " + (Fields.AsPaper ? "ord-paper" : ""));
		// Stops click events inside the dialog from propagating to the overlay and further up.
		builder.AddEventStopPropagationAttribute(4, "onclick", true);

		builder.OpenElement(5, "h2");
		builder.AddContent(6, Draft is null ? T["Ny kladde"] : T["Ret kladde"]);
		builder.CloseElement();

		if (_error is not null)
		{
			builder.OpenElement(7, "p");
			builder.AddAttribute(8, "class", "pos-error");
			builder.AddContent(9, _error);
			builder.CloseElement();
		}

		builder.OpenElement(10, "label");
		builder.AddAttribute(11, "class", "pos-label");
		builder.AddContent(12, T["Navn"]);
		builder.OpenElement(13, "input");
		builder.AddAttribute(14, "class", "pos-field draft-name");
		builder.AddAttribute(15, "data-scan", "field");
		builder.AddAttribute(16, "autocomplete", "off");
		builder.AddAttribute(17, "value", BindConverter.FormatValue(_form.Name));
		// CreateBinder together with SetUpdatesAttributeName forms the two-way binding pattern.
		// The change event writes the text into _form, and the value attribute stays in step with
		// it on re-render.
		builder.AddAttribute(18, "onchange",
			EventCallback.Factory.CreateBinder(this, value => _form.Name = value, _form.Name));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.CloseElement();

		builder.AddMarkupContent(19, "\n");
		builder.OpenElement(20, "label");
		builder.AddAttribute(21, "class", "pos-label");
		builder.AddContent(22, T["Kode"]);
		builder.OpenElement(23, "input");
		builder.AddAttribute(24, "class", "pos-field draft-identifier");
		builder.AddAttribute(25, "data-scan", "field");
		builder.AddAttribute(26, "autocomplete", "off");
		builder.AddAttribute(27, "value", BindConverter.FormatValue(_form.Identifier));
		builder.AddAttribute(28, "onchange",
			EventCallback.Factory.CreateBinder(this, value => _form.Identifier = value, _form.Identifier));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.CloseElement();

		builder.AddMarkupContent(29, "\n");
		builder.OpenElement(30, "label");
		builder.AddAttribute(31, "class", "pos-label");
		builder.AddContent(32, T["Bilagsnummerserie"]);
		builder.AddMarkupContent(33, "\n");
		builder.OpenElement(34, "select");
		builder.AddAttribute(35, "class", "pos-field draft-series");
		// The value is the id as invariant-culture text, or empty text when no series is set.
		builder.AddAttribute(36, "value",
			_form.NumberSeriesId?.ToString(CultureInfo.InvariantCulture) ?? "");
		builder.AddAttribute(37, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e =>
		{
			// Text that isn't an integer sets the id back to null; the text "12" sets it to 12.
			_form.NumberSeriesId = int.TryParse(e.Value?.ToString(), out int id) ? id : null;
		}));
		builder.OpenElement(38, "option");
		builder.AddAttribute(39, "value");
		builder.AddMarkupContent(40, "–");
		builder.CloseElement();
		foreach (NamedChoice series in _series)
		{
			builder.OpenElement(41, "option");
			builder.AddAttribute(42, "value", series.Id);
			builder.AddContent(43, series.Name);
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.CloseElement();

		builder.AddMarkupContent(44, "\n");
		builder.OpenElement(45, "label");
		builder.AddAttribute(46, "class", "pos-label");
		builder.AddContent(47, T["Kladdetype"]);
		builder.AddMarkupContent(48, "\n");
		builder.OpenElement(49, "select");
		builder.AddAttribute(50, "class", "pos-field draft-type");
		builder.AddAttribute(51, "value",
			_form.DraftTypeId?.ToString(CultureInfo.InvariantCulture) ?? "");
		builder.AddAttribute(52, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e =>
		{
			_form.DraftTypeId = int.TryParse(e.Value?.ToString(), out int id) ? id : null;
		}));
		builder.OpenElement(53, "option");
		builder.AddAttribute(54, "value");
		builder.AddMarkupContent(55, "–");
		builder.CloseElement();
		foreach (NamedChoice type in _types)
		{
			builder.OpenElement(56, "option");
			builder.AddAttribute(57, "value", type.Id);
			builder.AddContent(58, type.Name);
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.CloseElement();

		builder.AddMarkupContent(59, "\n");
		builder.OpenElement(60, "label");
		builder.AddAttribute(61, "class", "pos-label");
		builder.AddContent(62, T["Start i"]);
		builder.AddMarkupContent(63, "\n");
		builder.OpenElement(64, "select");
		builder.AddAttribute(65, "class", "pos-field draft-cell");
		// Options carry the enum's integer value, so the selected option is the one whose number
		// matches the form's cell.
		builder.AddAttribute(66, "value", (int)_form.DefaultCell);
		builder.AddAttribute(67, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e =>
		{
			// Enum.TryParse accepts the numeric text each option carries. Text it can't parse
			// leaves the current cell unchanged.
			_form.DefaultCell = Enum.TryParse(e.Value?.ToString(), out DefaultSelectedCellKind cell)
				? cell
				: _form.DefaultCell;
		}));
		foreach ((DefaultSelectedCellKind kind, string label) in Cells)
		{
			builder.OpenElement(68, "option");
			builder.AddAttribute(69, "value", (int)kind);
			// Labels from Cells are looked up through T here, at render time.
			builder.AddContent(70, T[label]);
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.CloseElement();

		builder.AddMarkupContent(71, "\n");
		builder.OpenElement(72, "div");
		builder.AddAttribute(73, "class", "pos-actions");
		builder.OpenElement(74, "button");
		builder.AddAttribute(75, "class", "pos-secondary");
		builder.AddAttribute(76, "data-hotkey", "Escape");
		// Cancel only invokes OnClose; nothing in _form is saved.
		builder.AddAttribute(77, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.AddContent(78, T["Annullér"]);
		builder.CloseElement();
		builder.AddMarkupContent(79, "\n");
		builder.OpenElement(80, "button");
		builder.AddAttribute(81, "class", "pos-primary draft-save");
		builder.AddAttribute(82, "data-hotkey", "Alt+C F4 Alt+G");
		// Disabled while a save runs, so a second click can't start another save call.
		builder.AddAttribute(83, "disabled", _busy);
		builder.AddAttribute(84, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveAsync));
		builder.AddContent(85, T["Gem"]);
		builder.CloseElement();
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
	}

	protected override async Task OnInitializedAsync()
	{
		// The draft's values are copied in before the choices load, so the ??= defaults below
		// leave them unchanged.
		if (Draft is not null)
		{
			_form.Name = Draft.Name;
			// A missing code becomes empty text; the input shows it blank and SaveAsync rejects
			// it.
			_form.Identifier = Draft.Identifier ?? "";
			_form.NumberSeriesId = Draft.NumberSeriesId;
			_form.DraftTypeId = Draft.DraftTypeId;
			_form.DefaultCell = Draft.DefaultCell;
		}

		try
		{
			(IReadOnlyList<NamedChoice> series, IReadOnlyList<NamedChoice> types) =
				await Drafts.DraftChoicesAsync();
			_series = series;
			_types = types;

			// Without a series, the only one there is is taken; without a
			// kind, the first one offered.
			_form.NumberSeriesId ??= _series.Count == 1 ? _series[0].Id : null;
			// An empty kind list yields null through FirstOrDefault.
			_form.DraftTypeId ??= _types.FirstOrDefault()?.Id;
		}
		catch (Exception exception)
		{
			// On failure the lists stay empty and the error is shown; the copied draft values stay
			// in the form.
			_error = Errors.Report(exception);
		}
	}

	private async Task SaveAsync()
	{
		// A name or code made only of whitespace also fails this check. The check runs before
		// _busy is set, so a rejected save never disables the button.
		if (string.IsNullOrWhiteSpace(_form.Name) ||
			string.IsNullOrWhiteSpace(_form.Identifier))
		{
			_error = T["Navn og kode skal udfyldes."];
			return;
		}

		_busy = true;
		_error = null;
		try
		{
			// Whether a Draft was given decides between update and create; both calls receive the
			// same _form.
			if (Draft is not null)
				await Drafts.UpdateDraftAsync(Draft.Id, _form);
			else
				await Drafts.CreateDraftAsync(_form);

			// Reached only after the call succeeds. The list page's handler then closes the dialog
			// and reloads.
			await OnSaved.InvokeAsync();
		}
		catch (Exception exception)
		{
			// A failed save keeps the dialog open with the form as entered, so it can be tried
			// again.
			_error = Errors.Report(exception);
		}
		finally
		{
			// Reset in finally so the save button is enabled again after success or failure.
			_busy = false;
		}
	}
}
