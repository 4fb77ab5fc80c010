/*
 * Runs the cash register screen's search box, product choice and register menu. Typed, scanned or
 * clicked input goes through LookupAsync, SearchAsTyped or ChooseAsync to one of four outcomes: an
 * opened receipt, a voucher payment, a sale line, or a search result list. On the way to a sale
 * line a product passes through its checks for variant, phased-out status, gift card, serial
 * instance and supplements. Each pending choice is held in a nullable field until a handler takes
 * and clears it. One shared CancellationTokenSource lets only the newest search write the hits.
 * Menu entries and screen buttons end in MenuAsync or RunCommandAsync, which hand the work to
 * handlers by command group.
 */
using Qualara.Core;
using Qualara.PointOfSale.OfflinePos.App.Bookkeeping;
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.App.Receipts;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Sync;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.Web.ServiceClients;
using OperatorInfo = Qualara.PointOfSale.OfflinePos.Store.OperatorInfo;
using ButtonCommand = Qualara.PointOfSale.Web.ServiceClients.SaleScreenButtonCommandKind;
using QRCoder;
using ExhaustiveMatching;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.JSInterop;
using System.Text.Json;

namespace Qualara.PointOfSale.OfflinePos.App.Components
{
    /// <summary>
    /// The cash register screen: the sale, the product tabs and tiles from the downloaded screen
    /// configuration, and the register menu.
    /// </summary>
    public partial class PosScreen : ComponentBase, IAsyncDisposable
    {
        /// <summary>The line being divided, and the quantity of the new line.</summary>
        private BasketLine? _splitLine;
        /// <summary>The e-mail voucher being composed.</summary>
        private MailVoucher? _voucher;
        private ElementReference _searchInput;
        private string? _message;
        private string? _toast;
        /// <summary>
        /// The exact list instance of visible hits for which _minimums was last queried.
        /// TileMinimum compares it by reference, so a new list holding the same products still
        /// causes a new query.
        /// </summary>
        private IReadOnlyList<ProductHit>? _minimumsFor;
        /// <summary>
        /// The hit waiting for a variant choice. ChooseAsync sets it when a hit has variants but no
        /// variant. AddVariant takes it with the null-forgiving operator and clears it, so
        /// AddVariant must only run while it is set.
        /// </summary>
        private ProductHit? _variantsFor;
        /// <summary>
        /// While true, a receipt barcode typed into the search box is searched as text instead of
        /// opening its sale. A "?G" or "?R" voucher code sets it.
        /// </summary>
        private bool _paying;
        /// <summary>
        /// A voucher code beginning with "?G" or "?R" from the search box. It is stored only when
        /// the sale has lines and the register is online.
        /// </summary>
        private string? _voucherCode;
        private string? _loyaltyOption;
        private bool _pairingDialog;
        private bool _operatorDialog;
        private decimal _beepedQuantity;
        private bool _startSale;
        private bool _startSaleAfterReceipt;
        private DateTimeOffset _lastActivity;
        private System.Threading.Timer? _idleTimer;
        private bool _globalDiscountDialog;
        private bool _saleDiscountsDialog;
        private bool _salesOrderDialog;
        private string? _salesOrderSearch;
        private bool _invoiceDialog;
        private bool _depositDialog;
        private bool _confirmDiscardSale;
        private decimal? _depositAmount;
        private string? _invoiceSearch;
        private bool _menuOpen;
        private bool _moreOpen;
        private bool _profitDialog;
        private bool _budgetOpen;
        private bool _closingOpen;
        private bool _closingsOpen;
        private bool _labelReturnOpen;
        private bool _acquisitionDialog;
        private bool _resumeDialog;
        private bool _loginDialog;
        private bool _notesDialog;
        private InvoiceCharge? _charge;
        private ProductHit? _hitMenu;
        private BasketLine? _lineMenu;
        private (int ProductId, string Name)? _availability;
        private BasketLine? _claimLine;
        private BasketLine? _preprintedLine;
        private bool _loginRequired;
        private bool _loginAsked;
        private bool _notifications;
        private bool _printMenu;
        private bool _assistant;
        private bool _settingsOpen;
        private string? _convertKind;
        private string? _convertAfterCustomer;
        private BasketLine? _editLine;
        private DotNetObjectReference<PosScreen>? _self;
        private bool _disposed;
        private IJSObjectReference? _scannerModule;
        private IJSObjectReference? _scanner;
        private bool _isTouch;
        private (CatalogProduct, GiftCardType)? _giftCardSale;
        private ProductTab? _tab;
        private long _unsent;
        private bool _proposal;
        /// <summary>
        /// Receipt lines to show. The menu sets them for the X report, the latest receipt, the scan
        /// sheet and the latest card receipt.
        /// </summary>
        private IReadOnlyList<string>? _receipt;
        /// <summary>
        /// The Payout menu entry sets this to (true, null).
        /// </summary>
        private (bool, decimal?) _payout;
        private ScreenConfiguration? _proposalConfiguration;
        /// <summary>
        /// Item1 says whether the customer dialog is open. OnProductAdded and a blocked payment
        /// open it with a null kind.
        /// </summary>
        private (bool Open, int? Kind) _customerDialog;
        private (string, string)? _saleInformation;
        /// <summary>
        /// The pending phased-out question. ChooseAsync sets it, and AnswerPhasedOutAsync clears it
        /// before acting on the answer.
        /// </summary>
        private (ProductHit Hit, CatalogProduct Product, ProductHit? Replacement, bool FocusSearch)? _phasedOut;
        /// <summary>
        /// Either 0 or 1, swapped atomically in OnImageArrived so that at most one delayed redraw
        /// is queued.
        /// </summary>
        private int _imageRedrawPending;
        private PictureLinks? _pictures;
        private CancellationTokenSource? _limitCheck;
        /// <summary>
        /// The token source of the newest search. SearchAsync cancels and disposes the previous one
        /// before replacing it. Clearing paths cancel it so a running search can't put its results
        /// back.
        /// </summary>
        private CancellationTokenSource? _search;
        private bool _receiptFromScan;
        private SaleDetail? _saleDetail;
        private OperatorInfo? _scannedOperator;
        private (decimal Amount, string DisplayName, string SystemName, string ClientReference, bool Resume)? _terminalPayment;
        private bool _wide;
        private bool _navFolded;
        private const string NavPinnedKey = "nav_pinned";
        private bool _navCollapsed;
        private const string NavCollapsedKey = "nav_collapsed";
        private const string ThemeKey = "theme";
        private string? _paymentOption;
        private bool _phoneBasket;
        private RegisterHotkeys? _hotkeys;
        /// <summary>
        /// Set by AddProduct when supplements must be chosen, and taken and cleared by
        /// AddWithSupplements.
        /// </summary>
        private (CatalogProduct Product, IReadOnlyList<SupplementChoice> Choices)? _supplementsFor;
        /// <summary>
        /// Set by AddProduct for a product that needs an instance. AddInstance(option) and BuyBack
        /// read it with the null-forgiving operator, so they must only run while it is set; both
        /// clear it.
        /// </summary>
        private CatalogProduct? _instanceFor;
        private bool _settling;
        private IReadOnlyList<SaleSummary>? _reservations;
        private string? _resumeError;
        private IReadOnlyList<UnfinishedSale>? _unfinished;
        private bool _unfinishedBusy;
        private int? _confirmDiscard;
        private string? _completedNumber;
        private const int MaxWorkTabs = 8;
        private WorkTab? _activeTab;
        private WorkTab? _drawing;
        private DateTimeOffset? _newTabUntil;

