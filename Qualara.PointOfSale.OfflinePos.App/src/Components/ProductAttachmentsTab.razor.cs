/*
 * Lists the attachments of one product, or of one of its store instances, and lets the user open,
 * upload and delete them. The list shows either as a data grid or as one button per row.
 * OnParametersSetAsync loads the document types and the list once per product or instance key.
 * AddAsync and DeleteAsync reload the list through ListAsync after each change. Three pieces of
 * state drive the display: _shown holds the opened attachment with its data URL and controls the
 * marked row and the preview, _confirmDelete holds the one id awaiting confirmation, and _busy
 * disables the actions while an upload or delete runs.
 */
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// The attachments of one product — the <c>attachments</c> tab of product detail
/// and of a store instance.
/// </summary>
/// <remarks>
/// Each attachment is a row — its title, document type and the day it was
/// filed. Choosing a row, in either layout, opens the file in place — embedded
/// in a frame when the browser can show it, otherwise as a download link.
/// Deleting a file asks for confirmation first.
/// </remarks>
public class ProductAttachmentsTab : ComponentBase
{
	/// <summary>The catalogue product.</summary>
	[Parameter, EditorRequired] public int ProductId { get; set; }

	/// <summary>
	/// The store instance whose attachments to show (Sapera's <c>C_Instance_ID</c>) —
	/// the store-instance tab; missing means the product in its own site scope.
	/// </summary>
	[Parameter] public int? InstanceId { get; set; }

	/// <summary>Table mode — attachments sit in one table in their own data panel.</summary>
	[Parameter] public bool AsTable { get; set; }

	/// <summary>
	/// Supplies the document types, the attachment list, file content, upload and delete that every
	/// action here goes through.
	/// </summary>
	[Inject] private ProductAttachments Attachments { get; set; } = default!;
	[Inject] private UiErrors Errors { get; set; } = default!;
	[Inject] private Texts T { get; set; } = default!;

	/// <summary>Danish formatting — the added-at column reads <c>17-05-2026</c>.</summary>
	private static readonly System.Globalization.CultureInfo Danish =
		System.Globalization.CultureInfo.GetCultureInfo("da-DK");

	/// <summary>
	/// Loaded with the list. An empty list disables the file input, and the type select only
	/// appears when there are two or more types.
	/// </summary>
	private IReadOnlyList<ProductDocumentType> _types = Array.Empty<ProductDocumentType>();
	/// <summary>
	/// Null only until the first load ends, which shows the loading note. A failed load leaves an
	/// empty list, so the upload row still renders.
	/// </summary>
	private IReadOnlyList<ProductAttachment>? _items;
	private IReadOnlyList<GridColumn<ProductAttachment>> _columns = Array.Empty<GridColumn<ProductAttachment>>();
	/// <summary>
	/// The document type id the next upload is filed under. It starts as the first loaded type, or
	/// 0 when there are none.
	/// </summary>
	private int _typeId;
	/// <summary>
	/// Only one id is kept, so asking to delete another row closes the previous confirmation.
	/// </summary>
	private int? _confirmDelete;

	/// <summary>
	/// The attachment chosen to read, and its bytes as a <c>data:</c> URL the
	/// preview embeds. Null until one is chosen.
	/// </summary>
	private (ProductAttachment Attachment, string Url)? _shown;

	/// <summary>
	/// True from the start of an upload or delete until its finally block runs. It disables the
	/// delete and upload controls meanwhile.
	/// </summary>
	private bool _busy;
	private string? _error;
	private string? _message;
	/// <summary>
	/// The key last loaded: InstanceId when set, otherwise ProductId.
	/// </summary>
	private int? _loadedFor;

	protected override void OnInitialized()
	{
		// Built once per component instance. Type and content type filter by options, and the date
		// column gives formatted text for display and the raw date for the range filter.
		_columns =
		[
			new()
			{
				Key = "Title", Caption = T["Titel"],
				Text = it => it.Title,
			},
			new()
			{
				Key = "DocumentType", Caption = T["Dokumenttype"],
				Filter = GridFilterKind.Options, Text = it => it.DocumentType ?? "",
			},
			new()
			{
				Key = "FileName", Caption = T["Filnavn"], InitiallyHidden = true,
				Text = it => it.FileName,
			},
			new()
			{
				Key = "MimeType", Caption = T["Indholdstype"],
				Filter = GridFilterKind.Options, Text = it => it.MimeType,
				InitiallyHidden = true,
			},
			new()
			{
				Key = "CreatedAt", Caption = T["Oprettet"],
				Filter = GridFilterKind.DateRange,
				Text = it => it.AddedAt?.ToLocalTime().ToString("dd-MM-yyyy", Danish) ?? "",
				Date = it => it.AddedAt,
			},
		];
	}

