/*
 * Lists, adds and deletes the notes of one owner through EntityNotes. The list is reloaded
 * whenever Owner changes, and its count is reported through OnCount after every load. Add and
 * delete both go through RunAsync, which sets the busy flag, turns any failure into an error line,
 * and reloads the list after success. Delete takes two clicks: the first stores the note's id in
 * _confirmDelete, and the second runs the delete. In table mode the grid shows every row, and only
 * the clicked note is drawn in full below it.
 */
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Orders.Components;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// A server entity's notes: subject plus an optional HTML note text, listed and added per owner.
/// Notes are not edited; each can be deleted. <see cref="AsTable"/> lists them in a data grid
/// with a detail pane (the grid's layout is saved to Sapera) instead of the plain list.
/// </summary>
public class NotesPanel : ComponentBase
{
	/// <summary>
	/// The columns are built in OnInitialized rather than here because their captions need the
	/// injected texts, which a field initializer cannot reach.
	/// </summary>
	private IReadOnlyList<GridColumn<EntityNoteItem>> _columns = Array.Empty<GridColumn<EntityNoteItem>>();
	/// <summary>
	/// The row last clicked in the grid. It is shown as a detail pane only while a note with the
	/// same Id is still in the current list.
	/// </summary>
	private EntityNoteItem? _selected;

	/// <summary>
	/// A fixed culture makes dates come out day-first with dashes on any machine, whatever its own
	/// culture settings are.
	/// </summary>
	private static readonly System.Globalization.CultureInfo Danish = System.Globalization.CultureInfo.GetCultureInfo("da-DK");

