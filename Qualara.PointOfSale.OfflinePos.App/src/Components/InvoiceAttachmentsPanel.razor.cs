/*
 * Shows one invoice's attachments as a hand-built Blazor render tree, and lets the user open,
 * upload and delete them against the store in Owner. OnParametersSetAsync loads the list once for
 * each invoice id. Every user action, and the load itself, goes through RunAsync, which sets the
 * busy flag while it runs and turns any failure into a text shown above the list. Opening a file
 * fetches its bytes into a data URL for an iframe or a download link. Deleting takes two clicks:
 * the first marks the row, the second removes the file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components {

	/// <summary>
	/// The attachment list and upload for one invoice. The files are kept in
	/// the invoice's own store unless <see cref="Source"/> names another one.
	/// </summary>
	public class InvoiceAttachmentsPanel : ComponentBase {
		/// <summary>
		/// Formats the added date as day-month-year with dashes.
		/// </summary>
		private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");
		[Inject] private InvoiceFiles Files { get; set; } = null!;
		[Inject] private UiErrors Errors { get; set; } = null!;
		[Inject] private Texts T { get; set; } = null!;

		/// <summary>The invoice whose attachments are listed.</summary>
		[Parameter, EditorRequired] public int InvoiceId { get; set; }

		/// <summary>
		/// Where the files are kept. Defaults to the invoice's own store.
		/// </summary>
		[Parameter] public IOwnerFiles? Source { get; set; }

		/// <summary>The store the files are read from and written to.</summary>
		private IOwnerFiles Owner => Source ?? Files;

		/// <summary>What to say when there are no files; a standard text when not given.</summary>
		[Parameter] public string? EmptyText { get; set; }

		/// <summary>
		/// Null while the list is loading and the loading text is shown; once a load has finished
		/// it is never null.
		/// </summary>
		private IReadOnlyList<InvoiceAttachmentItem>? _items;
		/// <summary>
		/// The opened attachment with its data URL, rendered under the list; null when nothing is
		/// open.
		/// </summary>
		private (InvoiceAttachmentItem Item, string Media)? _shown;
		/// <summary>
		/// Id of the single row showing the confirm and cancel buttons instead of the delete icon.
		/// </summary>
		private int? _confirmDelete;
		/// <summary>
		/// Invoice id the list was last loaded for; it is set before loading, so a failed load is
		/// not retried until the id changes.
		/// </summary>
		private int? _loadedFor;
		/// <summary>
		/// True while an action runs; it disables the delete buttons and the file input.
		/// </summary>
		private bool _busy;
		private string? _error;

		/// <inheritdoc />
		protected override void BuildRenderTree(RenderTreeBuilder builder) {
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "invoice-attachments");
			if (_error != null) {
				builder.OpenElement(2, "p");
				builder.AddAttribute(3, "class", "pos-error");
				builder.AddContent(4, _error);
				builder.CloseElement();
			}
			if (_items == null) {
				builder.OpenElement(5, "p");
				builder.AddAttribute(6, "class", "pos-muted");
				builder.AddContent(7, T["Henter vedhæftninger …"]);
				builder.CloseElement();
			} else {
				foreach (InvoiceAttachmentItem item in _items) {
					RenderItem(builder, item);
				}
				// The upload control and any preview still render below this empty message.
				if (_items.Count == 0) {
					builder.OpenElement(39, "p");
					builder.AddAttribute(40, "class", "pos-muted");
					builder.AddContent(41, EmptyText ?? T["Fakturaen har ingen vedhæftninger."]);
					builder.CloseElement();
				}
				RenderUpload(builder);
				RenderShown(builder);
			}
			builder.CloseElement();
		}

		/// <summary>
		/// Each row has an open button and one of three right-hand parts: an empty span for files
		/// that cannot be removed, the confirm and cancel pair for the row awaiting deletion, or
		/// the delete icon.
		/// </summary>
		private void RenderItem(RenderTreeBuilder builder, InvoiceAttachmentItem item) {
			builder.OpenElement(8, "div");
			builder.AddAttribute(9, "class", "product-attachment invoice-attachment");

			builder.OpenElement(10, "button");
			builder.AddAttribute(11, "class", "pos-history-row invoice-attachment-open");
			builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenAsync(item)));
			builder.OpenElement(13, "span");
			builder.AddAttribute(14, "class", "pos-history-number");
			builder.AddContent(15, item.Title);
			builder.CloseElement();
			builder.AddMarkupContent(16, "\n\t\t\t\t\t");
			builder.OpenElement(17, "span");
			builder.AddAttribute(18, "class", "pos-muted");
			// When AddedAt is null the date span is left empty.
			builder.AddContent(19, item.AddedAt?.ToLocalTime().ToString("dd-MM-yyyy", Danish));
			builder.CloseElement();
			builder.CloseElement();

			if (item.IsNotRemovable) {
				builder.AddMarkupContent(20, "<span></span>");
			} else if (_confirmDelete == item.Id) {
				builder.OpenElement(21, "button");
				builder.AddAttribute(22, "class", "pos-danger invoice-attachment-delete-yes");
				builder.AddAttribute(23, "disabled", _busy);
				builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteAsync(item)));
				builder.AddContent(25, T["Ja, slet filen"]);
				builder.CloseElement();
				builder.AddMarkupContent(26, "\n\t\t\t\t\t");
				builder.OpenElement(27, "button");
				builder.AddAttribute(28, "class", "pos-secondary");
				// Only clears the mark; the component re-renders after the event handler, so the
				// delete icon returns.
				builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirmDelete = null; }));
				builder.AddContent(30, T["Annullér"]);
				builder.CloseElement();
			} else {
				builder.OpenElement(31, "button");
				builder.AddAttribute(32, "class", "pos-icon-button invoice-attachment-delete");
				builder.AddAttribute(33, "title", T["Slet"]);
				builder.AddAttribute(34, "disabled", _busy);
				builder.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirmDelete = item.Id; }));
				builder.OpenComponent<Icon>(36);
				builder.AddComponentParameter(37, "Name", "x");
				builder.AddComponentParameter(38, "Size", 16);
				builder.CloseComponent();
				builder.CloseElement();
			}

			builder.CloseElement();
		}

		private void RenderUpload(RenderTreeBuilder builder) {
			builder.OpenElement(42, "label");
			builder.AddAttribute(43, "class", "pos-secondary bank-file invoice-attachment-input-label");
			builder.AddContent(44, T["Tilføj fil"]);
			builder.OpenComponent<InputFile>(45);
			builder.AddComponentParameter(46, "data-hotkey", "Alt+F");
			builder.AddComponentParameter(47, "title", T["Tilføj fil"]);
			builder.AddComponentParameter(48, "class", "bank-file-input invoice-attachment-input");
			builder.AddComponentParameter(49, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, AddAsync));
			builder.AddComponentParameter(50, "disabled", _busy);
			builder.CloseComponent();
			builder.CloseElement();
		}

		private void RenderShown(RenderTreeBuilder builder) {
			// With no opened file, nothing is rendered.
			if (_shown is not { } shown) return;
			// Files that can be shown get an inline iframe; any other file gets a download link
			// under its file name.
			if (shown.Item.CanShow) {
				builder.OpenElement(51, "iframe");
				builder.AddAttribute(52, "class", "pos-pdf-preview invoice-attachment-preview");
				builder.AddAttribute(53, "src", shown.Media);
				builder.AddAttribute(54, "title", shown.Item.Title);
				builder.CloseElement();
			} else {
				builder.OpenElement(55, "a");
				builder.AddAttribute(56, "class", "pos-secondary");
				builder.AddAttribute(57, "href", shown.Media);
				builder.AddAttribute(58, "download", shown.Item.FileName);
				builder.AddContent(59, T.Format("Hent {0}", shown.Item.FileName));
				builder.CloseElement();
			}
		}

		/// <inheritdoc />
		protected override async Task OnParametersSetAsync() {
			if (_loadedFor == InvoiceId) return;
			_loadedFor = InvoiceId;
			_items = null;
			_shown = null;
			_confirmDelete = null;
			await RunAsync(async () => _items = await Owner.AttachmentsAsync(InvoiceId));
			// A failed load leaves _items null, and this sets it to an empty list so the panel
			// stops showing the loading text.
			_items ??= Array.Empty<InvoiceAttachmentItem>();
		}

		private async Task OpenAsync(InvoiceAttachmentItem item) => await RunAsync(async () => {
			byte[] bytes = await Owner.ContentAsync(item.MediaItemId);
			// Without a stored type, the bytes are offered as a generic binary download.
			string mime = string.IsNullOrWhiteSpace(item.MimeType) ? "application/octet-stream" : item.MimeType;
			// For example, type application/pdf with bytes 01 02 03 gives
			// "data:application/pdf;base64,AQID".
			_shown = (item, "data:" + mime + ";base64," + Convert.ToBase64String(bytes));
		});

		private async Task AddAsync(InputFileChangeEventArgs e) => await RunAsync(async () => {
			// The id and store are read before any await, so the file is added to the invoice that
			// was current when it was picked.
			int invoiceId = InvoiceId;
			IOwnerFiles owner = Owner;
			// Files over 30,000,000 bytes make the read fail, and RunAsync reports the error.
			await using Stream source = e.File.OpenReadStream(maxAllowedSize: 30_000_000L);
			using MemoryStream memory = new MemoryStream();
			await source.CopyToAsync(memory);
			// The whole file is buffered in memory and passed to the store as one array.
			await owner.AddAsync(invoiceId, e.File.Name, e.File.ContentType, memory.ToArray());
			_items = await Owner.AttachmentsAsync(InvoiceId);
		});

		private async Task DeleteAsync(InvoiceAttachmentItem item) => await RunAsync(async () => {
			await Owner.DeleteAsync(item.Id);
			_confirmDelete = null;
			// Closes the preview if it belonged to the deleted file.
			if (_shown?.Item.Id == item.Id) _shown = null;
			_items = await Owner.AttachmentsAsync(InvoiceId);
		});

		/// <summary>
		/// Clears the previous error, runs the action, and lets Errors.Report turn any exception
		/// into the text shown above the list.
		/// </summary>
		private async Task RunAsync(Func<Task> action) {
			_busy = true;
			_error = null;
			try {
				await action();
			} catch (Exception ex) when (ex is not OutOfMemoryException) {
				_error = Errors.Report(ex);
			} finally {
				// Reset even on failure, so the buttons are enabled again.
				_busy = false;
			}
		}
	}
}
