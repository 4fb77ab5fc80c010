/*
 * Shows one customer's attached files, loaded through the injected CustomerFiles service, either
 * as a list of buttons or as a DataGrid, and lets the user preview, add and delete them.
 * OnParametersSetAsync reloads the types and files whenever ActorId changes, first clearing the
 * preview, any pending delete confirmation and the error. Each service call goes through RunAsync,
 * which sets _busy while it runs and turns an exception into an error text shown above the
 * content. Opening a file fetches its bytes and keeps them in _shown as a base64 data URL, which
 * AddAndPreview renders as an iframe or a download link. Deleting takes two clicks: the first
 * records the id in _confirmDelete, and the second calls the service and reloads the list.
 */
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Globalization;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public class CustomerAttachmentsPanel : ComponentBase
{
	[Inject] private CustomerFiles Files { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	/// <summary>
	/// The actor id of the customer whose files are listed.
	/// </summary>
	[Parameter, EditorRequired] public int ActorId { get; set; }

	/// <summary>
	/// Lay the customer's files out as a table (title, type, file name and added at; a click
	/// on a row opens the same preview) instead of the list with the buttons under it.
	/// </summary>
	[Parameter] public bool AsTable { get; set; }

	/// <summary>
	/// Culture used with the fixed dd-MM-yyyy pattern for every added-at date, in both the list and
	/// the grid.
	/// </summary>
	private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

	/// <summary>
	/// Built in OnInitialized rather than in the field initializer, because the captions need the
	/// injected texts.
	/// </summary>
	private IReadOnlyList<GridColumn<CustomerAttachment>> _columns = Array.Empty<GridColumn<CustomerAttachment>>();

	/// <summary>
	/// Null means loading is in progress, and the render shows the loading text. AddAndPreview
	/// relies on this field being non-null, because it is only rendered after that check.
	/// </summary>
	private IReadOnlyList<CustomerAttachment>? _items;
	private IReadOnlyList<CustomerAttachmentType> _types = Array.Empty<CustomerAttachmentType>();
	/// <summary>
	/// Type for the next upload. It defaults to the first type's id, or 0 when there are no types.
	/// </summary>
	private int _typeId;
	/// <summary>
	/// Id of the attachment whose delete is awaiting confirmation, or null when none is.
	/// </summary>
	private int? _confirmDelete;

	/// <summary>
	/// The file being displayed and its base64 data URL -- gone when the panel moves to
	/// another customer, because the component is reused as well.
	/// </summary>
	private (CustomerAttachment Item, string Src)? _shown;

	/// <summary>
	/// True while RunAsync runs. It disables the upload input and the delete buttons.
	/// </summary>
	private bool _busy;
	private string? _error;
	/// <summary>
	/// ActorId whose load was last started. It skips reloads for the same customer and lets late
	/// responses for a previous customer be dropped.
	/// </summary>
	private int? _loadedFor;

	/// <summary>
	/// The CreatedAt column gives the grid both formatted text and the raw date, so the DateRange
	/// filter compares dates rather than strings. A missing AddedAt shows as empty text.
	/// </summary>
	protected override void OnInitialized() => _columns = new GridColumn<CustomerAttachment>[]
	{
		new() { Key = "Title", Caption = T["Titel"], Text = it => it.Title },
		new() { Key = "AttachmentType", Caption = T["Type"], Filter = GridFilterKind.Options, Text = it => it.Type ?? "" },
		new() { Key = "FileName", Caption = T["Filnavn"], Text = it => it.FileName, InitiallyHidden = true },
		new() { Key = "MimeType", Caption = T["Indholdstype"], Filter = GridFilterKind.Options, Text = it => it.MimeType, InitiallyHidden = true },
		new() { Key = "CreatedAt", Caption = T["Oprettet"], Filter = GridFilterKind.DateRange,
		Text = it => it.AddedAt?.ToLocalTime().ToString("dd-MM-yyyy", Danish) ?? "",
		Date = it => it.AddedAt },
	};

	/// <summary>
	/// Renders the error, then the loading text, the grid or the list. Sequence numbers are
	/// constant per call site so the renderer can diff frames, so give any new markup its own fixed
	/// number.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		__builder.OpenElement(0, "div");
		__builder.AddAttribute(1, "class", "customer-attachments");

		if (_error != null)
		{
			__builder.OpenElement(2, "p");
			__builder.AddAttribute(3, "class", "pos-error");
			__builder.AddContent(4, _error);
			__builder.CloseElement();
		}

		if (_items == null)
		{
			__builder.OpenElement(5, "p");
			__builder.AddAttribute(6, "class", "pos-muted");
			__builder.AddContent(7, T["Henter vedhæftninger …"]);
			__builder.CloseElement();
		}
		else if (AsTable)
		{
			__builder.OpenElement(8, "div");
			__builder.AddAttribute(9, "class", "customer-attachments-table");
			__builder.OpenComponent<DataGrid<CustomerAttachment>>(10);
			__builder.AddComponentParameter(11, "Name", "ActorAttachmentList");
			__builder.AddComponentParameter(12, "Columns", _columns);
			__builder.AddComponentParameter(13, "Rows", _items);
			__builder.AddComponentParameter(14, "SavesToSapera", true);
			// Marks the row whose id equals the shown file's id. With nothing shown, the
			// comparison is against null and no row is marked.
			__builder.AddComponentParameter(15, "RowClass", new Func<CustomerAttachment, string>(it =>
				it.Id == _shown?.Item.Id ? "grid-row-marked customer-attachment" : "customer-attachment"));
			__builder.AddComponentParameter(16, "OnRowClick", EventCallback.Factory.Create<CustomerAttachment>(this, OpenAsync));
			__builder.CloseComponent();
			__builder.CloseElement();

			// In table mode the grid rows carry no delete button, so the chosen file's title and
			// delete control are placed under the grid.
			if (_shown is { } chosen)
			{
				__builder.OpenElement(17, "div");
				__builder.AddAttribute(18, "class", "product-attachment customer-attachment-chosen");
				__builder.OpenElement(19, "span");
				__builder.AddAttribute(20, "class", "pos-history-number");
				__builder.AddContent(21, chosen.Item.Title);
				__builder.CloseElement();
				__builder.AddMarkupContent(22, "\n\t\t\t\t");
				__builder.AddContent(23, DeleteButton(chosen.Item));
				__builder.CloseElement();
			}

			__builder.AddContent(24, AddAndPreview);
		}
		else
		{
			foreach (var item in _items)
			{
				__builder.OpenElement(25, "div");
				__builder.AddAttribute(26, "class", "product-attachment customer-attachment");
				__builder.OpenElement(27, "button");
				__builder.AddAttribute(28, "class", "pos-history-row customer-attachment-open");
				// Each lambda captures its own loop item, so a click opens the file of that row.
				__builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenAsync(item)));
				__builder.OpenElement(30, "span");
				__builder.AddAttribute(31, "class", "pos-history-number");
				__builder.AddContent(32, item.Title);
				__builder.CloseElement();
				__builder.AddMarkupContent(33, "\n\t\t\t\t\t");
				__builder.OpenElement(34, "span");
				__builder.AddAttribute(35, "class", "pos-muted");
				__builder.AddContent(36, item.Type);
				__builder.CloseElement();
				__builder.AddMarkupContent(37, "\n\t\t\t\t\t");
				__builder.OpenElement(38, "span");
				__builder.AddAttribute(39, "class", "pos-muted");
				// A missing AddedAt yields null content, and the span stays empty.
				__builder.AddContent(40, item.AddedAt?.ToLocalTime().ToString("dd-MM-yyyy", Danish));
				__builder.CloseElement();
				__builder.CloseElement();
				__builder.AddMarkupContent(41, "\n\t\t\t\t");
				__builder.AddContent(42, DeleteButton(item));
				__builder.CloseElement();
			}

			__builder.AddContent(43, AddAndPreview);
		}

		__builder.CloseElement();
	}

	protected override async Task OnParametersSetAsync()
	{
		// Runs on every parameter update from the parent, so nothing is refetched unless the
		// customer changed.
		if (_loadedFor == ActorId)
		{
			return;
		}

		_loadedFor = ActorId;
		_items = null;
		_shown = null;
		_confirmDelete = null;
		_error = null;
		// Local copy of ActorId. For example, if a load for 5 is still awaiting when the parent
		// switches to 7, _loadedFor becomes 7, and the late list for 5 fails the check below and
		// is discarded.
		var actorId = ActorId;

		await RunAsync(async () =>
		{
			_types = await Files.TypesAsync();
			_typeId = _types.FirstOrDefault()?.Id ?? 0;
			var items = await Files.ListAsync(actorId);
			if (_loadedFor == actorId)
			{
				_items = items;
			}
		});

		// If loading failed, _items is still null. Setting it to empty replaces the loading text
		// with the empty state, under the error, but only when this load is still current.
		if (_loadedFor == actorId)
		{
			_items ??= Array.Empty<CustomerAttachment>();
		}
	}

	/// <summary>
	/// Fetches the bytes by MediaItemId rather than by the attachment Id. The event callback
	/// re-renders the component afterwards.
	/// </summary>
	private async Task OpenAsync(CustomerAttachment item)
	{
		await RunAsync(async () =>
		{
			var content = await Files.ContentAsync(item.MediaItemId);

			// A blank mime type falls back to octet-stream, so the data URL stays well formed,
			// e.g. "data:application/octet-stream;base64,…".
			var mime = string.IsNullOrWhiteSpace(item.MimeType) ? "application/octet-stream" : item.MimeType;

			_shown = (item, $"data:{mime};base64,{Convert.ToBase64String(content)}");
		});
	}

	private async Task AddAsync(InputFileChangeEventArgs e)
	{
		await RunAsync(async () =>
		{
			// Actor and type are captured before the awaits, so the upload goes to the values in
			// effect when the file was picked.
			var (actorId, typeId) = (ActorId, _typeId);
			// Allows up to 30,000,000 bytes. A larger file makes reading throw, and RunAsync
			// reports it.
			await using var stream = e.File.OpenReadStream(30_000_000);

			// The whole file is buffered in memory, because the service takes a byte array.
			using var memory = new MemoryStream();

			await stream.CopyToAsync(memory);

			await Files.AddAsync(actorId, typeId, e.File.Name, e.File.ContentType, memory.ToArray());

			_items = await Files.ListAsync(ActorId);
		});
	}

	private async Task DeleteAsync(CustomerAttachment item)
	{
		await RunAsync(async () =>
		{
			// If the delete throws, _confirmDelete stays set and the error is shown, so the user
			// can confirm again.
			await Files.DeleteAsync(item.Id);

			_confirmDelete = null;

			// Clears the preview only when it shows the deleted file.
			if (_shown?.Item.Id == item.Id)
			{
				_shown = null;
			}

			_items = await Files.ListAsync(ActorId);
		});
	}

	/// <summary>
	/// Shared wrapper for every service call. It clears the previous error before trying, so an old
	/// message disappears on the next action.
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
			// Reset in finally, so the buttons are enabled again after a failure too.
			_busy = false;
		}
	}

	/// <summary>
	/// Mirrors the file rows: the type drop-down and 'Tilføj fil' ('New Item') sit below
	/// the filed files, and the file being displayed is shown under them.
	/// </summary>
	private RenderFragment AddAndPreview => __builder2 =>
	{
		// The empty-state text is shown above the add controls, which still render so the first
		// file can be added.
		if (_items!.Count == 0)
		{
			__builder2.OpenElement(64, "p");
			__builder2.AddAttribute(65, "class", "pos-muted");
			__builder2.AddContent(66, T["Kunden har ingen vedhæftninger."]);
			__builder2.CloseElement();
		}

		__builder2.OpenElement(67, "div");
		__builder2.AddAttribute(68, "class", "product-attachment-add");

		// The drop-down appears only with two or more types. With exactly one type, _typeId
		// already holds its id.
		if (_types.Count > 1)
		{
			__builder2.OpenElement(69, "select");
			__builder2.AddAttribute(70, "class", "pos-field customer-attachment-type");
			__builder2.AddAttribute(71, "title", T["Type"]);
			__builder2.AddAttribute(72, "value", BindConverter.FormatValue(_typeId));
			// The binder parses the chosen option value as an int into _typeId.
			// SetUpdatesAttributeName keeps the value attribute in step with it.
			__builder2.AddAttribute(73, "onchange", EventCallback.Factory.CreateBinder(this, (int value) => _typeId = value, _typeId));
			__builder2.SetUpdatesAttributeName("value");

			foreach (var type in _types)
			{
				__builder2.OpenElement(74, "option");
				__builder2.AddAttribute(75, "value", type.Id);
				__builder2.AddContent(76, type.Name);
				__builder2.CloseElement();
			}

			__builder2.CloseElement();
		}

		// With no types there is nothing to file under, so the upload control is replaced by a
		// message.
		if (_types.Count == 0)
		{
			__builder2.OpenElement(77, "span");
			__builder2.AddAttribute(78, "class", "pos-muted");
			__builder2.AddContent(79, T["Sapera har ingen typer til kundens filer endnu (oprettes i Sapera)."]);
			__builder2.CloseElement();
		}
		else
		{
			__builder2.OpenElement(80, "label");
			__builder2.AddAttribute(81, "class", "pos-secondary bank-file");
			__builder2.AddContent(82, T["Tilføj fil"]);
			__builder2.OpenComponent<InputFile>(83);
			__builder2.AddComponentParameter(84, "data-hotkey", "Alt+F");
			__builder2.AddComponentParameter(85, "title", T["Tilføj fil"]);
			__builder2.AddComponentParameter(86, "class", "bank-file-input customer-attachment-input");
			__builder2.AddComponentParameter(87, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, AddAsync));
			// Disabled while busy, so a second upload cannot start during a running operation.
			__builder2.AddComponentParameter(88, "disabled", _busy);
			__builder2.CloseComponent();
			__builder2.CloseElement();
		}

		__builder2.CloseElement();

		if (_shown is { } shown)
		{
			// CanShow chooses between an inline iframe and a download link. Both use the same data
			// URL, and the link saves the file under its file name.
			if (shown.Item.CanShow)
			{
				__builder2.OpenElement(89, "iframe");
				__builder2.AddAttribute(90, "class", "pos-pdf-preview");
				__builder2.AddAttribute(91, "src", shown.Src);
				__builder2.AddAttribute(92, "title", shown.Item.Title);
				__builder2.CloseElement();
			}
			else
			{
				__builder2.OpenElement(93, "p");
				__builder2.AddContent(94, T.Format("{0} kan ikke vises her.", shown.Item.FileName));
				__builder2.AddContent(95, " ");
				__builder2.OpenElement(96, "a");
				__builder2.AddAttribute(97, "class", "pos-link");
				__builder2.AddAttribute(98, "href", shown.Src);
				__builder2.AddAttribute(99, "download", shown.Item.FileName);
				__builder2.AddContent(100, T["Hent filen"]);
				__builder2.CloseElement();
				__builder2.CloseElement();
			}
		}
	};

	/// <summary>
	/// Two-step delete for one item. The plain delete button only records the id, and the real
	/// delete happens on confirmation.
	/// </summary>
	private RenderFragment DeleteButton(CustomerAttachment item) => __builder2 =>
	{
		__builder2.OpenElement(44, "span");
		__builder2.AddAttribute(45, "class", "customer-attachment-actions");

		// Only the item whose id is pending shows Yes and Cancel. Clicking delete on another file
		// moves the confirmation to that file.
		if (_confirmDelete == item.Id)
		{
			__builder2.OpenElement(46, "button");
			__builder2.AddAttribute(47, "class", "pos-danger customer-attachment-delete-yes");
			__builder2.AddAttribute(48, "disabled", _busy);
			__builder2.AddAttribute(49, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteAsync(item)));
			__builder2.AddContent(50, T["Ja, slet filen"]);
			__builder2.CloseElement();
			__builder2.AddMarkupContent(51, "\n\t\t\t\t");
			__builder2.OpenElement(52, "button");
			__builder2.AddAttribute(53, "class", "pos-secondary");
			// Cancel only clears the pending id, without calling the service.
			__builder2.AddAttribute(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _confirmDelete = null));
			__builder2.AddContent(55, T["Annullér"]);
			__builder2.CloseElement();
		}
		else
		{
			__builder2.OpenElement(56, "button");
			__builder2.AddAttribute(57, "class", "pos-icon-button customer-attachment-delete");
			__builder2.AddAttribute(58, "title", T["Slet"]);
			__builder2.AddAttribute(59, "disabled", _busy);
			__builder2.AddAttribute(60, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _confirmDelete = item.Id));
			__builder2.OpenComponent<Icon>(61);
			__builder2.AddComponentParameter(62, "Name", "x");
			__builder2.AddComponentParameter(63, "Size", 16);
			__builder2.CloseComponent();
			__builder2.CloseElement();
		}

		__builder2.CloseElement();
	};
}
