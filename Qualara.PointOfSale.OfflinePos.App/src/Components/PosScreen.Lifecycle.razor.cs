using System.Text.Json;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class PosScreen : ComponentBase, IAsyncDisposable
{
    /// <summary>
    /// Åbner en ny ordre ud fra et tidsrum i kalenderen – tidsrummet og personen står
    /// allerede på ordren. Kræver at ordretyperne er hentet.
    /// </summary>
    private void NewOrderFromCalendar(CalendarOrderSlot slot)
    {
        Show(PosPage.SalesOrders);
        // Set after Show, which clears both of these; in the other order the order request from
        // the calendar would be lost.
        _orderReadyOnSave = true;
        _orderStart = async () =>
        {
            var types = await OrderSetup.TypesAsync();
            var type = types.FirstOrDefault() ??
                throw new InvalidOperationException(Texts.L("Ordretyperne er ikke hentet fra Sapera endnu (kræver forbindelse én gang)"));
            return new OrderEdit
            {
                TypeId = type.Id,
                OrganizationalUnitId = Access.OrganizationalUnitId,
                TaskTypeId = await OrderSetup.TaskTypeForNewOrderAsync(type, Access.OrganizationalUnitId),
                TaskStart = slot.From,
                TaskEnd = slot.To,
                AssigneeUserId = slot.UserId,
                AssigneeName = slot.UserId is { } userId ? await OrderSetup.UserNameAsync(userId) : null,
            };
        };
    }

    /// <summary>
    /// Går til en side fra menuen. Historikken ryddes, for menuen begynder en ny sti.
    /// </summary>
    private void ShowFromMenu(PosPage page)
    {
        // The menu starts a new path, so earlier back places must not be reachable from here.
        Trail.Clear();
        // Samme side trykkes som regel fordi man vil hjem til den – også når den allerede
        // er åben, derfor også det der ikke ændrer siden. Listerne henter hele deres tal på
        // ny når de vises; for siderne der ikke gør det er det den enkelte side der eier det.
        ActiveTab.Reload++;
        Show(page);
    }

    /// <summary>Hvor detaljen vender tilbage til: den liste brugeren kom fra.</summary>
    private CustomerListItem? _backCustomer
    {
        get => Shown.BackCustomer;
        set => Shown.BackCustomer = value;
    }

    /// <summary>Som <see cref="_backCustomer"/>, for den fane detaljen blev åbnet fra.</summary>
    private string?        _backTab
    {
        get => Shown.BackTab;
        set => Shown.BackTab = value;
    }

    private void GoBack()
    {
        var back = Trail.Pop();
        if (back is not null)
        {
            GoTo(back);
        }
    }

    private void GoTo(BackPlace place)
    {
        Show(place.Page);
        // Bumping the key makes a quick-create form open on the returned page start over rather
        // than reuse its state.
        _createKey++;
        _backTab = place.Tab;

        switch (place.Page)
        {
            case PosPage.Customers or PosPage.Suppliers:
                _backCustomer = place.Item as CustomerListItem;
                break;

            case PosPage.Documents:
                // Without a stored kind the current document list kind is kept.
                var (documents, documentId) = (place.Kind ?? _documents, place.Id);
                (_documents, _documentId) = (documents, documentId);
                break;

            case PosPage.ProductInstances:
                _instanceId = place.Id;
                break;

            case PosPage.SalesOrders:
                _openOrderId = place.Id;
                break;

            case PosPage.Invoices:
                _openInvoiceId = place.Id;
                break;

            case PosPage.Tasks:
                _taskId = place.Id;
                break;
        }
    }

    /// <summary>En detalje der lukkes går til den side den blev åbnet fra.</summary>
    private void BackOnClose()
    {
        if (Trail.Back is not null)
        {
            GoBack();
        }
    }

    /// <summary>
    /// Viser en side. Det der blev åbnet på den forrige side – detaljer, dialoger og
    /// hvor man vender tilbage til – gælder ikke længere, og menuen lukkes.
    /// </summary>
    private void Show(PosPage page)
    {
        // Hvor man vender tilbage til gælder kun for den side det blev sat på.
        _backCustomer  = null;
        _backTab       = null;
        // Leaving a page drops the back targets, details and dialogs opened on it; the trail
        // itself is kept, so GoTo can set its own back values after calling this.
        Trail.Moved();
        _lastActivity  = Time.GetLocalNow();
        _menuOpen      = false;
        _navFolded     = false;
        _create        = QuickCreateKind.None;
        _openProduct   = null;
        _receiptArchive = false;
        _receiptId     = null;
        _taskId        = null;
        _taskForQuote  = null; // den opgave et tilbud oprettes til gælder kun indtil siden forlades
        _instanceId    = null; // detaljen gælder kun indtil siden forlades
        _orderStart    = null; // det tidsrum en kalendermarkering bestilte gælder kun indtil siden forlades
        _orderReadyOnSave = false; // ligesom forløbet – forlader man ordren forsvinder bestillingen
        _voucher       = null;
        _page          = page;
    }

    /// <summary>
    /// Logger brugeren ud. Siden sættes tilbage til salget og menuen lukkes, så den
    /// næste der logger ind ikke åbner på den forriges side.
    /// </summary>
    private void LogOut()
    {
        Access.LogOut();
        // Reset so the next user who logs in does not open on the previous user's page.
        _page     = PosPage.Sale;
        _menuOpen = false;
    }

    /// <summary>Bagvedliggende fanesider, hver med sine egne data og scrolleposition.</summary>
    private StockDraftsPage _stockDraftsPage
    {
        get => Shown.StockDraftsPage;
        set => Shown.StockDraftsPage = value;
    }

    private LabelDraftsPage _labelDraftsPage
    {
        get => Shown.LabelDraftsPage;
        set => Shown.LabelDraftsPage = value;
    }

    /// <summary>Produktsidens data og scrolleposition.</summary>
    private ProductsPage     _productsPage
    {
        get => Shown.ProductsPage;
        set => Shown.ProductsPage = value;
    }

    /// <summary>
    /// Sætter depositum på salget; kan det ikke sættes, vises hvorfor.
    /// </summary>
    private void AddDeposit()
    {
        // With no amount entered the same message is shown as when the sale refuses the deposit.
        if (_depositAmount is { } amount && Sale.SetDeposit(amount))
        {
            _depositDialog = false;
        }
        else
        {
            Toast(T["Depositum kræver en kunde på salget og intet andet betalt oven i linjerne"]);
        }
    }

    /// <summary>
    /// Byttemærket er taget retur: dialogen lukkes og det bekræftes med en besked.
    /// </summary>
    private void LabelReturned(string number)
    {
        _labelReturnOpen = false;
        Toast(T.Format("Byttemærke {0} er taget retur", number));
    }

    /// <summary>Produktet der vises i en dialog; lukkes når man skifter side.</summary>
    private ProductHit? _openProduct
    {
        get => Shown.OpenProduct;
        set => Shown.OpenProduct = value;
    }

    private static string NotesTitle(SaleNotes notes) => string.Join(" · ", new[]
    {
        notes.Note is null ? null : "Note: " + notes.Note,
        notes.InternalNote is null ? null : "Intern: " + notes.InternalNote,
    }.Where(it => it is not null));

    /// <summary>Siden medarbejderen står på.</summary>
    private PosPage _page
    {
        get => Shown.Page;
        set => Shown.Page = value;
    }

    /// <summary>
    /// Momssatsen på produktet, eller <c>null</c> når produktet ikke kan slås op.
    /// </summary>
    private decimal? VatRateOf(int productId, int? variantId)
    {
        try
        {
            return Catalog.GetProduct(productId, variantId).Accounting.VatRate;
        }
        catch (InvalidOperationException)
        {
            return null;
        }
    }

    private bool _receiptArchive
    {
        get => Shown.ReceiptArchive;
        set => Shown.ReceiptArchive = value;
    }

    /// <summary>Den enkelte bon der åbnes fra bonarkivet.</summary>
    private int? _receiptId
    {
        get => Shown.ReceiptId;
        set => Shown.ReceiptId = value;
    }

    /// <summary>Opgaven der vises.</summary>
    private int? _taskId
    {
        get => Shown.TaskId;
        set => Shown.TaskId = value;
    }

    /// <summary>Produktet der vises.</summary>
    private int? _instanceId
    {
        get => Shown.InstanceId;
        set => Shown.InstanceId = value;
    }

    /// <summary>Opgaven et tilbud oprettes til.</summary>
    private int? _taskForQuote
    {
        get => Shown.TaskForQuote;
        set => Shown.TaskForQuote = value;
    }

    private int? _openOrderId
    {
        get => Shown.OpenOrderId;
        set => Shown.OpenOrderId = value;
    }

    private void OnNotificationsChanged() => InvokeAsync(StateHasChanged);

    private int? _openInvoiceId
    {
        get => Shown.OpenInvoiceId;
        set => Shown.OpenInvoiceId = value;
    }

    /// <summary>Det produktsæt som <see cref="Sale"/> viser lige nu (evt. med det foreslåede layout).</summary>
    private ScreenConfiguration ActiveConfiguration
    {
        get
        {
            if (!_proposal)
            {
                return _configuration;
            }
            // The proposed layout is built once and reused until the catalog changes and clears
            // it.
            return _proposalConfiguration ??= _configuration.WithProposedLayout();
        }
    }

    /// <summary>
    /// De produkter knapperne viser: søgningens resultat, eller den valgte fanes egne
    /// produkter når der intet resultat er.
    /// </summary>
    private IReadOnlyList<ProductHit> VisibleHits
    {
        get
        {
            // A search result always wins; the tab's own products are shown only when the result
            // is empty.
            if (_hits.Count == 0 && _tab is { HasOwnProducts: true } tab)
            {
                return tab.Products;
            }
            return _hits;
        }
    }

    // ---------------------------------------------------------------- livscyklus

    protected override void OnInitialized()
    {
        _lastActivity = Time.GetLocalNow();
        Stall.Mark("PosScreen.OnInitialized");
        // A pending Vipps payment from before a reload reopens the payment view.
        _paying = Sale.Vipps is not null;
        ResumeCardPayment();
        // Login state decides the opening page: home when configured, the sale for a register
        // without login, otherwise the first page the user may use, with the dashboard as the
        // fallback.
        if (Access.IsLoggedIn && DeviceOptions.StartOnHome)
        {
            _page = PosPage.Home;
        }
        else if (!Access.IsLoggedIn && Access.StoreHasCashRegister)
        {
            // En kasse uden login står på salget.
        }
        // Uden adgang til salget åbnes den første side brugeren har adgang til.
        else if (!Access.Permissions.Sale)
        {
            _page = Access.Permissions.Tasks ? PosPage.Tasks
                  : Access.Permissions.SalesOrders ? PosPage.SalesOrders
                  : PosPage.Dashboard;
        }
        // Pinned is the default; only a stored "false" unpins the menu, while collapsed needs an
        // explicit "true".
        _navPinned = Outbox.GetSetting(NavPinnedKey) != "false";
        _navCollapsed = Outbox.GetSetting(NavCollapsedKey) == "true";
        var theme = Outbox.GetSetting(ThemeKey);
        // Any stored value other than dark or system falls back to light.
        _theme = theme is "dark" or "system" ? theme : "light";
        _catalogInfo = Catalog.GetInfo();
        _configuration = Catalog.LoadScreenConfiguration();
        _tab = _configuration.Tabs.FirstOrDefault();
        _unsent = Outbox.CountUnsent();
        Sale.Changed += OnSaleChanged;
        Updates.IsIdle = IsIdleForUpdate;
        Sync.Changed += OnSyncChanged;
        Sale.ProductAdded += OnProductAdded;
        Images.Arrived += OnImageArrived;
        Notes.Changed += OnNotificationsChanged;
        Notes.Start();
        _pictures = new PictureLinks(Js, Images, OnImageArrived);
        CatalogState.Changed += OnCatalogChanged;
        Identity.Changed += OnSaleChanged;
        Access.Changed += OnAccessChanged;
        Display.Start();
        Display.Claim(this);
        SelfService.CustomerIdentified += OnCustomerIdentified;
        SelfService.Update(!Sale.IsEmpty, Sale.Customer is not null, Settings.StoreName);
        Display.Show(Sale, Settings.StoreName);
        Access.Session.Changed += OnAccessChanged;
        Access.RefreshPermissionsAsync();
        Logo.RefreshAsync();
        Agent.EnsureConnectedAsync();
        if (Sale.IsEmpty)
        {
            ShowStartSale();
        }
        // The idle timer only runs when the start-sale screen is on and has a positive timeout; it
        // checks every 5 seconds, so the screen can appear up to 5 seconds after the timeout.
        if (Settings is { ShowStartSaleScreen: true, StartSaleTimeoutSeconds: > 0 })
        {
            _idleTimer?.Dispose();
            _idleTimer = new Timer(_ => InvokeAsync(CheckIdle), null, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(5));
        }
    }

    /// <summary>Viser start-salg når den er slået til og der er en kasse at sælge på.</summary>
    private void ShowStartSale()
    {
        if (Settings.ShowStartSaleScreen && Access.StoreHasCashRegister)
        {
            _startSale = true;
        }
    }

    private void CloseOperatorDialog()
    {
        _operatorDialog = false;
        _startSale = false;
        _scannedOperator = null;
        _lastActivity = Time.GetLocalNow();
    }

    /// <summary>Lukker start-salg og genoptager salget på pladsen.</summary>
    private void ResumeFromStart(int slot)
    {
        CloseOperatorDialog();
        Resume(slot);
    }

    /// <summary>Lukker bonen.</summary>
    private void CloseReceipt()
    {
        _receipt = null;
        _receiptFromScan = false;
        _completedNumber = null;
        // Skulle start-salg vises efter bonen, vises det nu.
        if (_startSaleAfterReceipt)
        {
            _startSaleAfterReceipt = false;
            ShowStartSale();
        }
    }

    /// <summary>
    /// Om stationen står stille nok til en opdatering: på salget eller hjemmesiden, uden
    /// noget i gang, uden usendte data og uden aktivitet i to minutter.
    /// </summary>
    private bool IsIdleForUpdate()
    {
        return _page is PosPage.Sale or PosPage.Home or PosPage.HomeList
            && !_operatorDialog && !_paying && _receipt is null
            && Sale.IsEmpty && Sale.Payments.Count == 0 && Sale.CardPayment is null && Sale.Vipps is null
            && Time.GetLocalNow() - _lastActivity >= TimeSpan.FromMinutes(2)
            && Outbox.CountUnsent() == 0;
    }

    private void CheckIdle()
    {
        // Start-sale only takes over an empty sale page with nothing open or being paid.
        if (_page is not PosPage.Sale || _startSale || _operatorDialog || _paying
            || _receipt is not null || !Sale.IsEmpty
            || Time.GetLocalNow() - _lastActivity < TimeSpan.FromSeconds(Settings.StartSaleTimeoutSeconds.GetValueOrDefault()))
        {
            return;
        }

        _startSale = true;
        StateHasChanged();
    }

    // --------------------------------------------------------- scanner og tastatur

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        Stall.Mark("PosScreen.OnAfterRender");
        if (!firstRender)
        {
            return;
        }
        // A first render can follow a previous one on the same instance only in theory; the old
        // reference is disposed before a new one is created so JS never holds two handles to this
        // component.
        _self?.Dispose();
        _self = DotNetObjectReference.Create(this);
        _scannerModule = await Js.InvokeAsync<IJSObjectReference>("import", "./_content/Qualara.PointOfSale.OfflinePos.Shared/scanner.js");
        // The import is awaited, so the component may have been disposed meanwhile; stopping here
        // keeps the scanner from listening on a component that DisposeAsync has already cleaned
        // up.
        if (_disposed)
        {
            return;
        }
        _scanner = await _scannerModule.InvokeAsync<IJSObjectReference>("listen", _self);
        await _scanner.InvokeVoidAsync("setFunctionKeys", FunctionKeys.Mapped);
        await _scanner.InvokeVoidAsync("setHotkeys", Hotkeys.Combos);
        await _scanner.InvokeVoidAsync("setDiscardTexts",
            T["Kassér ændringerne?"], T["Kassér"], T["Fortsæt med at rette"]);
        _isTouch = await _scannerModule.InvokeAsync<bool>("isTouch");
        await _scannerModule.InvokeVoidAsync("listenEdgeSwipe");
        await _scannerModule.InvokeVoidAsync("setTheme", _theme);
        _wide = await _scannerModule.InvokeAsync<bool>("watchWide", _self, "(min-width: 1360px)");
        // The trail is tied to this browser tab's id before place reports are handled, so back
        // navigation stays per tab.
        Trail.Use(ActiveTab.Id);
        // Unsubscribing before subscribing keeps the handler registered once even if this runs
        // again for the same instance.
        Trail.Reported -= OnPlaceReported;
        Trail.Reported += OnPlaceReported;
        await _scannerModule.InvokeVoidAsync("listenOpenInNewTab", _self, T["Åbn"], T["Åbn i ny fane"]);
        if (_wide)
        {
            StateHasChanged();
        }
        await RequireLoginIfNeededAsync();
    }

    public async ValueTask DisposeAsync()
    {
        // Unsubscribed first, before any await, so no place report reaches a component that is
        // being torn down.
        Trail.Reported    -= OnPlaceReported;
        // Set before the awaits below so a still-running OnAfterRenderAsync sees it after its
        // import and stops.
        _disposed = true;
        _search?.Cancel();
        _search?.Dispose();
        if (_idleTimer is not null)
        {
            await _idleTimer.DisposeAsync();
        }
        Sale.Changed            -= OnSaleChanged;
        // Another screen may have replaced the idle check in the meantime; it is only cleared when
        // it is still this component's delegate, so that screen's check is not removed.
        if (Updates.IsIdle == (Func<bool>)IsIdleForUpdate)
        {
            Updates.IsIdle = null;
        }
        Sync.Changed            -= OnSyncChanged;
        Sale.ProductAdded       -= OnProductAdded;
        Images.Arrived          -= OnImageArrived;
        Notes.Changed           -= OnNotificationsChanged;
        if (_pictures is not null)
        {
            await _pictures.DisposeAsync();
        }
        CatalogState.Changed    -= OnCatalogChanged;
        Identity.Changed -= OnSaleChanged;
        Access.Changed          -= OnAccessChanged;
        Access.Session.Changed -= OnAccessChanged;
        SelfService.CustomerIdentified -= OnCustomerIdentified;
        // Disposing the JS objects needs a live browser connection; when it is already gone the
        // handlers above are still removed because they come first.
        try
        {
            if (_scanner is not null)
            {
                await _scanner.InvokeVoidAsync("dispose");
                await _scanner.DisposeAsync();
            }
            if (_scannerModule is not null)
            {
                await _scannerModule.DisposeAsync();
            }
        }
        catch (Exception e) when (e is JSDisconnectedException or TaskCanceledException)
        {
            // Forbindelsen til browseren er allerede væk.
        }
        // Disposed last, after the scanner's own dispose, so the JS side can still call back while
        // it shuts down.
        _self?.Dispose();
    }

    // ------------------------------------------------- afsendelse af det lokale

    private void OnSyncChanged()
    {
        Stall.Mark("PosScreen.OnSyncChanged");
        _unsent = Outbox.CountUnsent();
        InvokeAsync(async () =>
        {
            StateHasChanged();
            await RequireLoginIfNeededAsync();
        });
    }

    /// <summary>
    /// Kataloget er ændret: oplysningerne og skærmens opsætning hentes på ny, og den
    /// valgte fane huskes efter sit systemnavn.
    /// </summary>
    private void OnCatalogChanged()
    {
        // Reading the catalog runs off the render thread; only assigning the results happens
        // inside InvokeAsync, so the screen is never left half updated.
        _ = Task.Run(async () =>
        {
            var info = Catalog.GetInfo();
            var configuration = Catalog.LoadScreenConfiguration();
            await InvokeAsync(() =>
            {
                _catalogInfo = info;
                // The tab name is read before the configuration is replaced, because the old tab
                // object is not part of the new configuration; the tab is found again by name, or
                // the first tab is used when it is gone.
                var tabName = _tab?.SystemName;
                _configuration = configuration;
                // The proposed layout and hotkeys are built from the old configuration, so both
                // are cleared to be rebuilt lazily from the new one.
                _proposalConfiguration = null;
                _hotkeys = null;
                if (_scanner is not null)
                {
                    _scanner.InvokeVoidAsync("setHotkeys", Hotkeys.Combos).AsTask();
                }
                _tab = configuration.Tabs.FirstOrDefault(it => it.SystemName == tabName)
                    ?? configuration.Tabs.FirstOrDefault();
                StateHasChanged();
            });
        });
    }

    private async Task SyncNow() => await Sync.SyncNowAsync();

    /// <summary>
    /// Slår grænserne for salgets linjer op lidt efter at salget er ændret; en ny ændring
    /// afbryder den forrige.
    /// </summary>
    private void ScheduleLimitCheck()
    {
        // Each change cancels the pending check, so a burst of changes leads to one check 600 ms
        // after the last of them.
        _limitCheck?.Cancel();
        var cancel = _limitCheck = new CancellationTokenSource();
        _ = Task.Run(async () =>
        {
            try
            {
                await Task.Delay(600, cancel.Token);
                await InvokeAsync(async () =>
                {
                    // The exceeded flags are captured before the check so the screen only
                    // re-renders when one of them actually changed.
                    var before = Sale.Lines.Select(it => it.IsLimitExceeded).ToList();
                    await Limits.CheckAsync(Sale.Lines);
                    if (!before.SequenceEqual(Sale.Lines.Select(it => it.IsLimitExceeded)))
                    {
                        StateHasChanged();
                    }
                });
            }
            catch (Exception e) when (e is not OutOfMemoryException)
            {
                // A cancelled delay is the normal outcome of a newer change and is not logged.
                if (e is not OperationCanceledException)
                {
                    Errors.Log(e, "ScheduleLimitCheck");
                }
            }
        });
    }

    private void OnSaleChanged()
    {
        InvokeAsync(() =>
        {
            ScheduleLimitCheck();
            // Bipet lyder kun når der kommer noget til salget: betalinger, kundeskift
            // og tom basket giver ikke en lyd.
            var quantity = Sale.Lines.Where(it => !it.IsReturn).Sum(it => it.Quantity);
            if (quantity > _beepedQuantity && _scannerModule is not null)
            {
                _scannerModule.InvokeVoidAsync("beep", Sounds.Volume).AsTask();
            }
            _beepedQuantity = quantity;
            // Only the station that owns the customer display updates it, so two open screens do
            // not overwrite each other's sale.
            if (Display.Owns(this))
            {
                SelfService.Update(!Sale.IsEmpty, Sale.Customer is not null, Settings.StoreName);
                Display.Show(Sale, Settings.StoreName);
            }
            StateHasChanged();
        });
    }

    /// <summary>
    /// En kunde har identificeret sig på selvbetjeningen: kunden sættes på salget når
    /// stationen ejer skærmen, salget ikke er tomt og endnu ingen kunde har.
    /// </summary>
    private void OnCustomerIdentified(CustomerInfo customer)
    {
        InvokeAsync(() =>
        {
            // Checked again inside InvokeAsync because the sale or display owner may have changed
            // between the event and this callback.
            if (!Display.Owns(this) || Sale.Customer is not null || Sale.IsEmpty)
            {
                return;
            }
            Sale.SetCustomer(customer);
            // Setting the customer can queue data to send, so the unsent count is read again.
            _unsent = Outbox.CountUnsent();
            Toast(customer.IsCreatedOnDevice
                ? T.Format("{0} oprettede sig selv som kunde", customer.Name)
                : T.Format("{0} er på salget", customer.Name));
            StateHasChanged();
        });
    }

    private void OnAccessChanged()
    {
        InvokeAsync(async () =>
        {
            Logo.RefreshAsync();
            Agent.EnsureConnectedAsync();
            if (Access.IsLoggedIn)
            {
                // Captions come from the orders service and are only fetched with a logged-in
                // user.
                _salesOrdersCaption = (await Orders.CaptionsAsync()).Plural;
            }
            // Står stationen på salget uden adgang til det, går den til den første side brugeren har adgang til.
            if (_page is PosPage.Sale && !Access.Permissions.Sale)
            {
                _page = Access.Permissions.Tasks ? PosPage.Tasks
                      : Access.Permissions.SalesOrders ? PosPage.SalesOrders
                      : PosPage.Dashboard;
            }
            StateHasChanged();
        });
    }

    private bool Docked => _wide && _navPinned && !_navFolded && (_page is not PosPage.Sale || _navCollapsed);

    private bool CanPin => _wide && _page is not PosPage.Sale;

    private EntryKind _unsettledKind
    {
        get => Shown.UnsettledKind;
        set => Shown.UnsettledKind = value;
    }

    private HomeTileKind _homeList
    {
        get => Shown.HomeList;
        set => Shown.HomeList = value;
    }

    private DocumentKind _documents
    {
        get => Shown.Documents;
        set => Shown.Documents = value;
    }

    private int? _documentId
    {
        get => Shown.DocumentId;
        set => Shown.DocumentId = value;
    }

    private QuickCreateKind _create
    {
        get => Shown.Create;
        set => Shown.Create = value;
    }

    private int _createKey
    {
        get => Shown.CreateKey;
        set => Shown.CreateKey = value;
    }

    private RegisterHotkeys Hotkeys =>
        _hotkeys ??= new RegisterHotkeys(_configuration.PaymentOptions, Catalog.ProductShortcuts());

    /// <summary>Viser en kort besked, der forsvinder af sig selv.</summary>
    private void Toast(string text)
    {
        _toast = text;
        _ = HideToastAsync(text);
    }

    private async Task HideToastAsync(string text)
    {
        await Task.Delay(4000);
        // Only the toast this call showed is hidden; a newer toast shown within the 4 seconds
        // keeps its own timer.
        if (_toast == text)
        {
            _toast = null;
        }
        await InvokeAsync(StateHasChanged);
    }

    private async Task OpenSaleAsync(SaleSummary sale)
    {
        try
        {
            _saleDetail = await History.DetailAsync(sale);
        }
        catch (OfflineException)
        {
            Toast(T["Salget ligger i Sapera, som ikke kan nås lige nu"]);
        }
        catch (Exception e) when (e is MisaviaCallException or InvalidOperationException or JsonException)
        {
            // Only the first line of the error message is shown so multi-line server errors fit in
            // the toast.
            Toast(T.Format("Salget kunne ikke åbnes: {0}", e.Message.Split(Environment.NewLine.ToCharArray())[0].Trim()));
        }
        StateHasChanged();
    }

    private void ShowSaleReceipt(IReadOnlyList<string> lines)
    {
        _receipt = lines;
        _receiptFromScan = true;
    }

    /// <summary>
    /// Lægger de valgte linjer fra et tidligere salg på salget som retur; et igangværende
    /// salg parkeres først.
    /// </summary>
    private void ReturnFromSale(IReadOnlyList<(SaleDetailLine Line, decimal Quantity)> chosen)
    {
        var summary = _saleDetail.Summary;
        // A non-empty sale is parked before return lines are added, so the returns never mix with
        // the sale in progress; if parking gives no slot, the lines are added to the current sale.
        if (!Sale.IsEmpty && Sale.Park(null) is { } slot)
        {
            Toast(T.Format("Det igangværende salg er parkeret ({0})", slot));
        }
        foreach (var (line, quantity) in chosen)
        {
            Sale.AddReturn(
                Catalog.GetProduct(line.ProductId, line.VariantId),
                quantity,
                line.UnitPricePaid,
                new ReturnSource(summary.Number, line.SaperaSaleItemId, null));
        }
        _saleDetail = null;
        _page = PosPage.Sale;
        Toast(T.Format("Retur af salg {0}", summary.Number));
    }

    private void PayWith(PaymentOption option)
    {
        if (Sale.IsEmpty)
        {
            Toast(T["Scan produkter først"]);
            return;
        }
        _paymentOption = option.SystemName;
        _paying = true;
    }
}