        /// <summary>
        /// The minimum quantity of the product's table extras, for the tile. One query serves all visible
        /// tiles, and is repeated only when the visible tiles change.
        /// </summary>
        private decimal? TileMinimum(ProductHit hit)
        {
            // VisibleHits is read once so that the reference comparison and the query use the same
            // list.
            var visible = VisibleHits;

            // Say the tiles of list A are drawn. The first tile queries TableExtras with every
            // product id in A, and the other tiles of A reuse the dictionary without a new query.
            if (!ReferenceEquals(visible, _minimumsFor))
            {
                _minimumsFor = visible;
                _minimums = Catalog.TableExtras(visible.Select(it => it.ProductId).ToList());
            }

            // A product without table extras has no entry, so its tile gets null and shows no
            // minimum.
            return _minimums.GetValueOrDefault(hit.ProductId)?.MinQuantity;
        }

        /// <summary>
        /// Redraws the screen after product images arrive. Arrivals close together share one redraw, made
        /// half a second after the first of them.
        /// </summary>
        private void OnImageArrived()
        {
            // Exchange returns the old value. A 1 means a redraw is already waiting, and this
            // arrival rides on it.
            if (Interlocked.Exchange(ref _imageRedrawPending, 1) == 1)
                return;

            // InvokeAsync runs the delay and StateHasChanged through the component's dispatcher,
            // which StateHasChanged requires.
            InvokeAsync(async () =>
            {
                await Task.Delay(500);
                // The flag is cleared before the redraw, so an image that arrives during the
                // redraw queues a fresh one instead of being dropped.
                Interlocked.Exchange(ref _imageRedrawPending, 0);
                StateHasChanged();
            });
        }
        private void OnProductAdded(CatalogProduct product)
        {
            // The note is titled with the variant when there is one, for example "Shirt, Blue",
            // and otherwise with the bare name.
            if (product.SaleInformation is { } note)
                _saleInformation = ((product.VariantName is { } variant ? $"{product.Name}, {variant}" : product.Name), note);

            // The open-dialog check stops a second customer-requiring product from toasting again
            // while the dialog is already up.
            if (product.IsCustomerNeeded && Sale.Customer == null && !_customerDialog.Item1)
            {
                _customerDialog = (true, null);
                Toast(T.Format("{0} kræver en kunde på salget", product.Name));
            }
        }
        private void ShowTab(ProductTab tab)
        {
            // Switching tab clears the search query, hits and message.
            _tab = tab;
            _hits = Array.Empty<ProductHit>();
            _query = "";
            _message = null;
        }

