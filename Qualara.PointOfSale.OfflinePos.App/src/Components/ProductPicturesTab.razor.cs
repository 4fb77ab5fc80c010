/*
 * Manages one product's pictures: it lists them, uploads a file, makes one picture primary and
 * removes one, all through ProductPictures, and it loads thumbnails through ProductCards. Every
 * action goes through RunAsync. RunAsync marks the tab busy, runs the change, reloads the whole
 * list, renders it, fetches missing thumbnails one at a time with a render after each, and finally
 * raises OnChanged. While busy, the upload input and every button are disabled. The first load
 * uses the same path with a change that does nothing, and it runs only when ProductId differs from
 * the last one loaded.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public class ProductPicturesTab : ComponentBase
{
	[Inject] private ProductCards Cards { get; set; } = null!;
	[Inject] private ProductPictures Pictures { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	[Parameter, EditorRequired] public int ProductId { get; set; }

	/// <summary>A picture was added, made primary, or removed.</summary>
	[Parameter] public EventCallback OnChanged { get; set; }

	/// <summary>
	/// Thumbnail sources keyed by media item id. Nothing clears this cache, so entries survive
	/// reloads and a ProductId change, and only ids missing from it are fetched. A fetch that
	/// returns null is not stored, so that id is tried again on the next run.
	/// </summary>
	private readonly Dictionary<int, string> _thumbnails = new();
	private IReadOnlyList<ProductPicture>? _items;
	/// <summary>
	/// The product id of the last load. It stops a parent re-render with the same id from reloading
	/// the list.
	/// </summary>
	private int? _loadedFor;
	/// <summary>
	/// This stays true for the whole of RunAsync, including the thumbnail fetches.
	/// </summary>
	private bool _busy;
	private string? _error;
	private string? _message;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "product-pictures");
		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-line-edit");
		builder.OpenElement(4, "label");
		builder.AddAttribute(5, "class", "pos-secondary bank-file product-picture-input-label");
		builder.OpenComponent<Icon>(6);
		builder.AddComponentParameter(7, "Name", "plus");
		builder.CloseComponent();
		builder.AddContent(8, T["Tilføj billede"]);
		builder.OpenComponent<InputFile>(9);
		builder.AddComponentParameter(10, "class", "bank-file-input product-picture-input");
		builder.AddComponentParameter(11, "accept", "image/*");
		builder.AddComponentParameter(12, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, AddAsync));
		builder.AddComponentParameter(13, "disabled", _busy);
		builder.CloseComponent();
		builder.CloseElement();
		builder.CloseElement();
		if (_error is not null)
		{
			builder.OpenElement(14, "p");
			builder.AddAttribute(15, "class", "pos-error");
			builder.AddContent(16, _error);
			builder.CloseElement();
		}
		if (_message is not null)
		{
			builder.OpenElement(17, "p");
			builder.AddAttribute(18, "class", "pos-muted");
			builder.AddContent(19, _message);
			builder.CloseElement();
		}
		if (_items is null)
		{
			builder.OpenElement(20, "p");
			builder.AddAttribute(21, "class", "pos-muted");
			builder.AddContent(22, T["Henter …"]);
			builder.CloseElement();
		}
		else if (_items.Count == 0)
		{
			builder.OpenElement(23, "p");
			builder.AddAttribute(24, "class", "pos-muted");
			builder.AddContent(25, T["Ingen billeder."]);
			builder.CloseElement();
		}
		else
		{
			builder.OpenElement(26, "div");
			builder.AddAttribute(27, "class", "pos-card-images product-picture-list");
			foreach (var item in _items)
			{
				builder.OpenElement(28, "figure");
				// Only the primary picture gets the extra class.
				builder.AddAttribute(29, "class", "product-picture " + (item.IsPrimary ? "product-picture-primary" : ""));
				// A picture with no cached thumbnail, whether still loading or fetched as null,
				// shows an empty placeholder box.
				var thumbnail = _thumbnails.GetValueOrDefault(item.MediaItemId);
				if (thumbnail is not null)
				{
					builder.OpenElement(30, "img");
					builder.AddAttribute(31, "src", thumbnail);
					builder.AddAttribute(32, "alt");
					builder.CloseElement();
				}
				else
				{
					builder.AddMarkupContent(33, "<div class=\"product-picture-empty\"></div>");
				}
				builder.OpenElement(34, "figcaption");
				if (item.IsPrimary)
				{
					builder.OpenElement(35, "span");
					builder.AddAttribute(36, "class", "pos-badge");
					builder.AddContent(37, T["Primært"]);
					builder.CloseElement();
				}
				else
				{
					builder.OpenElement(38, "button");
					builder.AddAttribute(39, "class", "pos-link product-picture-primary-button");
					builder.AddAttribute(40, "disabled", _busy);
					builder.AddAttribute(41, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MakePrimaryAsync(item)));
					builder.AddContent(42, T["Gør primært"]);
					builder.CloseElement();
				}
				builder.OpenElement(43, "button");
				builder.AddAttribute(44, "class", "pos-link product-picture-remove");
				builder.AddAttribute(45, "title", T["Fjern"]);
				builder.AddAttribute(46, "disabled", _busy);
				builder.AddAttribute(47, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveAsync(item)));
				builder.OpenComponent<Icon>(48);
				builder.AddComponentParameter(49, "Name", "x");
				builder.CloseComponent();
				builder.CloseElement();
				builder.CloseElement();
				builder.CloseElement();
			}
			builder.CloseElement();
		}
		builder.CloseElement();
	}

	protected override async Task OnParametersSetAsync()
	{
		// For example, a parent that re-renders with ProductId 5 after 5 is loaded returns here
		// without fetching anything.
		if (_loadedFor == ProductId) return;
		_loadedFor = ProductId;
		// On the very first load both done and _items are null, so RunAsync does not raise
		// OnChanged. After a switch to another ProductId, _items is already set, so that load does
		// raise it.
		await RunAsync(null, () => Task.CompletedTask);
	}

	private Task AddAsync(InputFileChangeEventArgs e) => RunAsync(
		T.Format("{0} er lagt på produktet.", e.File.Name),
		async () =>
		{
			// The id is copied before the stream is read, so the upload goes to the product that
			// was shown when reading began.
			var productId = ProductId;
			// A file larger than 30,000,000 bytes fails while it is read. RunAsync then reports
			// the exception and nothing is added.
			await using var stream = e.File.OpenReadStream(maxAllowedSize: 30_000_000);
			using var memory = new MemoryStream();
			// The whole file is buffered in memory and then copied to an array for the upload.
			await stream.CopyToAsync(memory);
			await Pictures.AddAsync(productId, e.File.Name, e.File.ContentType, memory.ToArray());
		});

	private Task MakePrimaryAsync(ProductPicture item) =>
		RunAsync(null, () => Pictures.MakePrimaryAsync(ProductId, item.Id));

	private Task RemoveAsync(ProductPicture item) =>
		RunAsync(T["Billedet er fjernet."], () => Pictures.RemoveAsync(ProductId, item.Id));

	private async Task RunAsync(string? done, Func<Task> change)
	{
		// This is worked out before anything changes. It is false only for a first load, and true
		// for an upload or removal (done is set) and for making a picture primary (_items is
		// already loaded).
		var changes = done is not null || _items is not null;
		_busy = true;
		_error = null;
		_message = null;
		try
		{
			// The change runs before the reload, so the list that is shown already reflects it.
			await change();
			_items = await Pictures.ListAsync(ProductId);
			_message = done;

			/* Show the list first and fill the thumbnails in as each
			   arrives, re-rendering once per picture. */
			StateHasChanged();
			// Thumbnails are fetched one after another, each awaited, with a render after each
			// one, whether or not an image came back.
			foreach (var item in _items.Where(it => !_thumbnails.ContainsKey(it.MediaItemId)))
			{
				var image = await Cards.ImageAsync(item.MediaItemId);
				if (image is not null) _thumbnails[item.MediaItemId] = image;
				StateHasChanged();
			}

			// The parent is notified only after every thumbnail fetch has finished.
			if (changes) await OnChanged.InvokeAsync();
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			// A failed first load becomes an empty list so the loading note goes away. A list that
			// was loaded earlier stays on screen next to the error.
			_items ??= Array.Empty<ProductPicture>();
			_error = Errors.Report(e);
		}
		finally { _busy = false; }
	}
}
