/*
 * Dialog that loads the store's stock drafts, preselects one and adds the given product, variant
 * or serial-numbered instances to it as draft lines. Loading and adding both go through RunAsync,
 * which sets the busy flag and the error text for the markup. After a successful add, OnAdded
 * receives a summary text and then OnClose is raised.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Components;

using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;

/// <summary>Tilføj en eller flere varer til en af butikkens lagerkladder.</summary>
public partial class AddToStockDraftDialog: ComponentBase
{
	/// <summary>Varens/instansens navn — kun til visning.</summary>
	[Parameter, EditorRequired] public string Name { get; set; } = "";

	/// <summary>Varen og evt. varianten.</summary>
	[Parameter, EditorRequired] public int ProductId { get; set; }
	[Parameter] public int? VariantId { get; set; }

	/// <summary>Instanser med serienummer — én instans anvendes (<see cref="InstanceId"/>), flere
	/// føres som egne varelinjer (<see cref="Instances"/>, hver med sin egen vare, variant og instans).</summary>
	[Parameter] public int? InstanceId { get; set; }
	/// <summary>
	/// When set, this list replaces ProductId, VariantId and InstanceId in AddAsync.
	/// </summary>
	[Parameter] public IReadOnlyList<(int ProductId, int? VariantId, int InstanceId)>? Instances { get; set; }

	/// <summary>Forudfyldt antal.</summary>
	[Parameter] public int Count { get; set; } = 1;

	/// <summary>Hvad der tilføjedes.</summary>
	[Parameter] public EventCallback<string> OnAdded { get; set; }
	[Parameter, EditorRequired] public EventCallback OnClose { get; set; }

	[Inject] private StockDrafts Drafts { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	private IReadOnlyList<StockDraftSummary>? _drafts;
	private StockDraftSummary? _draft;
	private string? _error;
	private bool _busy;
	private int _count = 1;
	private bool IsInstance => InstanceId != null || Instances != null;
	/// <summary>
	/// With no draft selected, this is 1.
	/// </summary>
	private int Minimum => _draft?.AllowsNegative == true ? -999 : (_draft?.AllowsZero == true ? 0 : 1);

	protected override async Task OnInitializedAsync()
	{
		// A preset count below 1 becomes 1, so 0 or -2 both start at 1.
		_count = Math.Max(1, Count);
		await RunAsync(async () =>
		{
			_drafts = await Drafts.ListAsync();
			// Falls back to the first draft when the last used id is not listed, and stays null on
			// an empty list.
			_draft = _drafts.FirstOrDefault(it => it.Id == Drafts.LastDraftId) ?? _drafts.FirstOrDefault();
		});
	}

	private Task AddAsync() => RunAsync(async () =>
	{
		// Each instance gets its own line with the same count, so three instances give three
		// lines.
		List<StockDraftItem> items = Instances == null
			? [new StockDraftItem(ProductId, VariantId, _count, null, null) { InstanceIds = InstanceId is int id ? [id] : null }]
			: Instances.Select(it => new StockDraftItem(it.ProductId, it.VariantId, _count, null, null)
				{ InstanceIds = [it.InstanceId] }).ToList();
		var number = await Drafts.AddAsync(_draft!.Id, items);
		// The total is count times lines, so a count of 2 over 3 lines reports 6.
		await OnAdded.InvokeAsync(T.Format("{0} stk. lagt i {1} (bilag {2})", _count * items.Count, _draft.Name, number));
		await OnClose.InvokeAsync();
	});

	private async Task RunAsync(Func<Task> action)
	{
		_busy = true;
		_error = null;
		try
		{
			await action();
		}
		catch (OfflineException)
		{
			_error = T["Sapera kan ikke nås lige nu. Lagerkladder kræver forbindelse."];
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			// Any other exception except OutOfMemoryException is passed to Errors.Report, whose
			// returned text is shown.
			_error = Errors.Report(exception);
		}
		finally
		{
			// Runs even after an error, so the busy state is always cleared.
			_busy = false;
		}
	}
}