        private Task LookupAsync() => LookupAsync(focusSearch: true);

        /// <summary>Searches as the operator types a description - after a short pause, and from three letters up.</summary>
        private async Task SearchAsTyped()
        {
            // Examples: "ab" does nothing, "abc" searches after the debounce, "123" is left for
            // LookupAsync as a code, and "" cancels the search. One or two letters leave the
            // current hits untouched.
            var typed = _query.Trim();

            if (typed.Length >= 3 && !typed.All(char.IsDigit))
                await SearchAsync(typed, debounce: true);
            else if (typed.Length == 0)
            {
                // The box was cleared while a lookup was running - that lookup must not put its results back.
                _search?.Cancel();
                _hits = Array.Empty<ProductHit>();
            }
        }

        private async Task SearchAsync(string query, bool debounce)
        {
            // A newer search outrules an older one still running against the catalogue.
            _search?.Cancel();
            _search?.Dispose();
            var search = _search = new CancellationTokenSource();

            try
            {
                // While typing, each keystroke restarts the 250 ms wait, so only a pause lets the
                // search run.
                if (debounce)
                    await Task.Delay(250, search.Token);

                // The catalogue search runs on the thread pool with at most 40 hits. The same
                // token can stop both the queued task and the search itself.
                var hits = await Task.Run(() => Catalog.Search(query, 40, search.Token, true), search.Token);

                // A search cancelled after Catalog.Search has finished still returns hits, so the
                // token is checked again before writing them.
                if (search.IsCancellationRequested)
                    return;

                _hits = hits;
                _message = hits.Count == 0 ? $"Ingen produkter matcher \"{query}\"" : null;

                return;
            }
            catch (OperationCanceledException) { }
        }