	[Inject] private EntityNotes Notes { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Store.Localization.Texts T { get; set; } = null!;

	[Parameter, EditorRequired] public NoteOwner Owner { get; set; } = null!;
	[Parameter] public bool AsTable { get; set; }

	[Parameter] public EventCallback<int> OnCount { get; set; }

	/// <summary>
	/// A missing timestamp shows as an empty string. The Note column strips the HTML to plain text
	/// for display and filtering. The created and updated columns start out hidden.
	/// </summary>
	protected override void OnInitialized() => _columns =
	[
		new GridColumn<EntityNoteItem> { Key = "Date", Caption = T["Dato"], Filter = GridFilterKind.DateRange, Text = it => it.At?.ToLocalTime().ToString("dd-MM-yyyy", Danish) ?? "", Date = it => it.At },
		new GridColumn<EntityNoteItem> { Key = "Subject", Caption = T["Emne"], Text = it => it.Subject },
		new GridColumn<EntityNoteItem> { Key = "Note", Caption = T["Notat"], Text = it => TaskEditor.PlainText(it.Text) },
		new GridColumn<EntityNoteItem> { Key = "CreatedAt", Caption = T["Oprettet"], Filter = GridFilterKind.DateRange, Text = it => it.CreatedAt?.ToLocalTime().ToString("dd-MM-yyyy HH:mm", Danish) ?? "", Date = it => it.CreatedAt, InitiallyHidden = true },
		new GridColumn<EntityNoteItem> { Key = "UpdatedAt", Caption = T["Opdateret"], Filter = GridFilterKind.DateRange, Text = it => it.UpdatedAt?.ToLocalTime().ToString("dd-MM-yyyy HH:mm", Danish) ?? "", Date = it => it.UpdatedAt, InitiallyHidden = true },
	];

	/// <summary>
	/// Null means the notes are still loading and shows the loading text. An empty list means
	/// loading finished with no notes.
	/// </summary>
	private IReadOnlyList<EntityNoteItem>? _notes;
	/// <summary>
	/// The owner the current list belongs to. A reload happens only when Owner no longer compares
	/// equal to it with ==.
	/// </summary>
	private NoteOwner? _loadedFor;
	/// <summary>
	/// Id of the single note awaiting delete confirmation, or null when no confirmation is open.
	/// </summary>
	private int? _confirmDelete;
	private bool _busy;
	private string? _error;
	private string _subject = "", _text = "";

	protected override async Task OnParametersSetAsync()
	{
		// Parameter sets that keep the same owner skip the reload, so the list and an open
		// confirmation survive parent re-renders.
		if (_loadedFor == Owner) return;

		_loadedFor = Owner;
		_notes = null;
		_confirmDelete = null;
		_error = null;

		await RunAsync(LoadAsync);
		// If loading failed, _notes is still null. Setting it to an empty list replaces the
		// loading text with the error, the add form and the empty message.
		_notes ??= Array.Empty<EntityNoteItem>();
	}

	private async Task LoadAsync()
	{
		_notes = await Notes.ListAsync(Owner);
		// Runs only after a successful load, so the parent's count follows each add and delete. A
		// failed load leaves the old count in place.
		await OnCount.InvokeAsync(_notes.Count);
	}

	private async Task AddAsync() => await RunAsync(async () =>
	{
		await Notes.AddAsync(Owner, _subject, _text);
		// The inputs are cleared only after the add succeeds, so a failed add keeps the typed
		// subject and text for another try.
		_subject = ""; _text = "";
		await LoadAsync();
	});

	private async Task DeleteAsync(EntityNoteItem note) => await RunAsync(async () =>
	{
		await Notes.DeleteAsync(note.Id);
		// On failure the confirmation stays open, and the error shows above the list.
		_confirmDelete = null;
		await LoadAsync();
	});

	/// <summary>
	/// Any exception except OutOfMemoryException is passed to Errors.Report, and the string it
	/// returns is shown in the panel. The finally block clears _busy on both paths, so the buttons
	/// come back after a failure.
	/// </summary>
	private async Task RunAsync(Func<Task> action)
	{
		_busy = true;
		_error = null;

		try
		{
			await action();
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			_error = Errors.Report(ex);
		}
		finally
		{
			_busy = false;
		}
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "notes-panel");

		if (_error is not null)
		{
			builder.OpenElement(2, "p");
			builder.AddAttribute(3, "class", "pos-error");
			builder.AddContent(4, _error);
			builder.CloseElement();
		}

		if (_notes is null)
		{
			builder.OpenElement(5, "p");
			builder.AddAttribute(6, "class", "pos-muted");
			builder.AddContent(7, T["Henter notater …"]);
			builder.CloseElement();
		}
		else
		{
			// New note: subject, text and the add button
			builder.OpenElement(8, "div");
			builder.AddAttribute(9, "class", "note-add");

			builder.OpenElement(10, "input");
			builder.AddAttribute(11, "class", "pos-field note-subject");
			builder.AddAttribute(12, "data-scan", "field");
			builder.AddAttribute(13, "placeholder", T["Emne"]);
			builder.AddAttribute(14, "autocomplete", "off");
			builder.AddAttribute(15, "value", BindConverter.FormatValue(_subject));
			// The subject binds on input so that the add button's disabled check sees every
			// keystroke.
			builder.AddAttribute(16, "oninput", EventCallback.Factory.CreateBinder(this, value => _subject = value, _subject));
			builder.SetUpdatesAttributeName("value");
			builder.CloseElement();
			builder.AddMarkupContent(17, "\n\t\t\t");

			builder.OpenElement(18, "textarea");
			builder.AddAttribute(19, "class", "pos-field note-text");
			builder.AddAttribute(20, "rows", "2");
			builder.AddAttribute(21, "placeholder", T["Notat"]);
			builder.AddAttribute(22, "value", BindConverter.FormatValue(_text));
			// The textarea binds on change, which fires when it loses focus; pressing the add
			// button takes the focus first, so the text is stored before the click runs.
			builder.AddAttribute(23, "onchange", EventCallback.Factory.CreateBinder(this, value => _text = value, _text));
			builder.SetUpdatesAttributeName("value");
			builder.CloseElement();
			builder.AddMarkupContent(24, "\n\t\t\t");

			builder.OpenElement(25, "button");
			builder.AddAttribute(26, "class", "pos-primary note-save");
			// A subject is required but the text is optional. A subject made only of spaces keeps
			// the button disabled.
			builder.AddAttribute(27, "disabled", _busy || string.IsNullOrWhiteSpace(_subject));
			builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddAsync));
			builder.AddContent(29, T["Tilføj notat"]);
			builder.CloseElement();

			builder.CloseElement();

