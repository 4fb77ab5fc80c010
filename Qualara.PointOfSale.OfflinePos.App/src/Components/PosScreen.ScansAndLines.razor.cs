using System.Globalization;
using ExhaustiveMatching;
using Microsoft.JSInterop;
using Qualara.PointOfSale.OfflinePos.App.Bookkeeping;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.App.SyncTool;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.Store;
using AssistantCreateResultKind = Qualara.Insights.Web.ServiceClients.AssistantCreateResultKind;
using SaleScreenButtonCommandKind = Qualara.PointOfSale.Web.ServiceClients.SaleScreenButtonCommandKind;


namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class PosScreen
{
    /// <summary>Kaldes fra JavaScript når en tast der er lagt som genvej på en funktionstast trykkes.</summary>
    [JSInvokable]
    public Task OnHotkey(string combo) =>
        InvokeAsync(async () =>
        {
            RegisterHotkey? hotkey = Hotkeys.Find(combo);
            if (hotkey == null)
            {
                return;
            }
            bool atPointOfSale = _page == PosPage.Sale && !_paying;
            switch (hotkey)
            {
                case PaymentHotkey payment:
                    if (atPointOfSale && !Sale.IsEmpty)
                    {
                        _paymentOption = payment.PaymentOption;
                        _paying = true;
                    }
                    break;
                case ProductHotkey products:
                    if (atPointOfSale)
                    {
                        await ChooseByShortcutAsync(products);
                    }
                    break;
                case QuickCreateHotkey quick:
                    if (Access.IsLoggedIn && Access.QuickCreates().Any(x => x.Kind == quick.Kind))
                    {
                        QuickCreate(quick.Kind);
                    }
                    break;
                case PageHotkey page:
                    // Operator precedence: the ternary binds looser than &&, so this reads Sale ?
                    // Permissions.Sale : (Permissions.Invoices && IsLoggedIn). A Sale page hotkey
                    // is therefore allowed without login when the Sale permission holds, and every
                    // other page is gated on the Invoices permission plus login.
                    if (page.Page == PosPage.Sale ? Access.Permissions.Sale : Access.Permissions.Invoices && Access.IsLoggedIn)
                    {
                        Show(page.Page);
                    }
                    break;
                case CommandHotkey command:
                    if (atPointOfSale)
                    {
                        await RunHotkeyCommandAsync(command.Command);
                    }
                    break;
                default:
                    throw ExhaustiveMatch.Failed(hotkey);
            }
            StateHasChanged();
        });

    /// <summary>Vælger produktet der står på en funktionstast på den aktuelle fane.</summary>
    private async Task ChooseByShortcutAsync(ProductHotkey hotkey)
    {
        // Prefers the product mapped to the current tab; with no tab or no match it falls back to
        // the first mapping, so Products must hold at least one entry or the index throws.
        int productId = hotkey.Products.FirstOrDefault(it => it.TabId == _tab?.Id)?.ProductId ?? hotkey.Products[0].ProductId;
        // Looks the product up across all tabs of the loaded configuration; if it is no longer
        // configured, the hotkey silently does nothing.
        ProductHit? hit = _configuration.Tabs.SelectMany(it => it.Products).FirstOrDefault(it => it.ProductId == productId);
        if (hit != null)
        {
            await ChooseAsync(hit);
        }
    }

    /// <summary>Kører Sapera-kommandoen på en funktionstast som om den var trykket på kassen.</summary>
    private async Task RunHotkeyCommandAsync(SaleScreenButtonCommandKind command)
    {
        SaleMenuEntry? entry = Menu.Find(command, _proposal);
        // A menu entry that is not ready, or needs a connection while offline, blocks the hotkey
        // entirely, the same as a disabled button on the till.
        if (entry is { IsReady: false } || entry is { NeedsOnline: true } && !Access.IsOnline)
        {
            return;
        }
        if (entry != null && entry.Item != SaleMenuItem.Command)
        {
            await MenuAsync(entry.Item);
        }
        else
        {
            // With no menu entry, or an entry that is itself a plain command, a one-cell button is
            // built on the fly so the command runs through the same path as a pressed screen
            // button; the caption falls back to empty when there is no entry.
            await RunCommandAsync((new ScreenButton { Row = 0, Column = 0, RowSpan = 1, ColumnSpan = 1, Caption = entry?.Caption ?? "", Command = (Qualara.PointOfSale.Web.ServiceClients.SaleScreenButtonCommandKind)command }, null));
        }
    }

    /// <summary>Kaldes fra JavaScript når en stregkode er scannet.</summary>
    [JSInvokable]
    public void OnScanned(string code)
    {
        code = ScanCode.Normalize(code);
        // Receipt barcodes are handled before the page switch so they open the sale from any page,
        // but not during payment, where the scan must stay with the current sale.
        if (SalesHistory.IsReceiptBarcode(code) && !_paying)
        {
            // Fire-and-forget: the returned task is not awaited, so OnScanned returns at once and
            // errors surface only inside the dispatched work.
            OpenScannedReceiptAsync(code);
            return;
        }
        switch (_page)
        {
            case PosPage.Sale:
                HandleScanAsync(code);
                break;
            // Each page only receives scans once its component reference exists; before the page
            // has rendered, the scan is dropped.
            case PosPage.LabelDrafts when _labelDraftsPage != null:
                _labelDraftsPage.ScanAsync(code);
                break;
            case PosPage.Products when _productsPage != null:
                _productsPage.ScanAsync(code);
                break;
            case PosPage.StockDrafts when _stockDraftsPage != null:
                _stockDraftsPage.ScanAsync(code);
                break;
            case PosPage.StockTransfers:
                Shown.StockTransfersPage?.ScanAsync(code);
                break;
        }
    }

    /// <summary>Håndterer en scannet kode på salgsskærmen.</summary>
    private Task HandleScanAsync(string code) =>
        InvokeAsync(async () =>
        {
            // A scan starts the next sale, so an open receipt from the previous one is closed
            // first.
            if (_receipt != null)
            {
                CloseReceipt();
            }
            // When the start-sale screen is up and an operator is already known without a forced
            // choice, the scan dismisses it and proceeds. If the operator must be chosen, the scan
            // is ignored so it cannot bypass that choice.
            if (_startSale && !_operatorDialog && !Settings.ForceOperatorSelect && Identity.HasOperator)
            {
                CloseOperatorDialog();
            }
            else if (_startSale && Identity.HasOperator)
            {
                return;
            }
            // Command barcodes (seller, payment, ok and so on) are consumed here and never reach
            // the product lookup.
            if (HandleScanCommand(code))
            {
                StateHasChanged();
                return;
            }
            // Codes starting with ?G or ?R end the payment view before the lookup, so the scanned
            // item lands on the basket instead of being treated as payment input.
            if (_paying && (code.StartsWith("?G", StringComparison.OrdinalIgnoreCase) || code.StartsWith("?R", StringComparison.OrdinalIgnoreCase)))
            {
                ClosePayment();
                StateHasChanged();
            }
            // Any other code is fed to the normal search as if typed, so product, variant and
            // serial lookups share one path.
            _query = code;
            await LookupAsync(false);
            StateHasChanged();
        });

    /// <summary>De stregkoder scanneren kan bruge til at registrere en kommando eller en betaling; "true" hvis koden er en af dem.</summary>
    private bool HandleScanCommand(string code)
    {
        ScannedCommand? command = ScannedCommand.TryParse(code);
        if (command == null)
        {
            return false;
        }
        switch (command.Kind)
        {
            case ScannedCommandKind.Seller:
                ScanSeller(command.Argument);
                break;
            case ScannedCommandKind.Payment:
                ScanPayment(command);
                break;
            case ScannedCommandKind.Ok:
                ScanOk();
                break;
            case ScannedCommandKind.SalesOrder:
                // Both dialogs need a live connection; offline, the flag is set false and a toast
                // explains why.
                _salesOrderDialog = Sync.IsOnline;
                if (!Sync.IsOnline)
                {
                    Toast(T["Salgsordrer kan kun hentes med forbindelse"]);
                }
                break;
            case ScannedCommandKind.Invoice:
                _invoiceDialog = Sync.IsOnline;
                if (!Sync.IsOnline)
                {
                    Toast(T["Fakturaer kan kun betales med forbindelse"]);
                }
                break;
            case ScannedCommandKind.NotUsed:
                Toast(T["Den stregkode bruges ikke i kassen"]);
                break;
            default:
                throw ExhaustiveMatch.Failed(command.Kind);
        }
        // Every recognised kind, including NotUsed, counts as handled so the code is never looked
        // up as a product.
        return true;
    }

    /// <summary>Skifter sælger når sælgerens brugernavn er scannet.</summary>
    private void ScanSeller(string userName)
    {
        // Logged in, the server's operator list is used; otherwise the locally stored catalog is.
        // Names match case-insensitively under the current culture.
        OperatorInfo? found = (Access.IsLoggedIn ? Access.Operators : Catalog.LoadOperators())
            .FirstOrDefault(it => string.Equals(it.Name, userName, StringComparison.CurrentCultureIgnoreCase));
        if (found == null)
        {
            Toast(T.Format("{0} må ikke sælge på kassen", userName));
            return;
        }
        // An operator with a PIN is not signed in directly; the operator dialog takes over to
        // verify it.
        if (found.PinHash != null)
        {
            _scannedOperator = found;
            _operatorDialog = true;
            return;
        }
        Identity.SignIn(found);
        Toast(T.Format("Sælger: {0}", found.Name));
    }

    /// <summary>Lægger en betaling på salget når kortet med betalingsmidlet er scannet; til kort-betaling forespørges terminalen.</summary>
    private void ScanPayment(ScannedCommand command)
    {
        PaymentOption? option = _configuration.PaymentOptions.FirstOrDefault(it => command.IsPaymentOption(it.SystemName));
        if (option == null)
        {
            Toast(T.Format("Betalingsmidlet {0} findes ikke i butikken", command.PaymentOption));
            return;
        }
        if (Sale.IsEmpty)
        {
            Toast(T["Scan produkter først"]);
            return;
        }
        decimal? amount = command.Amount;
        // A null kind means the option is a gift card or credit note, which needs its own scan
        // rather than a fixed payment line.
        PaymentKind? kind = option.Type.ToPaymentKind();
        // Payment mode is entered even when the switch below only shows a hint, so the seller
        // lands on the payment view.
        _paying = true;
        switch (kind)
        {
            case null:
                Toast(T["Scan gavekortet eller tilgodebeviset"]);
                break;
            // Putting a sale on account requires a customer with an id; otherwise nothing is
            // added.
            case PaymentKind.DebtorAccount when Sale.Customer?.Id == null:
                Toast(T["Vælg en kunde for at sætte på konto"]);
                break;
            case PaymentKind.Card:
                // Card payments go through the terminal instead of being added directly; with no
                // amount on the card, the full amount due is charged.
                StartCardPayment(amount ?? Sale.AmountDue, option.DisplayName, option.SystemName);
                break;
            default:
                Sale.AddPayment(kind.Value, amount ?? Sale.AmountDue, option.DisplayName, option.SystemName);
                break;
        }
    }

    /// <summary>Gennemfører salget på kassen når Ok-kortet er scannet, eller viser hvad der mangler.</summary>
    private void ScanOk()
    {
        // With the sale fully paid the Ok card completes it; with items but an amount still due,
        // it opens payment and shows the shortfall; on an empty sale it does nothing.
        if (Sale.CanComplete)
        {
            SaleCompleted(Sale.Complete());
        }
        else if (!Sale.IsEmpty)
        {
            _paying = true;
            Toast(T.Format("Mangler {0:N2} kr.", Sale.AmountDue));
        }
    }

    /// <summary>Henter det scannede salg op på kassen.</summary>
    private Task OpenScannedReceiptAsync(string code) =>
        InvokeAsync(async () =>
        {
            try
            {
                SaleSummary? sale = await History.FindByReceiptBarcodeAsync(code);
                if (sale != null)
                {
                    await OpenSaleAsync(sale);
                }
                else
                {
                    // Codes starting with ?S refer to sales held on the server, which can only be
                    // found when logged in; code[2..] drops the two-character prefix for display.
                    Toast(code.StartsWith("?S", StringComparison.OrdinalIgnoreCase) && !Access.IsLoggedIn
                        ? T["Log kassen på Sapera for at åbne salg fra Sapera"]
                        : T.Format("Salget {0} findes ikke", code[2..]));
                }
            }
            catch (JalbeZa.OfflineException)
            {
                Toast(T["Salget ligger i Sapera, som ikke kan nås lige nu"]);
            }
            StateHasChanged();
        });

    /// <summary>Åbner et gebyr til ændring, når salget ikke allerede har betalinger.</summary>
    private void OpenCharge(InvoiceCharge charge)
    {
        // A charge amount is locked once any payment exists, because changing it would leave the
        // existing payments out of balance.
        if (Sale.Payments.Any())
        {
            Toast(T["Beløbet kan ikke ændres, når salget har betalinger"]);
            return;
        }
        _charge = charge;
    }

    /// <summary>Åbner et produkt fra søgningen i Produkter.</summary>
    private void OpenProduct(ProductHit hit)
    {
        _hitMenu = null;
        _lineMenu = null;
        Show(PosPage.Products);
        _openProduct = hit;
    }

    /// <summary>Åbner produktmenuen for et søgeresultat (langt tryk på en flise eller en række).</summary>
    private void OpenHit(ProductHit hit) => _hitMenu = hit;

    /// <summary>Produktet bag en linje i kurven som et søgeresultat, med linjens variant.</summary>
    private static ProductHit HitOf(BasketLine line) => new(line.Product.ProductId, line.Product.VariantId, line.Product.Name, line.Product.VariantName, line.Product.Identifier, null, null, line.Product.VariantId != null);

    /// <summary>Viser tilgængeligheden for et produkt fra resultaterne.</summary>
    private void ShowAvailability(int productId, string name)
    {
        _hitMenu = null;
        _availability = (productId, name);
    }

    /// <summary>Udfører en handling fra menuen på en linje i kurven og lukker menuen.</summary>
    private void LineAction(Action action)
    {
        _lineMenu = null;
        action();
    }

    /// <summary>Hele antallet på linjen; andet giver ét label.</summary>
    private static int LabelCount(BasketLine line) => line.Quantity >= 1 && line.Quantity == Math.Floor(line.Quantity) ? (int)line.Quantity : 1;

    /// <summary>Trykker et label til linjens produkt.</summary>
    private async Task PrintProductLabelAsync(int productId, int? variantId, int count)
    {
        _hitMenu = null;
        _lineMenu = null;
        string? error = await Labels.PrintAsync(new List<(LabelData, int)> { (LabelDrafts.Label(productId, variantId), count) });
        Toast(error ?? $"{count} label{(count == 1 ? "" : "s")} sendt til labelprinteren");
    }

    /// <summary>Markerer en kurv-linje som fejl med en årsag.</summary>
    private void StartClaim(BasketLine line)
    {
        _lineMenu = null;
        _claimLine = line;
    }

    private void Claim(BasketLine line, string? reason)
    {
        Sale.MarkClaim(line, reason);
        _claimLine = null;
    }

    /// <summary>Vælger at klikke et forudtrykt byttemærke på i stedet for at oprette et nyt.</summary>
    private void StartPreprinted(BasketLine line)
    {
        _lineMenu = null;
        _preprintedLine = line;
    }

    /// <summary>Laver byttemærke til en enkelt linje fra menuen.</summary>
    private Task MakeLineExchangeLabelAsync(BasketLine line)
    {
        _lineMenu = null;
        return MakeExchangeLabelsAsync(line);
    }

    /// <summary>Åbner opdelingen af en linje med det mindste antal der kan deles fra.</summary>
    private void StartSplit(BasketLine line)
    {
        _lineMenu = null;
        _splitLine = line;
        // The starting value is formatted in Danish culture, so a quantity of 1.5 shows as "1,5",
        // matching what the parse below expects.
        _splitQuantity = SaleSession.MinQuantity(line).ToString("0.###", CultureInfo.GetCultureInfo("da-DK"));
    }

    /// <summary>Deler linjen med det indtastede antal, eller viser hvilke antal der kan bruges.</summary>
    private void SplitLine()
    {
        BasketLine? line = _splitLine;
        if (line == null)
        {
            return;
        }
        string text = _splitQuantity.Trim();
        // A comma marks Danish input, so dots are thousand separators and are removed before
        // parsing. For example, "1.234,5" becomes "1234.5". Without a comma, a dot is taken as the
        // decimal point. A failed parse and a split rejected by Sale.Split both land on the range
        // message.
        if (!decimal.TryParse(text.Contains(',') ? text.Replace(".", "").Replace(',', '.') : text, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal quantity) || !Sale.Split(line, quantity))
        {
            // Valid split quantities run from the minimum up to the line quantity minus that
            // minimum, so both parts keep at least the minimum.
            Toast(T.Format("Antallet skal være mellem {0} og {1}.", SaleSession.MinQuantity(line).ToString("0.###"), (line.Quantity - SaleSession.MinQuantity(line)).ToString("0.###")));
            return;
        }
        _splitLine = null;
    }

    /// <summary>Sætter linjens salgspris til produktets kostpris.</summary>
    private void UseCostPrice(BasketLine line)
    {
        _lineMenu = null;
        if (!Sale.UseCostPriceAsSalesPrice(line, 0m))
        {
            Toast(T["Produktet har ingen kostpris"]);
        }
    }

    private void PreprintedAdded(string identifier)
    {
        _preprintedLine = null;
        Toast(T.Format("Byttemærke {0} er tilføjet", identifier));
    }

    /// <summary>Vælger eller redigerer en linje i kurven; den aktive linje redigeres ved at åbne den igen.</summary>
    private void SelectOrEdit(BasketLine line)
    {
        // The first tap on a line selects it and a second tap on the already-active line opens the
        // editor; ReferenceEquals ties this to the same line instance.
        if (ReferenceEquals(line, Sale.ActiveLine))
        {
            _editLine = line;
            return;
        }
        Sale.Select(line);
    }

    /// <summary>Fjerner en linje fra kurven, eller returnerer et gavekort der er registreret i Sapera.</summary>
    private async Task RemoveLineAsync(BasketLine line)
    {
        _editLine = null;
        // The releaser returns false when the line is a gift card registered on the server and
        // cannot be released offline; the line then stays in the basket.
        if (!await Releaser.RemoveLineAsync(Sale, line))
        {
            Toast(T["Gavekortet er registreret i Sapera og kan kun fjernes med forbindelse"]);
        }
    }

    /// <summary>Fjerner et registreret gavekort linjen peger på fra salget.</summary>
    private async Task RemoveGiftCardAsync(BasketLine line)
    {
        if (!await Releaser.RemoveLineAsync(Sale, line))
        {
            Toast(T["Gavekortet er registreret i Sapera og kan kun fjernes med forbindelse"]);
        }
    }

    /// <summary>Laver byttemærker til salget, eller kun til én linje.</summary>
    private async Task MakeExchangeLabelsAsync(BasketLine? only)
    {
        Toast(await ExchangeLabels.MakeAsync(only));
    }

    #region Links from other places to the sale screen

    /// <summary>Henter en salgsordre så den kan afsluttes på kassen.</summary>
    private void FetchOrderToSale(string identifier)
    {
        _page = PosPage.Sale;
        _salesOrderSearch = identifier;
        _salesOrderDialog = true;
    }

    /// <summary>Betaler en faktura på kassen når nummeret er scannet eller indtastet et andet sted.</summary>
    private void PayInvoiceOnSale(string identifier)
    {
        Show(PosPage.Sale);
        _invoiceSearch = identifier;
        _invoiceDialog = true;
    }

    #endregion

    /// <summary>Viser login-dialogen når valget er på, og hverken dialogen eller login er vist.</summary>
    private async Task RequireLoginIfNeededAsync()
    {
        Stall.Mark("PosScreen.RequireLoginIfNeeded");
        // Asked at most once per session, and never while another dialog or the start-sale screen
        // is up, so dialogs do not stack.
        if (_loginAsked || Access.IsLoggedIn || _loginDialog || _pairingDialog || _operatorDialog || _startSale)
        {
            return;
        }
        // Tills that have a cash register settle pairing and the seller first; this method runs
        // again later and asks for login then.
        if (Access.StoreHasCashRegister && (!Identity.IsPaired || !Identity.HasOperator))
        {
            return; // Parring og sælger spørges først; skal login også stadig bruges bagefter, spørges der da
        }
        SaperaPlatform? platform = await Access.PlatformAsync();
        if (platform == null)
        {
            return; // Sapera er væk eller butikken er ikke registreret endnu; spørges på ny
        }
        // The flag is set only once the platform answered, so an unreachable server leads to a
        // retry on the next call rather than a skipped prompt.
        _loginAsked = true;
        // Stores without a cash register always need login, since there is no paired seller
        // identity to fall back on.
        if (platform.LoginRequired || !Access.StoreHasCashRegister)
        {
            _loginDialog = true;
            _loginRequired = true;
            StateHasChanged();
        }
    }

    /// <summary>Viser den salgsordre en notering peger på og lukker panelet.</summary>
    private void OpenNotifiedOrder(int orderId)
    {
        LeaveOrNewTab(); _notifications = false;
        _openOrderId = orderId;
        Show(PosPage.SalesOrders);
    }

    /// <summary>Lægger serienummeret i salget på kassen som ved scanning.</summary>
    private Task InstanceToSale(string serial)
    {
        Show(PosPage.Sale);
        return HandleScanAsync(serial);
    }

    /// <summary>Bruger kunden fra siden i salget.</summary>
    private void UseCustomerFromPage(CustomerInfo customer)
    {
        _page = PosPage.Sale;
        ChooseCustomer(customer);
    }

    /// <summary>Viser et nyligt oprettet dokument; tilbud og indkøb åbner i Dokumenter.</summary>
    private void OpenCreated(AssistantCreated created)
    {
        switch (created.Kind)
        {
            case AssistantCreateResultKind.SalesOrder:
                OpenNotifiedOrder(created.Id);
                break;
            case AssistantCreateResultKind.Quote:
                ShowDocuments(DocumentKind.Quotes, created.Id);
                break;
            case AssistantCreateResultKind.PurchaseOrder:
                ShowDocuments(DocumentKind.PurchaseOrders, created.Id);
                break;
            case AssistantCreateResultKind.PurchaseInvoice:
                ShowDocuments(DocumentKind.PurchaseInvoices, created.Id);
                break;
            case AssistantCreateResultKind.Invoice:
                OpenInvoice(created.Id);
                break;
            case AssistantCreateResultKind.DraftEntry:
                Show(PosPage.Bookkeeping);
                break;
            case AssistantCreateResultKind.AutoSettlement:
                break;
            default:
                throw ExhaustiveMatch.Failed(created.Kind);
        }
    }

    /// <summary>Viser en bilagsmail i regnskabet.</summary>
    private void OpenVoucher(MailVoucher voucher)
    {
        LeaveOrNewTab(); Show(PosPage.Bookkeeping); _voucher = voucher;
    }

    /// <summary>Viser en faktura.</summary>
    private void OpenInvoice(int invoiceId)
    {
        LeaveOrNewTab(); _openInvoiceId = invoiceId; Show(PosPage.Invoices);
    }

    /// <summary>Lægger et produkt fundet i Produkter på kurven.</summary>
    private async Task AddFromProductsAsync(ProductHit hit)
    {
        _page = PosPage.Sale;
        await ChooseAsync(hit, false, true);
    }

    /// <summary>Lukker Indstillinger og sætter funktionstasterne på efter eventuelle ændringer der.</summary>
    private async Task CloseSettingsAsync()
    {
        _settingsOpen = false;
        if (_scanner != null)
        {
            await _scanner.InvokeVoidAsync("setFunctionKeys", FunctionKeys.Mapped);
        }
    }

    /// <summary>Trækker menuen frem når der trækkes i den smalle list når menuen er lukket.</summary>
    private void PullMenu(Microsoft.AspNetCore.Components.Web.PointerEventArgs e)
    {
        // Only a drag, with a button held, more than 24 px into the strip opens the menu, so plain
        // taps and hover do not.
        if (e.Buttons != 0 && e.OffsetX > 24 && !_menuOpen)
        {
            ToggleMenu();
        }
    }

    /// <summary>Viser eller skjuler navigationsmenuen; uden for salgsskærmen foldes den i stedet.</summary>
    private void ToggleMenu()
    {
        // When docked off the sale page the menu is folded instead of toggled, keeping the
        // navigation in place.
        if (Docked && _page != PosPage.Sale)
        {
            _navFolded = true;
            return;
        }
        // A folded menu on a wide screen is unfolded first; only after that does the same action
        // toggle it.
        if (_navFolded && _wide && _page != PosPage.Sale)
        {
            _navFolded = false;
            return;
        }
        _menuOpen = !_menuOpen;
    }

    private void OpenLogin()
    {
        _menuOpen = false;
        _loginDialog = true;
    }

    private void OpenSettings()
    {
        _menuOpen = false;
        _settingsOpen = true;
    }

    private void SetPinned(bool pinned)
    {
        _navPinned = pinned;
        _navFolded = false;
        _menuOpen = false;
        Outbox.SetSetting(NavPinnedKey, pinned ? "true" : "false");
    }

    private void SetCollapsed(bool collapsed)
    {
        _navCollapsed = collapsed;
        Outbox.SetSetting(NavCollapsedKey, collapsed ? "true" : "false");
    }

    /// <summary>Skifter farver og sender valget til scanner-modulet.</summary>
    private async Task SetThemeAsync(string theme)
    {
        _theme = theme;
        Outbox.SetSetting(ThemeKey, theme);
        if (_scannerModule != null)
        {
            await _scannerModule.InvokeVoidAsync("setTheme", theme);
        }
    }

    /// <summary>Skifter mellem smal og bred visning når vinduet tilpasser sig; menuen lukkes ved overgangen.</summary>
    [JSInvokable]
    public Task OnWideChanged(bool wide) => InvokeAsync(() =>
    {
        _wide = wide;
        _menuOpen = false;
        StateHasChanged();
    });

    /// <summary>Åbner den side et hometile peger på.</summary>
    private void OpenFromHome(HomeTarget target)
    {
        switch (target)
        {
            case HomeTarget.RevenueBudget:
                _budgetOpen = true;
                break;
            case HomeTarget.OrdersAtRisk:
                ShowHomeList(HomeTileKind.OrdersAtRisk);
                break;
            case HomeTarget.OpenQuotes:
                ShowDocuments(DocumentKind.Quotes);
                break;
            case HomeTarget.UnbookedInvoices:
                ShowHomeList(HomeTileKind.UnbookedInvoices);
                break;
            case HomeTarget.PurchaseInvoicesToPay:
                ShowDocuments(DocumentKind.PurchaseInvoices);
                break;
            case HomeTarget.Tasks:
                Show(PosPage.Tasks);
                break;
            case HomeTarget.SalesOrders:
                Show(PosPage.SalesOrders);
                break;
            case HomeTarget.PurchaseOrders:
                ShowDocuments(DocumentKind.PurchaseOrders);
                break;
            case HomeTarget.UnsettledCustomers:
                ShowUnsettled(Qualara.Accounting.Web.ServiceClients.EntryKind.Debtor);
                break;
            case HomeTarget.UnsettledSuppliers:
                ShowUnsettled(Qualara.Accounting.Web.ServiceClients.EntryKind.Creditor);
                break;
            default:
                throw ExhaustiveMatch.Failed(target);
        }
    }

    /// <summary>Åbner Dokumenter med tilbud eller indkøb, evt. det valgte dokument.</summary>
    private void ShowDocuments(DocumentKind kind, int? id = null)
    {
        // Opening a specific document moves to a new tab so the current work stays where it was; a
        // plain list view reuses the tab.
        if (id != null) { LeaveOrNewTab(); }
        (_documents, _documentId) = (kind, id);
        Show(PosPage.Documents);
    }

    /// <summary>Opretter en opgave knyttet til et tilbud.</summary>
    private void NewTaskForQuote(int quoteId)
    {
        Show(PosPage.Tasks);
        _taskForQuote = quoteId;
    }

    /// <summary>Åbner en intern opgave i sin egen opgaveseddel.</summary>
    private void ShowTask(int id)
    {
        LeaveOrNewTab();
        Show(PosPage.Tasks);
        _taskId = id;
    }

    /// <summary>Åbner serienummeret i sin egen oversigt.</summary>
    private void ShowInstance(int id)
    {
        LeaveOrNewTab();
        Show(PosPage.ProductInstances);
        _instanceId = id;
    }

    /// <summary>Viser en gennemført modtagelse, hvad enten den ligger i køen eller er sendt.</summary>
    private void ShowReceipt(int id)
    {
        Show(PosPage.GoodsReceipt);
        (_receiptId, _receiptArchive) = (id, true);
    }

    /// <summary>Åbner listen over de ting hometilet har sorteret frem.</summary>
    private void ShowHomeList(HomeTileKind kind)
    {
        _homeList = kind;
        Show(PosPage.HomeList);
    }

    /// <summary>Åbner listen over kunders eller leverandørers udestående saldo.</summary>
    private void ShowUnsettled(Qualara.Accounting.Web.ServiceClients.EntryKind kind)
    {
        _unsettledKind = kind;
        Show(PosPage.Unsettled);
    }

    /// <summary>Viser en side fra menuen, headeren eller en anden side: dokumenterne (med et valgt dokument)
    /// og de uudlignede poster går gennem deres egne åbnere.</summary>
    private void ShowPage(PosPage page, DocumentKind? documents = null, int? orderId = null, int? quoteId = null,
        Qualara.Accounting.Web.ServiceClients.EntryKind? unsettledKind = null)
    {
        if (page == PosPage.Documents)
            ShowDocuments(documents ?? _documents, orderId ?? quoteId);
        else if (page == PosPage.Unsettled && unsettledKind is { } kind)
            ShowUnsettled(kind);
        else
            Show(page);
    }

    /// <summary>
    /// Åbner den valgte kategori og beder siden om at åbne sin oprettedialog på ny for at oprette.
    /// </summary>
    private void QuickCreate(QuickCreateKind kind)
    {
        // Invoices and documents are handled first because they open on their own pages, before
        // the page mapping below.
        if (kind == QuickCreateKind.Invoice)
        {
            Show(PosPage.Invoices);
            (_create, _createKey) = (kind, _createKey + 1);
            return;
        }
        if (kind is QuickCreateKind.PurchaseOrder or QuickCreateKind.Quote)
        {
            ShowDocuments(kind == QuickCreateKind.Quote ? DocumentKind.Quotes : DocumentKind.PurchaseOrders);
            (_create, _createKey) = (kind, _createKey + 1);
            return;
        }
        // Kinds with no page of their own stay on the current page.
        PosPage page = kind switch
        {
            QuickCreateKind.PersonCustomer or QuickCreateKind.CompanyCustomer => PosPage.Customers,
            QuickCreateKind.SalesOrder => PosPage.SalesOrders,
            QuickCreateKind.Task => PosPage.Tasks,
            QuickCreateKind.GoodsReceipt => PosPage.GoodsReceipt,
            _ => _page,
        };
        Show(page);
        // Clears any order opened earlier so the create dialog is not shown on top of an existing
        // order.
        _openOrderId = null;
        (_create, _createKey) = (kind, _createKey + 1);
    }

    /// <summary>Åbner SyncTool med den adgang der er her, så den bruges uden at logge ind igen.</summary>
    private async Task OpenSyncToolAsync()
    {
        _menuOpen = false;
        // The link carries the current access token, so SyncTool opens without a second login;
        // null means the server could not be reached.
        SyncToolTarget? target = await SyncToolLink.TargetAsync();
        if (target == null)
        {
            Toast(T["Sapera kan ikke nås lige nu."]);
            return;
        }
        await WebPages.OpenAsync("Sapera SyncTool", target.Address, target.Token);
    }

    private Func<Task<OrderEdit?>>? _orderStart { get => Shown.OrderStart; set => Shown.OrderStart = value; }
    private bool _orderReadyOnSave { get => Shown.OrderReadyOnSave; set => Shown.OrderReadyOnSave = value; }
}