        private async Task LookupAsync(bool focusSearch)
        {
            var query = _query.Trim();

            // The order below decides which meaning wins: receipt code, voucher code, barcode,
            // serial instance, then text search. A query that matches a barcode is never tried as
            // an instance.
            if (query.Length == 0)
                return;

            // A receipt code opens its sale as a scan outside a field does; while paying it stays a search.
            if (SalesHistory.IsReceiptBarcode(query) && !_paying)
            {
                _search?.Cancel();
                _query = "";
                _hits = Array.Empty<ProductHit>();
                _message = null;
                await OpenScannedReceiptAsync(query);

                return;
            }

            // Voucher codes are matched without regard to case. The query is cleared in all three
            // outcomes, whether or not the code is accepted.
            if (query.StartsWith("?G", StringComparison.OrdinalIgnoreCase)
                || query.StartsWith("?R", StringComparison.OrdinalIgnoreCase))
            {
                _query = "";

                if (Sale.IsEmpty)
                    Toast(T["Scan produkterne først, derefter gavekortet eller tilgodebeviset"]);
                else if (!Sync.IsOnline)
                    Toast(T["Gavekort og tilgodebeviser kræver forbindelse"]);
                else
                {
                    _voucherCode = query;
                    _paying = true;
                }

                return;
            }

            // A barcode hit goes through ChooseAsync, so its variant, phased-out and gift card
            // checks still apply.
            var byBarcode = Catalog.FindByBarcode(query);

            if (byBarcode != null)
            {
                _query = "";
                _hits = Array.Empty<ProductHit>();
                await ChooseAsync(byBarcode, focusSearch);

                return;
            }

            var instance = Catalog.FindInstance(query);

            // A scanned serial instance is added at once with its own product and variant, which
            // skips the checks in ChooseAsync.
            if (instance != null)
            {
                _search?.Cancel();
                _query = "";
                _hits = Array.Empty<ProductHit>();
                _message = null;
                AddInstance(Catalog.GetProduct(instance.ProductId, instance.VariantId), instance);

                return;
            }

            await SearchAsync(query, debounce: false);
        }

        private Task ChooseAsync(ProductHit hit) => ChooseAsync(hit, focusSearch: true);

        private async Task ChooseAsync(ProductHit hit, bool focusSearch, bool checkPhasedOut = true)
        {
            _message = null;

            // A product with variants but no chosen variant waits for the variant picker;
            // AddVariant continues from there.
            if (hit.HasVariants && hit.VariantId == null)
            {
                _variantsFor = hit;
                _variants = Catalog.GetVariants(hit.ProductId);

                return;
            }

            var product = Catalog.GetProduct(hit.ProductId, hit.VariantId);

            // Calls from AnswerPhasedOutAsync pass false so the question is not asked again for
            // the answer just given.
            if (checkPhasedOut && product.AsksPhasedOut)
            {
                // The replacement is looked up only when the product names one; FindProduct's
                // result may itself be null.
                _phasedOut = (hit, product, product.PhasedOutReplacementId is { } replacement ? Catalog.FindProduct(replacement) : null, focusSearch);

                return;
            }

            // Only a gift card product returns false, and then the search box keeps no focus.
            // Products waiting for an instance or supplements return true.
            if (!AddOrSellGiftCard(hit, product))
                return;

            // On touch screens the search box is not focused.
            if (focusSearch && !_isTouch)
                await _searchInput.FocusAsync();
        }

        /// <summary>
        /// Answers the question whether to sell a product that has been phased out - asked on every sale of a
        /// phased-out product.
        /// </summary>
        private async Task AnswerPhasedOutAsync(bool yes)
        {
            if (_phasedOut is not { } phasedOut)
                return;
            var (hit, product, replacement, focusSearch) = phasedOut;
            _phasedOut = null;

            // With a replacement, yes sells the replacement and no sells the original. Without
            // one, yes sells the original and no sells nothing. The replacement goes through
            // ChooseAsync without its own phased-out question.
            if (replacement != null)
                await ChooseAsync(yes ? replacement : hit, focusSearch, checkPhasedOut: false);
            else if (yes)
                await ChooseAsync(hit, focusSearch, checkPhasedOut: false);
        }

