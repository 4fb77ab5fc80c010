#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Serial-number selection for a serial-numbered article. With <see cref="OnBuyBack"/>, a Sapera search offers
/// instances of the article to buy back under used-goods VAT.
/// </summary>
public partial class InstanceDialog
{
	[Inject]
	private ProductInstances Instances { get; set; } = default!;

	[Inject]
	private RegisterAccess Access { get; set; } = default!;

	[Inject]
	private SaleSession Sale { get; set; } = default!;

	[Inject]
	private SnapshotCatalog Catalog { get; set; } = default!;

	[Inject]
	private UiErrors Errors { get; set; } = default!;

	[Inject]
	private Texts T { get; set; } = default!;

	/// <summary>Article the instance is chosen for.</summary>
	[Parameter, EditorRequired]
	public CatalogProduct Product { get; set; } = default!;

	/// <summary>Raised with the chosen instance.</summary>
	[Parameter, EditorRequired]
	public EventCallback<ProductInstanceOption> OnChosen { get; set; }

	/// <summary>Raised when the dialog is cancelled.</summary>
	[Parameter, EditorRequired]
	public EventCallback OnCancel { get; set; }

	/// <summary>
	/// Enables buy-back from Sapera: the list becomes a Sapera search, and the chosen candidate is raised.
	/// </summary>
	[Parameter]
	public EventCallback<InstanceListItem> OnBuyBack { get; set; }

	private string? _filter;
	private IReadOnlyList<ProductInstanceOption> _instances = [];
	private bool _buyBackAllowed;
	private bool _buyBack;
	private string? _buyBackSearch;
	private IReadOnlyList<InstanceListItem>? _candidates;
	private bool _busy;
	private string? _error;

	/// <summary>Buy-back is offered only when it is handled and the register is logged in.</summary>
	protected override async Task OnInitializedAsync()
	{
		// Without a buy-back handler or while logged out the server is never asked, and the
		// buy-back button stays hidden.
		if (!OnBuyBack.HasDelegate || !Access.IsLoggedIn)
			return;
		// Any failure just hides the buy-back button; picking from stock still works.
		try { _buyBackAllowed = await Instances.BuyBackAllowedAsync(); }
		catch (Exception e) when (e is not OutOfMemoryException) { _buyBackAllowed = false; }
	}

	/// <summary>Switches to buy-back and searches with the current search term.</summary>
	private async Task StartBuyBackAsync()
	{
		// Set before searching so the view switches at once and shows the busy text while the
		// search runs.
		_buyBack = true;
		await SearchBuyBackAsync();
	}

	private async Task SearchBuyBackAsync()
	{
		// While busy, the search button is disabled, so searches don't overlap. The old error is
		// cleared because the markup shows an error in preference to the busy text.
		_busy = true;
		_error = null;
		// A null list means nothing has been searched yet. An empty list shows the "nothing found"
		// message.
		try { _candidates = await Instances.BuyBackCandidatesAsync(Product.ProductId, Product.VariantId, _buyBackSearch); }
		catch (Exception e) when (e is not OutOfMemoryException) { _error = Errors.Report(e); }
		finally { _busy = false; }
	}

	/// <summary>
	/// Matches the trimmed term against any of four fields, ignoring case in the current culture. A
	/// null field never matches.
	/// </summary>
	private IEnumerable<ProductInstanceOption> Visible =>
		string.IsNullOrWhiteSpace(_filter)
			? _instances
			: _instances.Where(it => new[] { it.SerialNumber, it.Identifier, it.RegistrationNumber, it.DisplayName }
				.Any(text => text?.Contains(_filter.Trim(), System.StringComparison.CurrentCultureIgnoreCase) == true));

	/// <summary>Serial numbers not already on the basket or sold.</summary>
	protected override void OnParametersSet()
	{
		// Ids on basket lines plus sold ids. Lines without an instance drop out through
		// OfType<int>.
		var taken = Sale.Lines.Select(it => it.Instance?.Id).OfType<int>().Concat(Sale.SoldInstanceIds).ToHashSet();
		// Recomputed on every parameter set, so an instance already taken is never offered again.
		_instances = [.. Catalog.Instances(Product.ProductId, Product.VariantId).Where(it => !taken.Contains(it.Id))];
	}

	/// <summary>
	/// Identifier and registration number are left out when equal to the label, and blank parts are
	/// skipped. For example, only a DisplayName "X" on a used item gives "X · brugt".
	/// </summary>
	private string Details(ProductInstanceOption instance) => string.Join(" · ",
		new[]
		{
			instance.Identifier != instance.Label ? instance.Identifier : null,
			instance.RegistrationNumber != instance.Label ? instance.RegistrationNumber : null,
			instance.DisplayName,
			instance.IsUsed ? T["brugt"] : null,
		}.Where(it => !string.IsNullOrWhiteSpace(it)));
}
