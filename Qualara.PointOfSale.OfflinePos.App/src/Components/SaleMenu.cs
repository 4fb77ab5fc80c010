/*
 * Builds the entries of the sale screen's menu. Each entry pairs a label key with an optional
 * server command, a SaleMenuItem kind that decides how the screen handles it, and an online
 * requirement. The toolbar entries are built once in the constructor. Groups builds a new list on
 * every call, so its demo toggles read the current SimulateOffline flag and the proposal argument.
 * All puts the toolbar before the groups, and Find searches that sequence for a command.
 */
using Qualara.PointOfSale.OfflinePos.App.Sync;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Postene i salgsskærmens menu: værktøjslinjen og de grupperede punkter for kunde,
/// salg, kasse og drift.
/// </summary>
public sealed class SaleMenu
{
	/// <summary>
	/// Read only for SimulateOffline when Groups builds the offline toggle label. The constructor
	/// replaces the null! placeholder.
	/// </summary>
	private SyncService _sync = null!;

	public SaleMenu(SyncService sync)
	{
		_sync = sync;
		// These four entries are created once and not rebuilt, unlike Groups. Resume and Reserve
		// carry their own SaleMenuItem kinds, while Park and Discard use the plain Command kind.
		// Only Reserve is marked as needing a connection.
		Tools = [
			new(Texts.K("Parker"), SaleScreenButtonCommandKind.ParkSale, SaleMenuItem.Command),
			new(Texts.K("Genoptag"), SaleScreenButtonCommandKind.ResumeSale, SaleMenuItem.Resume),
			new(Texts.K("Reserver"), SaleScreenButtonCommandKind.ReserveSale, SaleMenuItem.Reserve, NeedsOnline: true),
			new(Texts.K("Fortryd"), SaleScreenButtonCommandKind.DiscardSale, SaleMenuItem.Command)];
	}

	/// <summary>
	/// Shared by every caller. All and Find place these entries ahead of the grouped ones.
	/// </summary>
	public IReadOnlyList<SaleMenuEntry> Tools { get; }