        /// <summary>The question shown on the prompt, including the replacement being sold instead, when there is one.</summary>
        private string PhasedOutQuestion((ProductHit Hit, CatalogProduct Product, ProductHit? Replacement, bool FocusSearch) phasedOut)
        {
            // The date uses the current culture's short date format, and is empty when no
            // phase-out date is set.
            var phasedOutAt = phasedOut.Product.PhasedOutAt?.ToString("d", System.Globalization.CultureInfo.CurrentCulture) ?? "";

            return phasedOut.Replacement == null
                ? T.Format("Produkt {0} er udfaset fra d. {1}. Ønsker du at beholde dette produkt?", phasedOut.Product.Name, phasedOutAt)
                : T.Format("Produkt {0} er udfaset fra d. {1}. Ønsker du at erstatte det med produkt {2}?", phasedOut.Product.Name, phasedOutAt, phasedOut.Replacement.Name);
        }

        private void AddVariant(VariantOption variant)
        {
            var hit = _variantsFor!;
            _variantsFor = null;

            // The hit still lacks a variant id, so the product is fetched with the chosen variant;
            // the gift card lookup uses only the product id.
            AddOrSellGiftCard(hit, Catalog.GetProduct(hit.ProductId, variant.VariantId));
        }

        /// <summary>Adds the product, or opens the gift card sale when the product is a gift card;
        /// answers whether it was added as a line.</summary>
        private bool AddOrSellGiftCard(ProductHit hit, CatalogProduct product)
        {
            // Gift card status is looked up by product id alone.
            var giftCard = Catalog.FindGiftCardType(hit.ProductId);

            if (giftCard != null)
            {
                if (Sync.IsOnline)
                    _giftCardSale = (product, giftCard);
                else
                    Toast(T["Gavekort kan kun sælges med forbindelse"]);

                // A gift card returns false whether the sale dialog opened or the offline toast
                // showed, since no line was added either way.
                return false;
            }

            AddProduct(product);

            return true;
        }

        /// <summary>
        /// Adds a product to the sale with a quantity of one. A serialized product first has its instance
        /// chosen; a product with supplements either gets its default supplements, by the register setting,
        /// or opens the choice of supplements.
        /// </summary>
        private void AddProduct(CatalogProduct product)
        {
            // An instance is chosen first; the supplement check runs later, when the instance is
            // added through Sale.AddInstance.
            if (product.RequiresInstance)
            {
                _instanceFor = product;
                return;
            }

            var supplements = Sale.SupplementChoices(product);

            if (supplements.Count == 0)
            {
                Sale.Add(product, 1);
                return;
            }

            // The register setting decides whether supplements are chosen on adding or left at their defaults.
            if (Catalog.LoadSettings("PosCashRegister").GetValueOrDefault("ConfigureSupplementsOnAddToBasket")?.BoolValue == false)
            {
                Sale.Add(product, 1, SaleSession.DefaultSupplements(supplements));
                return;
            }

            _supplementsFor = (product, supplements);
        }

        /// <summary>Adds the serialized product to the sale, by the instance chosen at it.</summary>
        private void AddInstance(ProductInstanceOption instance) => AddInstance(_instanceFor!, instance);

        /// <summary>
        /// Adds the serialized product to the sale, by an instance given outright - such as one scanned into
        /// the search box.
        /// </summary>
        private void AddInstance(CatalogProduct product, ProductInstanceOption instance)
        {
            _instanceFor = null;

            // Sale.AddInstance answers false for an instance already on the sale or already sold,
            // and the operator is told by its label.
            if (!Sale.AddInstance(product, instance))
                Toast(T.Format("Serienummer {0} er allerede på salget eller solgt her", instance.Label));
        }