	/// <summary>
	/// Sequence numbers are fixed per position so Blazor's diff can match elements between renders;
	/// each branch uses its own range.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "product-attachments");

		// The error and the message are independent, so both can show at once.
		if (_error != null) AddNote(builder, 2, "pos-error", _error);
		if (_message != null) AddNote(builder, 3, "pos-hint", _message);

		// Null means still loading. An empty list after loading goes on to the layouts, where
		// AddAndPreview shows the "no attachments" note.
		if (_items == null)
		{
			AddNote(builder, 4, "pos-muted", T["Henter vedhæftninger …"]);
		}
		else if (AsTable)
		{
			builder.OpenElement(10, "div");
			builder.AddAttribute(11, "class", "product-attachments-table");
			builder.OpenComponent<DataGrid<ProductAttachment>>(12);
			builder.AddComponentParameter(13, "Name", "InventoryAttachmentList");
			builder.AddComponentParameter(14, "Columns", _columns);
			builder.AddComponentParameter(15, "Rows", _items);
			// Marks the row whose id matches the opened attachment. With nothing opened the
			// comparison is against null and no row is marked.
			builder.AddComponentParameter(16, "RowClass", new Func<ProductAttachment, string>(it =>
				it.Id == _shown?.Attachment.Id ? "grid-row-marked product-attachment-row" : "product-attachment-row"));
			builder.AddComponentParameter(17, "OnRowClick",
				EventCallback.Factory.Create<ProductAttachment>(this, OpenAsync));
			builder.CloseComponent();
			builder.CloseElement();

			// Grid rows carry no delete button, so the opened attachment's title and delete action
			// are shown beneath the grid.
			if (_shown is { } shown)
			{
				builder.OpenElement(20, "div");
				builder.AddAttribute(21, "class", "product-attachment product-attachment-chosen");
				builder.OpenElement(22, "span");
				builder.AddAttribute(23, "class", "pos-history-number");
				builder.AddContent(24, shown.Attachment.Title);
				builder.CloseElement();
				builder.AddMarkupContent(25, " ");
				builder.AddContent(26, DeleteButton(shown.Attachment));
				builder.CloseElement();
			}
			builder.AddContent(27, AddAndPreview);
		}
		else
		{
			foreach (var item in _items)
			{
				builder.OpenElement(30, "div");
				builder.AddAttribute(31, "class", "product-attachment");
				builder.OpenElement(32, "button");
				builder.AddAttribute(33, "class", "pos-history-row product-attachment-open");
				// The foreach variable is fresh per iteration, so each button's callback opens its
				// own item.
				builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenAsync(item)));
				builder.OpenElement(35, "span");
				builder.AddAttribute(36, "class", "pos-history-number");
				builder.AddContent(37, item.Title);
				builder.CloseElement();
				builder.AddMarkupContent(38, " ");
				builder.OpenElement(39, "span");
				builder.AddAttribute(40, "class", "pos-muted");
				builder.AddContent(41, item.DocumentType);
				builder.CloseElement();
				builder.AddMarkupContent(42, " ");
				builder.OpenElement(43, "span");
				builder.AddAttribute(44, "class", "pos-muted");
				// A missing AddedAt yields null content, which renders as an empty span.
				builder.AddContent(45, item.AddedAt?.ToLocalTime().ToString("dd-MM-yyyy", Danish));
				builder.CloseElement();
				builder.CloseElement();
				builder.AddMarkupContent(46, " ");
				builder.AddContent(47, DeleteButton(item));
				builder.CloseElement();
			}
			builder.AddContent(48, AddAndPreview);
		}

		builder.CloseElement();
	}

	/// <summary>A paragraph of the given class around one line of text.</summary>
	private static void AddNote(RenderTreeBuilder builder, int sequence, string cssClass, string? text)
	{
		// The region gives the note its own sequence space, so the inner 0–2 cannot clash with the
		// caller's numbers.
		builder.OpenRegion(sequence);
		builder.OpenElement(0, "p");
		builder.AddAttribute(1, "class", cssClass);
		builder.AddContent(2, text);
		builder.CloseElement();
		builder.CloseRegion();
	}

	/// <summary>The delete action of one attachment — an icon, then a confirmation.</summary>
	private RenderFragment DeleteButton(ProductAttachment item) => builder =>
	{
		builder.OpenElement(0, "span");
		builder.AddAttribute(1, "class", "product-attachment-actions");
		// Only the row whose id is awaiting confirmation swaps its icon for the confirm and cancel
		// buttons.
		if (_confirmDelete == item.Id)
		{
			builder.OpenElement(2, "button");
			builder.AddAttribute(3, "class", "pos-danger");
			builder.AddAttribute(4, "disabled", _busy);
			builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteAsync(item)));
			builder.AddContent(6, T["Ja, slet filen"]);
			builder.CloseElement();
			builder.AddMarkupContent(7, " ");
			builder.OpenElement(8, "button");
			builder.AddAttribute(9, "class", "pos-secondary");
			// Cancel only clears the pending id. The re-render after the event restores the icon.
			builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirmDelete = null; }));
			builder.AddContent(11, T["Annullér"]);
			builder.CloseElement();
		}
		else
		{
			builder.OpenElement(12, "button");
			builder.AddAttribute(13, "class", "pos-icon-button");
			builder.AddAttribute(14, "title", T["Slet"]);
			builder.AddAttribute(15, "disabled", _busy);
			// The first click just records the id. Deletion happens only through the confirm
			// button.
			builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirmDelete = item.Id; }));
			builder.OpenComponent<Icon>(17);
			builder.AddComponentParameter(18, "Name", "x");
			builder.AddComponentParameter(19, "Size", 16);
			builder.CloseComponent();
			builder.CloseElement();
		}
		builder.CloseElement();
	};

	/// <summary>The upload row and, once a file is chosen, its preview or download link.</summary>
	private RenderFragment AddAndPreview => builder =>
	{
		// Safe to dereference because BuildRenderTree only adds this fragment once _items is set.
		if (_items!.Count == 0)
		{
			AddNote(builder, 0, "pos-muted", T["Produktet har ingen vedhæftninger."]);
		}

		builder.OpenElement(1, "div");
		builder.AddAttribute(2, "class", "product-attachment-add");
		// With a single type there is nothing to choose; _typeId already holds that type's id.
		if (_types.Count > 1)
		{
			builder.OpenElement(3, "select");
			builder.AddAttribute(4, "class", "pos-field product-attachment-type");
			builder.AddAttribute(5, "title", T["Dokumenttype"]);
			// A hand-written two-way binding: the value is formatted from _typeId, the change
			// binder parses the new value back into _typeId, and SetUpdatesAttributeName marks
			// "value" as the attribute the event updates.
			builder.AddAttribute(6, "value", BindConverter.FormatValue(_typeId, culture: null));
			builder.AddAttribute(7, "onchange",
				EventCallback.Factory.CreateBinder<int>(this, value => _typeId = value, _typeId, culture: null));
			builder.SetUpdatesAttributeName("value");
			foreach (var type in _types)
			{
				builder.OpenElement(8, "option");
				builder.AddAttribute(9, "value", type.Id);
				builder.AddContent(10, type.Name);
				builder.CloseElement();
			}
			builder.CloseElement();
		}
		builder.OpenElement(11, "label");
		builder.AddAttribute(12, "class", "pos-secondary bank-file product-attachment-input-label");
		builder.AddContent(13, T["Tilføj fil"]);
		builder.OpenComponent<InputFile>(14);
		builder.AddComponentParameter(15, "data-hotkey", "Alt+F");
		builder.AddComponentParameter(16, "title", T["Tilføj fil"]);
		builder.AddComponentParameter(17, "class", "bank-file-input product-attachment-input");
		builder.AddComponentParameter(18, "OnChange",
			EventCallback.Factory.Create<InputFileChangeEventArgs>(this, AddAsync));
		// An upload needs a document type, so the input stays disabled when none were loaded.
		builder.AddComponentParameter(19, "disabled", _busy || _types.Count == 0);
		builder.CloseComponent();
		builder.CloseElement();
		builder.CloseElement();

		// Nothing follows until an attachment has been opened.
		if (_shown is not { } shown) return;
		// A showable attachment embeds its data URL in a frame; anything else gets a link that
		// downloads it under its file name.
		if (shown.Attachment.CanShow)
		{
			builder.OpenElement(20, "iframe");
			builder.AddAttribute(21, "class", "pos-pdf-preview product-attachment-preview");
			builder.AddAttribute(22, "src", shown.Url);
			builder.AddAttribute(23, "title", shown.Attachment.Title);
			builder.CloseElement();
			return;
		}
		builder.OpenElement(24, "p");
		builder.AddContent(25, T.Format("{0} kan ikke vises her.", shown.Attachment.FileName));
		builder.AddContent(26, " ");
		builder.OpenElement(27, "a");
		builder.AddAttribute(28, "class", "pos-link");
		builder.AddAttribute(29, "href", shown.Url);
		builder.AddAttribute(30, "download", shown.Attachment.FileName);
		builder.AddContent(31, T["Hent filen"]);
		builder.CloseElement();
		builder.CloseElement();
	};

	protected override async Task OnParametersSetAsync()
	{
		// Reload only when the product / instance really changes.
		if (_loadedFor == (InstanceId ?? ProductId)) return;
		_loadedFor = InstanceId ?? ProductId;
		// A new product or instance drops the previous preview and confirmation, since their ids
		// belong to the old list.
		_shown = null;
		_confirmDelete = null;
		try
		{
			_types = await Attachments.DocumentTypesAsync();
			// Picked before the list loads, so the upload row already has a type by the time it
			// renders.
			_typeId = _types.FirstOrDefault()?.Id ?? 0;
			_items = await Attachments.ListAsync(ProductId, InstanceId);
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			// Ends the loading state so the error shows alongside an empty list rather than a
			// permanent loading note.
			_items = Array.Empty<ProductAttachment>();
			_error = Errors.Report(ex, "OnParametersSetAsync");
		}
	}

	/// <summary>
	/// Open an attachment in place: read its bytes, then embed them as a
	/// <c>data:</c> URL.
	/// </summary>
	private async Task OpenAsync(ProductAttachment item)
	{
		_error = null;
		try
		{
			// Content is fetched by the media item id, not by the attachment id.
			var bytes = await Attachments.ContentAsync(item.MediaItemId);
			var mime = string.IsNullOrWhiteSpace(item.MimeType) ? "application/octet-stream" : item.MimeType;
			// The whole file is held in memory as base64, e.g. "data:application/pdf;base64,…" for
			// a PDF. A missing MIME type falls back to application/octet-stream.
			_shown = (item, "data:" + mime + ";base64," + Convert.ToBase64String(bytes));
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			_error = Errors.Report(ex, "OpenAsync");
		}
	}

	/// <summary>Put a picked file on the product's shelf.</summary>
	private async Task AddAsync(InputFileChangeEventArgs e)
	{
		_busy = true; _error = null; _message = null;
		try
		{
			var browser = e.File;
			// The product, instance and type are captured before any await, so the file is filed
			// where the user was when picking it.
			var (productId, instanceId, typeId) = (ProductId, InstanceId, _typeId);
			// Files over 30,000,000 bytes make the read fail; that failure is caught and reported
			// like any other error.
			await using var stream = browser.OpenReadStream(maxAllowedSize: 30_000_000);
			// Buffered in full because the service takes a byte array.
			using var memory = new MemoryStream();
			await stream.CopyToAsync(memory);
			await Attachments.AddAsync(productId, typeId, browser.Name, browser.ContentType, memory.ToArray(), instanceId);
			// Reloads so the new row, with its server-side id and date, appears in the list.
			_items = await Attachments.ListAsync(ProductId, InstanceId);
			_message = T.Format("{0} er lagt på produktet.", browser.Name);
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			_error = Errors.Report(ex, "AddAsync");
		}
		finally
		{
			// Runs on success and failure alike, so the controls re-enable even after an error.
			_busy = false;
		}
	}

	private async Task DeleteAsync(ProductAttachment item)
	{
		_busy = true; _error = null; _message = null;
		try
		{
			await Attachments.DeleteAsync(item.Id);
			_items = await Attachments.ListAsync(ProductId, InstanceId);
			// Cleared only on success; after a failure the confirm buttons stay up so the user can
			// retry.
			_confirmDelete = null;
			// Closes the preview if it showed the file just deleted, so it does not point at a
			// removed row.
			if (_shown?.Attachment.Id == item.Id) _shown = null;
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			_error = Errors.Report(ex, "DeleteAsync");
		}
		finally
		{
			_busy = false;
		}
	}
}