			if (AsTable)
			{
				builder.OpenElement(30, "div");
				builder.AddAttribute(31, "class", "notes-table");
				builder.OpenComponent<DataGrid<EntityNoteItem>>(32);
				// The grid name includes the owner type, so each owner type keeps its own grid
				// state; a Type of Customer gives CustomerEntityNoteList.
				builder.AddComponentParameter(33, "Name", Owner.Type + "EntityNoteList");
				builder.AddComponentParameter(34, "Columns", _columns);
				builder.AddComponentParameter(35, "Rows", _notes);
				builder.AddComponentParameter(36, "SavesToSapera", true);
				builder.AddComponentParameter(37, "RowClass", new Func<EntityNoteItem, string>(it => it.Id == _selected?.Id ? "grid-row-marked note-row" : "note-row"));
				// A row click only stores the note; the re-render after the callback draws its
				// detail pane.
				builder.AddComponentParameter(38, "OnRowClick", EventCallback.Factory.Create<EntityNoteItem>(this, it => { _selected = it; }));
				builder.CloseComponent();
				builder.CloseElement();

				var chosen = _selected;
				// Copied to a local so the lambda sees a fixed value. A selected note that a
				// reload removed, for example after a delete, is no longer shown.
				if (chosen is not null && _notes.Any(it => it.Id == chosen.Id))
				{
					builder.AddContent(39, NoteView(chosen));
				}
			}
			else
			{
				foreach (var note in _notes)
				{
					builder.AddContent(40, NoteView(note));
				}
			}

			// Shown in both modes, below the grid or in place of the list.
			if (_notes.Count == 0)
			{
				builder.OpenElement(41, "p");
				builder.AddAttribute(42, "class", "pos-muted");
				builder.AddContent(43, T["Ingen notater endnu."]);
				builder.CloseElement();
			}
		}

		builder.CloseElement();
	}

	/// <summary>One note: subject and header, the note text below, and a confirmed delete.</summary>
	private RenderFragment NoteView(EntityNoteItem note) => __builder2 =>
	{
		__builder2.OpenElement(44, "div");
		__builder2.AddAttribute(45, "class", "note");

		__builder2.OpenElement(46, "div");
		__builder2.AddAttribute(47, "class", "note-head");

		__builder2.OpenElement(48, "strong");
		__builder2.AddContent(49, note.Subject);
		__builder2.CloseElement();
		__builder2.AddMarkupContent(50, "\n\t\t\t\t");

		__builder2.OpenElement(51, "span");
		__builder2.AddAttribute(52, "class", "pos-muted");
		__builder2.AddContent(53, note.At?.ToLocalTime().ToString("dd-MM-yyyy HH:mm", Danish));
		__builder2.CloseElement();

		// Only the note whose Id matches _confirmDelete shows the confirm and cancel pair.
		// Clicking the x on another note moves the confirmation to that note.
		if (_confirmDelete == note.Id)
		{
			__builder2.OpenElement(54, "button");
			__builder2.AddAttribute(55, "class", "pos-danger note-delete-yes");
			__builder2.AddAttribute(56, "disabled", _busy);
			__builder2.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteAsync(note)));
			__builder2.AddContent(58, T["Ja, slet notatet"]);
			__builder2.CloseElement();
			__builder2.AddMarkupContent(59, "\n\t\t\t\t\t");

			__builder2.OpenElement(60, "button");
			__builder2.AddAttribute(61, "class", "pos-secondary");
			__builder2.AddAttribute(62, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirmDelete = null; }));
			__builder2.AddContent(63, T["Annullér"]);
			__builder2.CloseElement();
		}
		else
		{
			__builder2.OpenElement(64, "button");
			__builder2.AddAttribute(65, "class", "pos-icon-button note-delete");
			__builder2.AddAttribute(66, "title", T["Slet"]);
			__builder2.AddAttribute(67, "disabled", _busy);
			// This only opens the confirmation; nothing is deleted until the second button.
			__builder2.AddAttribute(68, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirmDelete = note.Id; }));
			__builder2.OpenComponent<Icon>(69);
			__builder2.AddComponentParameter(70, "Name", "x");
			__builder2.AddComponentParameter(71, "Size", 16);
			__builder2.CloseComponent();
			__builder2.CloseElement();
		}

		__builder2.CloseElement();

		// A note without text shows only its header row.
		if (note.Text is not null)
		{
			__builder2.OpenComponent<HtmlEditor>(72);
			__builder2.AddComponentParameter(73, "Value", note.Text);
			__builder2.AddComponentParameter(74, "Bare", true);
			__builder2.CloseComponent();
		}

		__builder2.CloseElement();
	};
}