	/// <param name="proposal">Vælger hvilken løsning toggle-punktet viser som målet.</param>
	public IReadOnlyList<SaleMenuGroup> Groups(bool proposal) => [
		new(Texts.K("Kunde"), [
			new(Texts.K("Vælg kunde"), SaleScreenButtonCommandKind.SelectCustomer, SaleMenuItem.Command),
			new(Texts.K("Opret privatkunde"), SaleScreenButtonCommandKind.CreatePersonCustomer, SaleMenuItem.Command),
			new(Texts.K("Opret firmakunde"), SaleScreenButtonCommandKind.CreateOrganizationCustomer, SaleMenuItem.Command)
		]),
		new(Texts.K("Salg"), [
			new(Texts.K("Ny ekspedition"), SaleScreenButtonCommandKind.ShowStartSaleScreen, SaleMenuItem.Command),
			new(Texts.K("Rabatter"), SaleScreenButtonCommandKind.ManageDiscounts, SaleMenuItem.Discounts),
			new(Texts.K("Returnering af salg"), SaleScreenButtonCommandKind.RefundSale, SaleMenuItem.ReturnSale),
			new(Texts.K("Hent salgsordre"), SaleScreenButtonCommandKind.AddSalesOrderToSale, SaleMenuItem.Command, NeedsOnline: true),
			new(Texts.K("Hent faktura"), null, SaleMenuItem.Invoice, NeedsOnline: true),
			new(Texts.K("Depositum"), SaleScreenButtonCommandKind.RegisterDeposit, SaleMenuItem.Deposit),
			new(Texts.K("Overfør til faktura"), SaleScreenButtonCommandKind.ConvertToInvoice, SaleMenuItem.Command),
			new(Texts.K("Overfør til salgsordre"), SaleScreenButtonCommandKind.ConvertToSalesOrder, SaleMenuItem.Command),
			new(Texts.K("Vis DB/DG"), SaleScreenButtonCommandKind.ProfitSummary, SaleMenuItem.Profit),
			new(Texts.K("Kostpris som salgspris (hele salget)"), SaleScreenButtonCommandKind.SetCostPriceAsSalesPrice, SaleMenuItem.Command),
			new(Texts.K("Dan byttemærke for valgt linje"), SaleScreenButtonCommandKind.CreateOrPrintSaleItemExchangeLabels, SaleMenuItem.Command, NeedsOnline: true),
			new(Texts.K("Dan byttemærker for alle linjer"), SaleScreenButtonCommandKind.CreateOrPrintSaleExchangeLabels, SaleMenuItem.Command, true),
			new(Texts.K("Benyt byttemærke"), null, SaleMenuItem.UseExchangeLabel, NeedsOnline: true),
			new(Texts.K("Udlån"), SaleScreenButtonCommandKind.LendOutSale, SaleMenuItem.Command, NeedsOnline: true),
			new(Texts.K("Flyt salg til produktion"), SaleScreenButtonCommandKind.MoveSaleToComposition, SaleMenuItem.Command),
			new(Texts.K("Planlæg afhentning"), SaleScreenButtonCommandKind.PlanAcquisition, SaleMenuItem.Command),
			new(Texts.K("Vis budgetoversigt"), SaleScreenButtonCommandKind.ShowBudgetOverview, SaleMenuItem.Budget, NeedsOnline: true)
		]),
		new(Texts.K("Kasse"), [
			new(Texts.K("Åbn kasseskuffe"), SaleScreenButtonCommandKind.OpenCashDrawer, SaleMenuItem.Command),
			new(Texts.K("Udbetaling fra kassen"), SaleScreenButtonCommandKind.OutgoingExpense, SaleMenuItem.Payout),
			// The sale-screen commands have no cash deposit, so the entry is shown as not ready.
			new(Texts.K("Kontant indbetaling"), null, SaleMenuItem.Command, false, false),
			new(Texts.K("Udskriv seneste korttransaktion"), SaleScreenButtonCommandKind.ReprintLatestCardReceipt, SaleMenuItem.LatestCardReceipt),
			new(Texts.K("Annullér seneste korttransaktion"), SaleScreenButtonCommandKind.CancelLatestCardTransaction, SaleMenuItem.Command, false, false),
			new(Texts.K("X-rapport"), SaleScreenButtonCommandKind.GenerateXReport, SaleMenuItem.XReport),
			new(Texts.K("Kasseopgørelse"), null, SaleMenuItem.RegisterClosing, NeedsOnline: true),
			new(Texts.K("Kasseopgørelser"), null, SaleMenuItem.RegisterClosings, NeedsOnline: true),
			new(Texts.K("Terminalafstemning"), null, SaleMenuItem.TerminalSettlement),
			new(Texts.K("Udskriv scankoder"), null, SaleMenuItem.ScanSheet)
		]),
		new(Texts.K("Drift"), [
			new(Texts.K("Synkronisér nu"), null, SaleMenuItem.SyncNow),
			new(_sync.SimulateOffline ? Texts.K("Slå net til igen (demo)") : Texts.K("Simulér offline (demo)"), null, SaleMenuItem.ToggleOffline),
			new(proposal ? Texts.K("Knapper: vis butikkens") : Texts.K("Knapper: vis forslaget"), null, SaleMenuItem.ToggleLayout)
		])
	];

	/// <summary>Alle poster i ét hug.</summary>
	public IEnumerable<SaleMenuEntry> All(bool proposal) => [.. Tools, .. Groups(proposal).SelectMany(it => it.Entries)];

	/// <summary>
	/// Does a linear search over All, which rebuilds every group on each call. The first entry with
	/// the command wins, toolbar first. Entries without a command never match. A command with no
	/// menu entry here, such as Pay, gives null. The proposal flag only changes the label of an
	/// entry that has no command, so it never changes which entry is found.
	/// </summary>
	public SaleMenuEntry? Find(SaleScreenButtonCommandKind command, bool proposal) => All(proposal).FirstOrDefault(it => it.Command == command);
}
