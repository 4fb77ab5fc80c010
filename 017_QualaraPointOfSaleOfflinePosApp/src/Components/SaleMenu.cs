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
	private SyncService _sync = null!;

	public SaleMenu(SyncService sync)
	{
		_sync = sync;
		Tools = [
			new(Texts.K("Parker"), SaleScreenButtonCommandKind.ParkSale, SaleMenuItem.Command),
			new(Texts.K("Genoptag"), SaleScreenButtonCommandKind.ResumeSale, SaleMenuItem.Resume),
			new(Texts.K("Reserver"), SaleScreenButtonCommandKind.ReserveSale, SaleMenuItem.Reserve, Admin: true),
			new(Texts.K("Fortryd"), SaleScreenButtonCommandKind.DismissSale, SaleMenuItem.Command)];
	}

	public IReadOnlyList<SaleMenuEntry> Tools { get; }

	/// <param name="proposal">Vælger hvilken løsning toggle-punktet viser som målet.</param>
	public IReadOnlyList<SaleMenuGroup> Groups(bool proposal) => [
		new(Texts.K("Kunde"), [
			new(Texts.K("Vælg kunde"), SaleScreenButtonCommandKind.ActivateCustomerContactInfo, SaleMenuItem.Command),
			new(Texts.K("Opret privatkunde"), SaleScreenButtonCommandKind.CreateNewPersonCustomer, SaleMenuItem.Command),
			new(Texts.K("Opret firmakunde"), SaleScreenButtonCommandKind.CreateNewCompanyCustomer, SaleMenuItem.Command)
		]),
		new(Texts.K("Salg"), [
			new(Texts.K("Ny ekspedition"), SaleScreenButtonCommandKind.NewSale, SaleMenuItem.Command),
			new(Texts.K("Rabatter"), SaleScreenButtonCommandKind.ActivateTotalDiscounts, SaleMenuItem.Discounts),
			new(Texts.K("Returnering af salg"), SaleScreenButtonCommandKind.ReturnOnSale, SaleMenuItem.ReturnSale),
			new(Texts.K("Hent salgsordre"), SaleScreenButtonCommandKind.RetrieveSalesOrder, SaleMenuItem.Command, Admin: true),
			new(Texts.K("Hent faktura"), null, SaleMenuItem.Invoice, Admin: true),
			new(Texts.K("Depositum"), SaleScreenButtonCommandKind.Deposit, SaleMenuItem.Deposit),
			new(Texts.K("Overfør til faktura"), SaleScreenButtonCommandKind.TransferToInvoice, SaleMenuItem.Command),
			new(Texts.K("Overfør til salgsordre"), SaleScreenButtonCommandKind.TransferToSaleOrder, SaleMenuItem.Command),
			new(Texts.K("Vis DB/DG"), SaleScreenButtonCommandKind.ViewContributionMargin, SaleMenuItem.Profit),
			new(Texts.K("Kostpris som salgspris (hele salget)"), SaleScreenButtonCommandKind.OverwriteSalesPriceToLineCost, SaleMenuItem.Command),
			new(Texts.K("Dan byttemærke for valgt linje"), SaleScreenButtonCommandKind.CreateTag, SaleMenuItem.Command, Admin: true),
			new(Texts.K("Dan byttemærker for alle linjer"), SaleScreenButtonCommandKind.CreateAllTags, SaleMenuItem.Command, true),
			new(Texts.K("Benyt byttemærke"), null, SaleMenuItem.UseExchangeLabel, Admin: true),
			new(Texts.K("Udlån"), SaleScreenButtonCommandKind.CreateLoan, SaleMenuItem.Command, Admin: true),
			new(Texts.K("Flyt salg til produktion"), SaleScreenButtonCommandKind.MoveToProduction, SaleMenuItem.Command),
			new(Texts.K("Planlæg afhentning"), SaleScreenButtonCommandKind.ActivatePickUp, SaleMenuItem.Command),
			new(Texts.K("Vis budgetoversigt"), SaleScreenButtonCommandKind.Budget, SaleMenuItem.Budget, Admin: true)
		]),
		new(Texts.K("Kasse"), [
			new(Texts.K("Åbn kasseskuffe"), SaleScreenButtonCommandKind.OpenCashDrawer, SaleMenuItem.Command),
			new(Texts.K("Udbetaling fra kassen"), SaleScreenButtonCommandKind.DispensingFromCashier, SaleMenuItem.Payout),
			new(Texts.K("Kontant indbetaling"), SaleScreenButtonCommandKind.OpenCloseScreenCashDeposit, SaleMenuItem.Command),
			new(Texts.K("Udskriv seneste korttransaktion"), SaleScreenButtonCommandKind.LatestCardReceipt, SaleMenuItem.LatestCardReceipt),
			new(Texts.K("Annullér seneste korttransaktion"), SaleScreenButtonCommandKind.CancelLatestCardReceipt, SaleMenuItem.Command, false, false),
			new(Texts.K("X-rapport"), SaleScreenButtonCommandKind.PrintXReport, SaleMenuItem.XReport),
			new(Texts.K("Kasseopgørelse"), null, SaleMenuItem.RegisterClosing, Admin: true),
			new(Texts.K("Kasseopgørelser"), null, SaleMenuItem.RegisterClosings, Admin: true),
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

	public SaleMenuEntry? Find(SaleScreenButtonCommandKind command, bool proposal) => All(proposal).FirstOrDefault(it => it.Command == command);
}