        /// <summary>
        /// Buys a serialized product back - the chosen instance is added to the sale as a purchase, at its
        /// cost price.
        /// </summary>
        private void BuyBack(InstanceListItem item)
        {
            var product = _instanceFor!;
            _instanceFor = null;

            // The purchase is priced at the item's cost price. The toast names the serial number,
            // else the identifier, else the id, as in "#42".
            if (!Sale.AddInstancePurchase(product, new LineInstance(item.Id, item.SerialNumber, item.Identifier, item.DisplayName),
                    item.CostPrice))
                Toast(T.Format("Serienummer {0} er allerede på salget", item.SerialNumber ?? item.Identifier ?? $"#{item.Id}"));
        }

        /// <summary>Adds the product to the sale, with the supplements chosen at it.</summary>
        private void AddWithSupplements(IReadOnlyList<LineSupplement> supplements)
        {
            var product = _supplementsFor!.Value.Product;
            _supplementsFor = null;

            Sale.Add(product, 1, supplements);
        }

        /// <summary>Whether a button of the named command is placed on the active screen.</summary>
        private bool OnButtons(SaleScreenButtonCommandKind command) => ActiveConfiguration.Buttons.Any(it => (SaleScreenButtonCommandKind)it.Command == command);

        /// <summary>Runs the entry of the register menu whose command is placed on the screen, or the module it opens.</summary>
        private async Task RunMenuEntryAsync(SaleMenuEntry entry)
        {
            // Module entries go to MenuAsync. A Command entry becomes a one-cell button at row 0,
            // column 0, with its caption and no quantity, so it runs the same path as a screen
            // button. Command must then hold a value.
            if (entry.Item != SaleMenuItem.Command)
                await MenuAsync(entry.Item);
            else
                await RunCommandAsync((new ScreenButton { Row = 0, Column = 0, RowSpan = 1, ColumnSpan = 1, Caption = entry.Caption, Command = (ButtonCommand)entry.Command!.Value }, null));
        }

