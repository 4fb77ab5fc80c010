/*
 * Edits the current sale's two notes in a modal overlay. On init both notes are copied from
 * SaleSession into local fields, and the two textareas edit only those copies. Save writes both
 * back with SetNotes and then raises OnClose. Cancel raises OnClose without writing, so any edits
 * are dropped.
 */
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Dialog for the overall sale note printed on the bill (and an internal note that is not):
/// a document note the cashier sets while the bill is being made.
/// </summary>
public class NotesDialog : ComponentBase
{
	/// <summary>
	/// Working copies of the sale's notes. They stay null when the sale has no notes yet, and the
	/// sale is only updated on save.
	/// </summary>
	private string? _note;
	private string? _internalNote;

	[Inject] private SaleSession Sale { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Store.Localization.Texts T { get; set; } = null!;

	[Parameter, EditorRequired] public EventCallback OnClose { get; set; }

	protected override void OnInitialized()
	{
		// Notes may be null, and the null-conditional reads then leave both fields null, which
		// render as empty textareas.
		var notes = Sale.Notes;
		_note = notes?.Note;
		_internalNote = notes?.InternalNote;
	}

	private async Task SaveAsync()
	{
		// Storing comes before OnClose, so the parent already sees the new notes when it reacts to
		// the close.
		Sale.SetNotes(_note, _internalNote);
		await OnClose.InvokeAsync();
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay");

		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-dialog pos-notes-dialog");
		// Stops clicks inside the dialog from bubbling up to the overlay and any handlers above
		// it.
		builder.AddEventStopPropagationAttribute(4, "onclick", true);

		builder.OpenElement(5, "h2");
		builder.AddContent(6, T["Noter"]);
		builder.CloseElement();
		builder.AddMarkupContent(7, "\n\t\t");

		// Note for the customer
		builder.OpenElement(8, "label");
		builder.AddAttribute(9, "class", "pos-label");
		builder.AddContent(10, T["Note"]);
		builder.AddMarkupContent(11, "\n\t\t\t");
		builder.OpenElement(12, "textarea");
		builder.AddAttribute(13, "class", "pos-field");
		builder.AddAttribute(14, "rows", "3");
		builder.AddAttribute(15, "placeholder", T["Til kunden, fx på fakturaen"]);
		builder.AddAttribute(16, "data-scan", "field");
		builder.AddAttribute(17, "value", BindConverter.FormatValue(_note));
		// The binder runs on every keystroke, so a save reads the current text even if the
		// textarea never lost focus.
		builder.AddAttribute(18, "oninput", EventCallback.Factory.CreateBinder(this, value => _note = value, _note));
		// Marks value as set by the binder, so a re-render does not fight the text the browser
		// already holds.
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(19, "\n\t\t");

		// Internal note for the shop
		builder.OpenElement(20, "label");
		builder.AddAttribute(21, "class", "pos-label");
		builder.AddContent(22, T["Intern note"]);
		builder.AddMarkupContent(23, "\n\t\t\t");
		builder.OpenElement(24, "textarea");
		builder.AddAttribute(25, "class", "pos-field");
		builder.AddAttribute(26, "rows", "3");
		builder.AddAttribute(27, "placeholder", T["Kun til butikken"]);
		builder.AddAttribute(28, "data-scan", "field");
		builder.AddAttribute(29, "value", BindConverter.FormatValue(_internalNote));
		builder.AddAttribute(30, "oninput", EventCallback.Factory.CreateBinder(this, value => _internalNote = value, _internalNote));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(31, "\n\t\t");

		builder.OpenElement(32, "div");
		builder.AddAttribute(33, "class", "pos-actions");

		builder.OpenElement(34, "button");
		builder.AddAttribute(35, "class", "pos-secondary");
		builder.AddAttribute(36, "data-hotkey", "Escape");
		// Cancel calls OnClose directly and never calls SetNotes, so the sale keeps its previous
		// notes.
		builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.AddContent(38, T["Annullér"]);
		builder.CloseElement();
		builder.AddMarkupContent(39, "\n\t\t\t");

		builder.OpenElement(40, "button");
		builder.AddAttribute(41, "class", "pos-primary");
		builder.AddAttribute(42, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveAsync));
		builder.AddAttribute(43, "data-hotkey", "Alt+C F4 Alt+G");
		builder.AddContent(44, T["Gem"]);
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
	}
}
