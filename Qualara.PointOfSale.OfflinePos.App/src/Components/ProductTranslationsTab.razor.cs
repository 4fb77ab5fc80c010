using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Sprogversionerne af produktet: navn og beskrivelse pr. sprog, som Sapera
/// har slået til. Hvert sprog gemmes for sig.
/// </summary>
public partial class ProductTranslationsTab
{
	[Inject] private ProductTranslations Translations { get; set; } = default!;
	[Inject] private UiErrors Errors { get; set; } = default!;
	[Inject] private Texts T { get; set; } = default!;

	/// <summary>Produktet der redigeres.</summary>
	[Parameter, EditorRequired] public int ProductId { get; set; }

	/// <summary>De redigerbare oversættelser, én pr. sprog.</summary>
	private List<TranslationEdit>? _items;
	private int? _loadedFor;
	private bool _busy;
	private string? _error;
	private string? _message;

	protected override async Task OnParametersSetAsync()
	{
		// Blazor calls this on every parameter change, not only when the product changes, so
		// reloading only for a new ProductId keeps the staff's unsaved edits in the text fields.
		if (_loadedFor == ProductId)
			return;

		_loadedFor = ProductId;
		// Clearing the list first makes the markup show the loading text rather than the previous
		// product's languages while the new list loads.
		_items = null;
		_error = null;

		try
		{
			var rows = await Translations.ListAsync(ProductId);
			_items = rows.Select(it => new TranslationEdit(it)).ToList();
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			// An empty list after a failure shows the error together with the "no other languages"
			// text instead of leaving the loading text up.
			_items = [];
			_error = Errors.Report(ex);
		}
	}

	/// <summary>
	/// Only this one language is saved; the other rows keep their unsaved edits.
	/// </summary>
	private async Task SaveAsync(TranslationEdit item)
	{
		_busy = true;
		_error = null;
		_message = null;
		try
		{
			await Translations.SaveAsync(ProductId, item.CultureName, item.Name, item.Description);
			_message = T.Format("{0} er gemt.", item.Language);
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			_error = Errors.Report(ex);
		}
		finally
		{
			// Re-enables every save button, whether the save succeeded or failed.
			_busy = false;
		}
	}

	/// <summary>
	/// Ét sprogs oversættelse af produktet; navn og beskrivelse redigeres i
	/// tekstfelterne.
	/// </summary>
	private sealed class TranslationEdit(ProductTranslation row)
	{
		public string CultureName { get; } = row.CultureName;

		public string Language { get; } = row.Language;

		public string? Name { get; set; } = row.Name;

		public string? Description { get; set; } = row.Description;
	}
}