        /// <summary>Opens one of the modules of the register menu, or prints one of its screens.</summary>
        private async Task MenuAsync(SaleMenuItem item)
        {
            // The menus close before any module opens.
            _menuOpen = false;
            _moreOpen = false;

            switch (item)
            {
                case SaleMenuItem.XReport:
                    _receipt = Reports.XReport();
                    break;
                case SaleMenuItem.LatestReceipt:
                    if (Receipts.LatestReceipt() is { } latest)
                        _receipt = latest;
                    else
                        Toast(T["Der er ingen afsluttede salg på denne kasse endnu"]);

                    break;
                case SaleMenuItem.Payout:
                    _payout = (true, null);
                    break;
                case SaleMenuItem.ScanSheet:
                    // With no operator logged in, the scan sheet uses the operators stored in the
                    // catalogue.
                    _receipt = _configuration.PaymentOptions.ToScanSheet(Access.IsLoggedIn ? Access.Operators : Catalog.LoadOperators());
                    _receiptFromScan = true;
                    break;
                case SaleMenuItem.Invoice:
                    _invoiceDialog = true;
                    break;
                case SaleMenuItem.Deposit:
                    // A deposit needs a customer and no invoice payments on the sale. The dialog
                    // opens pre-filled with any deposit already on the sale.
                    if (Sale.Customer == null)
                        Toast(T["Vælg kunden først - et depositum står på kundens konto"]);
                    else if (Sale.Charges.Count > 0 || Sale.DebtorSettlement != null)
                        Toast(T["Fjern fakturabetalingerne først"]);
                    else
                    {
                        var existing = Sale.Deposit;
                        _depositDialog = true;
                        _depositAmount = existing;
                    }
                    break;
                case SaleMenuItem.SalesOrder:
                    _salesOrderDialog = true;
                    break;
                case SaleMenuItem.SyncNow:
                    await SyncNow();
                    break;
                case SaleMenuItem.ToggleOffline:
                    // The flag is flipped, then saved to the session. When going back online,
                    // OrderRunner runs right away.
                    Sync.SetSimulateOffline(!Sync.SimulateOffline);
                    await Access.Session.SetSimulateOfflineAsync(Sync.SimulateOffline);
                    if (!Sync.SimulateOffline) await OrderRunner.RunAsync();
                    break;
                case SaleMenuItem.ToggleLayout:
                    _proposal = !_proposal;
                    break;
                case SaleMenuItem.Profit:
                    _profitDialog = true;
                    break;
                case SaleMenuItem.Budget:
                    _budgetOpen = true;
                    break;
                case SaleMenuItem.ReturnSale:
                    Show(PosPage.SalesHistory);
                    Toast(T["Scan kvitteringen, eller find salget i salgshistorikken"]);
                    break;
                case SaleMenuItem.Discounts:
                    // When the sale offers discount choices, they are shown; otherwise the global
                    // discount dialog opens.
                    if (Sale.IsEmpty)
                        Toast(T["Der er ingen linjer at give rabat på"]);
                    else if (Sale.DiscountChoices().Count > 0)
                        _saleDiscountsDialog = true;
                    else
                        _globalDiscountDialog = true;
                    break;
                case SaleMenuItem.RegisterClosing:
                    // The register is not closed over a sale in progress.
                    if (!Sale.IsEmpty)
                        Toast(T["Afslut eller parkér det igangværende salg først"]);
                    else
                        _closingOpen = true;
                    break;
                case SaleMenuItem.UseExchangeLabel:
                    _labelReturnOpen = true;
                    break;
                case SaleMenuItem.RegisterClosings:
                    _closingsOpen = true;
                    break;
                case SaleMenuItem.TerminalSettlement:
                    await RunSettleAsync();
                    break;
                case SaleMenuItem.LatestCardReceipt:
                    if (Receipts.LatestTerminalReceipt() is { } device)
                        _receipt = device;
                    else
                        Toast(T["Der er ingen kortbetalinger på denne kasse endnu"]);
                    break;
                case SaleMenuItem.Resume:
                    OpenResume();
                    break;
                case SaleMenuItem.Reserve:
                    await ReserveAsync();
                    break;
                // RunMenuEntryAsync routes Command entries to RunCommandAsync. Here Command, like
                // any value without a case, throws through ExhaustiveMatch.Failed.
                case SaleMenuItem.Command:
                default:
                    throw ExhaustiveMatch.Failed(item);
            }
        }
        private async Task RunCommandAsync((ScreenButton Button, decimal? Quantity) command)
        {
            var (button, quantity) = command;
            // The active line is read once, before any handler can change it.
            var line = Sale.ActiveLine;

            // A payment is stopped only on a non-empty sale with a blocking reason; an empty sale
            // goes on to RunPayment.
            if (button.Command.IsPayment() && !Sale.IsEmpty && Sale.PaymentBlockedReason is { } blocked)
            {
                Toast(blocked);

                // When the block comes from lines that need a customer, the customer dialog opens
                // at once.
                if (Sale.LinesNeedingCustomer.Count > 0)
                    _customerDialog = (true, null);

                return;
            }

            if (button.Command.IsPayment())
            {
                RunPayment(button, quantity);
            }
            else if (button.Command is ButtonCommand.RefundSaleItem
                                    or ButtonCommand.Quantity
                                    or ButtonCommand.LineDiscount
                                    or ButtonCommand.GlobalDiscountPercent
                                    or ButtonCommand.GlobalDiscountFixed
                                    or ButtonCommand.TotalPrice
                                    or ButtonCommand.SetCostPriceAsSalesPrice)
            {
                RunLineCommand(button, quantity, line);
            }
            else if (button.Command is ButtonCommand.DiscardSale or ButtonCommand.ParkSale or ButtonCommand.FetchSale
                                    or ButtonCommand.ResumeSale)
            {
                await RunParkingAsync(button);
            }
            else
            {
                // Every remaining command goes here, with both the quantity and the active line.
                await RunScreenCommandAsync(button, quantity, line);
            }
        }
    }
}
