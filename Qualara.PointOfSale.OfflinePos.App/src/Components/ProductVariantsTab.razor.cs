using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Varianterne under et produkt med navn, variantnummer, EAN, kostpris og
/// aktiv-flag pr. variant, samt lagerbeholdningen pr. variant.
///
/// <para>Hver variant gemmes for sig; knappen er kun aktiv når rækken er
/// ændret.</para>
/// </summary>
public partial class ProductVariantsTab
{
	/// <summary>
	/// Stock is always shown with Danish number formatting, whatever the current culture is; for
	/// example 2.5 is shown as "2,5".
	/// </summary>
	private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

	[Inject] private ProductVariants VariantList { get; set; } = default!;
	[Inject] private UiErrors Errors { get; set; } = default!;
	[Inject] private Texts T { get; set; } = default!;

	/// <summary>Produktet der redigeres.</summary>
	[Parameter, EditorRequired] public int ProductId { get; set; }

	/// <summary>
	/// Lagerbeholdningen pr. variant-id. Varianter uden et tal vises som "–".
	/// </summary>
	[Parameter] public IReadOnlyDictionary<int, decimal?> Stock { get; set; } = new Dictionary<int, decimal?>();

	/// <summary>
	/// De redigerbare felter pr. variant; <c>Row</c> er det sidst gemte, så en
	/// ændring gemmes med de øvrige felter urørt.
	/// </summary>
	private sealed class VariantEdit(VariantRow row)
	{
		public VariantRow Row { get; set; } = row;

		public string Name { get; set; } = row.Name;

		public string? Identifier { get; set; } = row.Identifier;

		public string? Gtin { get; set; } = row.Gtin;

		public decimal? CostPrice { get; set; } = row.CostPrice;

		public bool IsEnabled { get; set; } = row.IsEnabled;

		/// <summary>
		/// Starts from the stored row, so fields that cannot be edited here are saved unchanged.
		/// </summary>
		public VariantRow ToRow() =>
			Row with { Name = Name, Identifier = Identifier, Gtin = Gtin, CostPrice = CostPrice, IsEnabled = IsEnabled };

		/// <summary>
		/// Record equality against the last saved row, so the save button stays disabled until a
		/// field really differs, and goes disabled again once that row is saved.
		/// </summary>
		public bool IsChanged => ToRow() != Row;
	}

	private List<VariantEdit>? _items;
	private int? _loadedFor;
	private bool _busy;
	private string? _error;
	private string? _message;

	protected override async Task OnParametersSetAsync()
	{
		// Reload only for a new product; other parameter changes, such as new stock figures, must
		// not wipe unsaved edits.
		if (_loadedFor == ProductId)
			return;

		_loadedFor = ProductId;
		_items = null;
		_error = null;

		try
		{
			IReadOnlyList<VariantRow> rows = await VariantList.ListAsync(ProductId);
			_items = rows.Select(it => new VariantEdit(it)).ToList();
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			// An empty list after a failure replaces the loading text, and the error is shown
			// above it.
			_items = [];
			_error = Errors.Report(ex);
		}
	}

	private async Task SaveAsync(VariantEdit item)
	{
		_busy = true;
		_error = null;
		_message = null;
		try
		{
			VariantRow after = item.ToRow();
			// Both the old and the new row are passed to the save call.
			await VariantList.SaveAsync(item.Row, after);
			// Updated only after a successful save, so a failed save leaves the row marked as
			// changed and it can be retried.
			item.Row = after;
			_message = T.Format("{0} er gemt.", after.Name);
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
}
