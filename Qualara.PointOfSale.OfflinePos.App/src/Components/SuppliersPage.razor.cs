/*
 * Shows a searchable supplier list, a detail card for the selected supplier with its purchase
 * invoices, and dialogs to create a supplier, edit one and settle its balance. SupplierGrid
 * fetches the rows. This component keeps the search text, the open supplier and the invoice list.
 * After a create, an edit save or a settlement it reloads the grid through the captured _grid
 * reference and picks the open supplier again by id from the reloaded rows. Invoices come from
 * SupplierList.InvoicesAsync and are fetched only while Access reports online, and the create,
 * edit and settle buttons are disabled offline. Clicking an invoice raises OnOpenDocument so the
 * host can open it.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public class SuppliersPage : ComponentBase
{
  [Inject]
  private BackTrail Trail { get; set; } = null!;

  [Inject]
  private FieldStyle Fields { get; set; } = null!;

  [Inject]
  private RegisterAccess Access { get; set; } = null!;

  [Inject]
  private TimeProvider Time { get; set; } = null!;

  [Inject]
  private Suppliers SupplierList { get; set; } = null!;

  [Inject]
  private UiErrors Errors { get; set; } = null!;

  [Inject]
  private Texts T { get; set; } = null!;

  /// <summary>
  /// Every amount and date on the page is formatted with this culture, whatever language T
  /// translates into. For example, a balance of -1234.5 renders as "-1.234,50" with N2.
  /// </summary>
  private static readonly System.Globalization.CultureInfo Danish =
    new("da-DK");

  /// <summary>
  /// _search is the text passed to the grid on each reload. _newName is the company name typed in
  /// the create dialog, and it also drives whether the dialog's save button is enabled.
  /// </summary>
  string _search = "", _newName = "";
  /// <summary>
  /// Starts true, so a newly opened card asks the server for unpaid invoices only until the
  /// checkbox is toggled.
  /// </summary>
  bool _unpaidOnly = true;

  [Parameter]
  public Online.CustomerListItem? InitialSupplier { get; set; }

  /// <summary>
  /// When the host passes a supplier, its card and invoices are opened at once. The grid reference
  /// is not captured yet at this point, which is fine because OpenAsync does not touch the grid.
  /// </summary>
  protected override async Task OnInitializedAsync()
  {
    if (InitialSupplier is { } supplier)
    {
      await OpenAsync(supplier);
    }
  }

  /// <summary>
  /// The supplier whose card is shown, or null when no card is open. Row highlighting, the
  /// settlement dialog and the invoice load all key off its Id.
  /// </summary>
  Online.CustomerListItem? _open;
  /// <summary>
  /// Id of the supplier shown in SupplierCardPage. While it has a value the edit card is rendered
  /// and the section gets the editing class. Setting it back to null hides the card.
  /// </summary>
  int? _editing;
  /// <summary>
  /// Null means not loaded yet, or the page is offline, and shows the loading or offline text. An
  /// empty list means no invoices, or a failed load.
  /// </summary>
  IReadOnlyList<Online.SupplierInvoice>? _invoices;
  /// <summary>
  /// Set only when loading invoices fails, and shown above the grid.
  /// </summary>
  string? _error;
  bool _settling;

  bool _creating;
  /// <summary>
  /// True while CreateAsync runs. It keeps the save button disabled so a second click cannot start
  /// a second create.
  /// </summary>
  bool _busy;
  string? _newCvr, _newPhone, _newEmail;
  string? _createError;
  /// <summary>
  /// Captured from the rendered SupplierGrid. It is null until that component has been rendered
  /// once, and LoadAsync relies on that.
  /// </summary>
  SupplierGrid? _grid;

  [Parameter]
  public EventCallback<(Online.DocumentKind Kind, int Id)> OnOpenDocument
  {
    get;
    set;
  }

  [Parameter]
  public EventCallback<int> OnOpenTask { get; set; }

  [Parameter]
  public EventCallback<int> OnOpenReceipt { get; set; }

  /// <summary>
  /// Creates the supplier from the dialog fields, closes the dialog, reloads the grid, then opens
  /// the new supplier's card if its row can be found by the returned id. On failure the dialog
  /// stays open with the typed values and an error message.
  /// </summary>
  private async Task CreateAsync()
  {
    _busy = true;
    _createError = null;

    try
    {
      var id = await SupplierList.CreateAsync(
        _newName,
        _newCvr,
        _newPhone,
        _newEmail
      );

      // Putting the trimmed new name into the search box narrows the reload to that name, so the
      // lookup by id below can find the new row among the listed ones.
      _search = _newName.Trim();
      _creating = false;

      _newName = "";
      // The inputs are cleared only after a successful create. After a failure the user can
      // correct them and try again.
      _newCvr = _newPhone = _newEmail = null;
      await LoadAsync();

      var created = _grid?.Listed?.FirstOrDefault(it => it.Id == id);

      // If the new row is not among the listed rows, the list is still reloaded but no card is
      // opened.
      if (created is not null)
      {
        await OpenAsync(created);
      }
    }
    catch (Exception e) when (e is not OutOfMemoryException)
    {
      // A lost connection gets a fixed translated message. Any other exception goes to
      // Errors.Report, whose returned text is shown in the dialog.
      _createError = e is OfflineException
        ? T["Sapera kan ikke nås lige nu."]
        : Errors.Report(e, nameof(CreateAsync));
    }
    finally
    {
      // Runs on success and on failure alike, so the save button is re-enabled either way.
      _busy = false;
    }
  }

  /// <summary>
  /// Reloads the grid with the current search text. Before the grid reference is captured this does
  /// nothing and returns a completed task.
  /// </summary>
  private Task LoadAsync()
  {
    return _grid?.ReloadAsync(_search) ?? Task.CompletedTask;
  }

  /// <summary>
  /// Makes the supplier the open card, records it as the current place in Trail, and fetches its
  /// invoices.
  /// </summary>
  private async Task OpenAsync(Online.CustomerListItem supplier)
  {
    _open = supplier;
    Trail.Here(new BackPlace(PosPage.Suppliers, supplier.Name, supplier.Id, null, null, supplier));

    // This is cleared here because LoadInvoicesAsync returns early when offline. Without it, the
    // previous supplier's invoices would stay on the new card. With it, the card shows the offline
    // text instead.
    _invoices = null;
    await LoadInvoicesAsync();
  }

  private async Task ToggleUnpaidAsync()
  {
    // Flips the filter first and then refetches. The checkbox does not pass its value, so each
    // change event flips the state exactly once.
    _unpaidOnly = !_unpaidOnly;
    await LoadInvoicesAsync();
  }

  /// <summary>
  /// Does nothing when no card is open or the register is offline. Otherwise it clears the list, so
  /// the card shows the loading text, and then replaces it with the server result.
  /// </summary>
  private async Task LoadInvoicesAsync()
  {
    if (_open is not { } supplier || !Access.IsOnline)
      return;

    _invoices = null;

    try
    {
      _invoices = await SupplierList.InvoicesAsync(
        supplier.Id,
        _unpaidOnly
      );
    }
    catch (Exception e) when (e is not OutOfMemoryException)
    {
      // An empty list stops the loading text from showing forever, and the error message explains
      // why nothing is listed.
      _invoices = [];

      _error = e is OfflineException
        ? T["Sapera kan ikke nås lige nu."]
        : Errors.Report(e, nameof(LoadInvoicesAsync));
    }
  }

  /// <summary>
  /// Called by SettlementDialog when it closes. It always hides the dialog, but reloads only when
  /// the dialog reports that something changed.
  /// </summary>
  private async Task SettledAsync(bool changed)
  {
    _settling = false;

    if (changed)
    {
      // Gør opdateringen straks i liste og kort.
      await LoadAsync();

      // The open supplier is replaced by its reloaded row so the balance chip shows the settled
      // amount. If the row is no longer listed, for example because the search filters it out, the
      // old object stays.
      var supplier = _grid?.Listed
        ?.FirstOrDefault(it => it.Id == _open?.Id);

      _open = supplier ?? _open;

      // Invoices are fetched again so paid invoices drop out of the unpaid-only view and remaining
      // amounts are current.
      await LoadInvoicesAsync();
    }
  }

  /// <summary>
  /// Clears the open card and the Trail place that OpenAsync recorded.
  /// </summary>
  void CloseCard()
  {
    _open = null;
    Trail.Here(null);
  }

  protected override void BuildRenderTree(
    RenderTreeBuilder __builder
  )
  {
    {
      __builder.OpenElement(0, "section");
      // The editing class lets styling react while the edit card is shown in the same section as
      // the list.
      __builder.AddAttribute(
        1,
        "class",
        "pos-page suppliers-page " +
        (_editing.HasValue ? "pos-supplier-editing" : "")
      );
      __builder.AddAttribute(2, "data-new-tab");

      {
        // The edit card is rendered first in the section, ahead of the page head and the list,
        // whenever an id is being edited.
        if (_editing is { } editId)
        {
          __builder.OpenComponent<SupplierCardPage>(3);
          __builder.AddComponentParameter(
            4,
            "SupplierId",
            editId
          );
          // Closing the edit card only clears _editing. The list and the open card are left as
          // they were.
          __builder.AddComponentParameter(
            5,
            "OnClose",
            EventCallback.Factory.Create(
              this,
              () => _editing = null
            )
          );
          // After a save in the edit card the list is reloaded so changed names or balances show
          // up, and the open card shows the reloaded row, as after a settlement.
          __builder.AddComponentParameter(
            6,
            "OnSaved",
            EventCallback.Factory.Create(
              this,
              async () =>
              {
                await LoadAsync();
                // If the reloaded rows no longer include the open supplier, the previous object is
                // kept. Unlike after a settlement, invoices are not refetched here.
                _open = _grid?.Listed?.FirstOrDefault(it => it.Id == _open?.Id) ?? _open;
              }
            )
          );
          __builder.AddComponentParameter(
            7,
            "OnOpenDocument",
            EventCallback.Factory.Create<(Online.DocumentKind, int)>(
              this,
              OnOpenDocument
            )
          );
          __builder.AddComponentParameter(
            8,
            "OnOpenReceipt",
            EventCallback.Factory.Create<int>(
              this,
              OnOpenReceipt
            )
          );
          __builder.AddComponentParameter(
            9,
            "OnOpenTask",
            EventCallback.Factory.Create<int>(
              this,
              OnOpenTask
            )
          );
          // Keying by id makes switching to another supplier create a fresh SupplierCardPage
          // instead of reusing the one built for the previous id.
          __builder.SetKey(editId);
          __builder.CloseComponent();
        }
      }

      __builder.OpenElement(10, "div");
      __builder.AddAttribute(11, "class", "pos-page-head");

      __builder.OpenElement(12, "h2");
      __builder.AddContent(13, T["Leverandører"]);

      __builder.OpenComponent<HelpLink>(14);
      __builder.AddComponentParameter(
        15,
        "Tag",
        "ScreenActorDirectorySupplierList"
      );
      __builder.CloseComponent();

      __builder.CloseElement();


      {
        __builder.AddMarkupContent(16, "\n\t\t");

        __builder.OpenElement(17, "form");
        __builder.AddAttribute(18, "class", "pos-line-edit");

        // Submitting the search form reloads the grid with _search. The input binds on change, so
        // _search holds the committed text, not each keystroke.
        __builder.AddAttribute(
          19,
          "onsubmit",
          EventCallback.Factory.Create<EventArgs>(
            this,
            LoadAsync
          )
        );

        __builder.OpenElement(20, "input");

        __builder.AddAttribute(21, "class", "pos-field pos-search-input pos-products-query");
        __builder.AddAttribute(22, "data-hotkey", "Alt+S");
        __builder.AddAttribute(23, "placeholder", T["Navn, telefon, e-mail, nummer …"]);
        __builder.AddAttribute(24, "autocomplete", "off");
        __builder.AddAttribute(25, "data-scan", "field");

        __builder.AddAttribute(
          26,
          "value",
          Microsoft.AspNetCore.Components.BindConverter.FormatValue(
            _search,
            null
          )
        );

        __builder.AddAttribute(
          27,
          "onchange",
          EventCallback.Factory.CreateBinder(
            this,
            (string __value) =>
            {
              _search = __value;
            },
            _search,
            null
          )
        );

        __builder.SetUpdatesAttributeName("value");
        __builder.CloseElement();
        __builder.CloseElement();

        __builder.AddMarkupContent(28, "\n\t\t");

        __builder.OpenElement(29, "button");
        __builder.AddAttribute(
          30,
          "class",
          "pos-secondary pos-icon-button"
        );

        __builder.AddAttribute(
          31,
          "data-hotkey",
          "F5"
        );

        __builder.AddAttribute(
          32,
          "title",
          T["Opdatér"]
        );

        // The refresh button reloads only the grid. The open card's invoices are not fetched
        // again.
        __builder.AddAttribute(
          33,
          "onclick",
          EventCallback.Factory.Create<MouseEventArgs>(
            this,
            LoadAsync
          )
        );

        __builder.OpenComponent<Icon>(34);
        __builder.AddComponentParameter(
          35,
          "Name",
          "refresh"
        );
        __builder.CloseComponent();
        __builder.CloseElement();

        __builder.AddMarkupContent(36, "\n\t\t");
        __builder.OpenElement(37, "button");

        __builder.AddAttribute(
          38,
          "class",
          "pos-primary pos-icon-button pos-create"
        );

        __builder.AddAttribute(
          39,
          "data-hotkey",
          "Alt+N F1"
        );

        // Offline, the create button is disabled and its tooltip explains that a connection is
        // needed.
        __builder.AddAttribute(
          40,
          "title",
          Access.IsOnline
            ? T["Opret leverandør"]
            : T["Kræver forbindelse"]
        );

        __builder.AddAttribute(
          41,
          "disabled",
          !Access.IsOnline
        );

        // Opening the create dialog keeps any values and any error left from an earlier cancelled
        // or failed attempt.
        __builder.AddAttribute(
          42,
          "onclick",
          EventCallback.Factory.Create<MouseEventArgs>(
            this,
            () => _creating = true
          )
        );

        __builder.OpenComponent<Icon>(43);
        __builder.AddComponentParameter(
          44,
          "Name",
          "plus"
        );
        __builder.AddComponentParameter(
          45,
          "Size",
          26
        );
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.CloseElement();

        // This shows only invoice-loading failures. Create failures are shown inside the create
        // dialog instead.
        if (_error is not null)
        {
          __builder.OpenElement(46, "p");
          __builder.AddAttribute(
            47,
            "class",
            "pos-error"
          );
          __builder.AddContent(48, _error);
          __builder.CloseElement();
        }
        __builder.OpenElement(49, "div");

        // The extra class is added only while a card is open, so the list and card layout can
        // change.
        __builder.AddAttribute(
          50,
          "class",
          "pos-products " +
          (_open is null
            ? ""
            : "pos-products-open")
        );

        __builder.OpenElement(51, "div");
        __builder.AddAttribute(
          52,
          "class",
          "pos-products-list"
        );

        __builder.OpenComponent<SupplierGrid>(53);
        // The row whose Id matches the open supplier gets the highlighted row class. With no card
        // open, _open?.Id is null and no row matches.
        __builder.AddComponentParameter(
          54,
          "RowClass",
          new Func<Online.CustomerListItem, string>(
            (Online.CustomerListItem it) =>
              it.Id == _open?.Id
                ? "grid-row-on pos-supplier-row"
                : "pos-supplier-row"
          )
        );

        // A single click opens the card. A double click opens the edit card for that row instead.
        __builder.AddComponentParameter(
          55,
          "OnRowClick",
          EventCallback.Factory.Create<Online.CustomerListItem>(
            this,
            OpenAsync
          )
        );

        __builder.AddComponentParameter(
          56,
          "OnRowDoubleClick",
          EventCallback.Factory.Create<Online.CustomerListItem>(
            this,
            (Online.CustomerListItem it) =>
              _editing = it.Id
          )
        );

        // The reference is stored on render so LoadAsync and the re-picking after saves can reach
        // the grid's reload and listed rows.
        __builder.AddComponentReferenceCapture(
          57,
          __value => _grid = (SupplierGrid)__value
        );
        __builder.CloseComponent();

        __builder.CloseElement();

        {
          __builder.AddMarkupContent(58, "\n\n\t\t");
          __builder.OpenElement(59, "div");
          __builder.AddAttribute(
            60,
            "class",
            "pos-product-card"
          );

          {
            // The card body is rendered only when a supplier is open. The surrounding card element
            // is rendered either way.
            if (_open is { } supplier)
            {
              __builder.OpenElement(61, "button");
              __builder.AddAttribute(
                62,
                "class",
                "pos-link pos-card-close"
              );

              __builder.AddAttribute(
                63,
                "title",
                T["Luk"]
              );

              __builder.AddAttribute(
                64,
                "onclick",
                EventCallback.Factory.Create<MouseEventArgs>(
                  this,
                  CloseCard
                )
              );

              __builder.OpenComponent<Icon>(65);
              __builder.AddComponentParameter(
                66,
                "Name",
                "x"
              );
              __builder.CloseComponent();
              __builder.CloseElement();

              {
                __builder.AddMarkupContent(67, "\n\t\t\t\t");

                __builder.OpenElement(68, "div");
                __builder.AddAttribute(
                  69,
                  "class",
                  "pos-card-section pos-order-head"
                );

                __builder.OpenElement(70, "div");
                __builder.AddAttribute(
                  71,
                  "class",
                  "pos-order-head-top"
                );

                __builder.OpenElement(72, "span");
                __builder.AddAttribute(
                  73,
                  "class",
                  "pos-order-number"
                );

                {
                  // Shows "Leverandørnr." with the supplier number when one exists, and a plain
                  // label otherwise.
                  __builder.AddContent(
                    74,
                    supplier.Number is { } nummer
                      ? T.Format("Leverandørnr. {0}", nummer)
                      : T["Leverandør"]
                  );
                }

                __builder.CloseElement();

                {
                  // The chip appears only for a known, non-zero balance. A negative balance gets
                  // the warn tone and a positive one ok. For example, 250 shows "Saldo 250,00" in
                  // the ok tone.
                  if (supplier.Balance is { } balance and not 0)
                  {
                    __builder.OpenComponent<StatusChip>(75);
                    __builder.AddComponentParameter(
                      76,
                      "Text",
                      T.Format("Saldo {0}", balance.ToString("N2", Danish))
                    );
                    __builder.AddComponentParameter(
                      77,
                      "Tone",
                      balance < 0 ? "warn" : "ok"
                    );
                    __builder.AddComponentParameter(
                      78,
                      "Class",
                      "pos-order-state pos-state-plain"
                    );
                    __builder.CloseComponent();
                  }
                }

                __builder.CloseElement();
                __builder.AddMarkupContent(79, "\n\t\t\t\t\t");

                __builder.OpenElement(80, "div");
                __builder.AddAttribute(
                  81,
                  "class",
                  "pos-order-customer"
                );
                __builder.AddContent(82, supplier.Name);
                __builder.CloseElement();


                __builder.AddMarkupContent(83, "\n\t\t\t\t\t");

                __builder.OpenElement(84, "div");
                __builder.AddAttribute(
                  85,
                  "class",
                  "pos-order-meta"
                );

                {
                  if (supplier.Phone is { } telefon)
                  {
                    __builder.OpenElement(86, "span");

                    __builder.OpenComponent<Icon>(87);
                    __builder.AddComponentParameter(
                      88,
                      "Name",
                      "phone"
                    );
                    __builder.AddComponentParameter(
                      89,
                      "Size",
                      15
                    );
                    __builder.CloseComponent();

                    __builder.AddContent(
                      90,
                      telefon
                    );

                    __builder.CloseElement();
                  }
                }


                {
                  if (supplier.Email is { } mail)
                  {
                    __builder.OpenElement(91, "span");

                    __builder.OpenComponent<Icon>(92);
                    __builder.AddComponentParameter(
                      93,
                      "Name",
                      "file"
                    );
                    __builder.AddComponentParameter(
                      94,
                      "Size",
                      15
                    );
                    __builder.CloseComponent();

                    __builder.AddContent(
                      95,
                      mail
                    );

                    __builder.CloseElement();
                  }
                }


                {
                  // The line is shown when either the address or the city is set. For example,
                  // "Storgade 1" with postal code "8000" and city "Aarhus" gives "Storgade 1, 8000
                  // Aarhus". With only a city, the null postal code plus a space is trimmed away,
                  // leaving just the city.
                  if (supplier.Address is not null ||
                      supplier.City is not null)
                  {
                    __builder.OpenElement(96, "span");

                    __builder.OpenComponent<Icon>(97);
                    __builder.AddComponentParameter(
                      98,
                      "Name",
                      "pin"
                    );
                    __builder.AddComponentParameter(
                      99,
                      "Size",
                      15
                    );
                    __builder.CloseComponent();

                    __builder.AddContent(
                      100,
                      string.Join(
                        ", ",
                        new[]
                        {
                          supplier.Address,
                          (supplier.PostalCode + " " +
                           supplier.City).Trim()
                        }
                        .Where(it =>
                          !string.IsNullOrWhiteSpace(it)
                        )
                      )
                    );

                    __builder.CloseElement();
                  }
                }


                {
                  if (supplier.Cvr is { } cvr)
                  {
                    __builder.OpenElement(101, "span");

                    __builder.OpenComponent<Icon>(102);
                    __builder.AddComponentParameter(
                      103,
                      "Name",
                      "tag"
                    );
                    __builder.AddComponentParameter(
                      104,
                      "Size",
                      15
                    );
                    __builder.CloseComponent();

                    __builder.AddContent(
                      105,
                      "CVR "
                    );

                    __builder.AddContent(
                      106,
                      cvr
                    );

                    __builder.CloseElement();
                  }
                }

                __builder.CloseElement();
                __builder.CloseElement();

                __builder.AddMarkupContent(107, "\n\t\t\t\t");

                __builder.OpenElement(108, "div");
                __builder.AddAttribute(
                  109,
                  "class",
                  "pos-card-actions"
                );

                __builder.OpenElement(110, "button");
                __builder.AddAttribute(
                  111,
                  "class",
                  "pos-secondary supplier-edit"
                );

                __builder.AddAttribute(
                  112,
                  "data-hotkey",
                  "Alt+R F2"
                );

                __builder.AddAttribute(
                  113,
                  "disabled",
                  !Access.IsOnline
                );

                // The lambda captures this card's supplier, so the edit card opens for the
                // supplier shown when the button was clicked.
                __builder.AddAttribute(
                  114,
                  "onclick",
                  EventCallback.Factory.Create<MouseEventArgs>(
                    this,
                    () => _editing = supplier.Id
                  )
                );

                // A null title drops the tooltip when online. Offline it explains that the button
                // needs a connection.
                __builder.AddAttribute(
                  115,
                  "title",
                  Access.IsOnline
                    ? null
                    : T["Kræver forbindelse"]
                );

                __builder.OpenComponent<Icon>(116);
                __builder.AddComponentParameter(
                  117,
                  "Name",
                  "edit"
                );
                __builder.CloseComponent();

                __builder.AddContent(118, T["Ret"]);
                __builder.CloseElement();

                {
                  // The settle button is rendered only for users whose permissions include
                  // financial entries. Even then it is disabled offline.
                  if (Access.Permissions.FinancialEntries)
                  {
                    __builder.OpenElement(119, "button");

                    __builder.AddAttribute(
                      120,
                      "class",
                      "pos-secondary supplier-settle"
                    );

                    __builder.AddAttribute(
                      121,
                      "disabled",
                      !Access.IsOnline
                    );

                    // Setting _settling shows SettlementDialog at the end of the render, which
                    // needs _open as well.
                    __builder.AddAttribute(
                      122,
                      "onclick",
                      EventCallback.Factory.Create<MouseEventArgs>(
                        this,
                        () => _settling = true
                      )
                    );

                    __builder.AddAttribute(
                      123,
                      "title",
                      Access.IsOnline
                        ? null
                        : T["Kræver forbindelse"]
                    );

                    __builder.OpenComponent<Icon>(124);
                    __builder.AddComponentParameter(
                      125,
                      "Name",
                      "check"
                    );
                    __builder.CloseComponent();
                    __builder.AddContent(126, T["Udlign"]);
                    __builder.CloseElement();
                  }
                }


                __builder.CloseElement();

                {
                  __builder.OpenElement(127, "div");
                  __builder.AddAttribute(128, "class", "pos-card-section");

                  __builder.OpenElement(129, "div");
                  __builder.AddAttribute(130, "class", "supplier-invoices-head");

                  __builder.OpenElement(131, "h3");
                  __builder.AddContent(132, T["Købsfakturaer"]);
                  __builder.CloseElement();

                  __builder.AddMarkupContent(133, "\n\t\t\t\t\t\t");
                  __builder.OpenElement(134, "label");

                  __builder.OpenElement(135, "input");
                  __builder.AddAttribute(136, "type", "checkbox");
                  // The checkbox reflects _unpaidOnly. Its change handler ignores the event value
                  // and toggles the field.
                  __builder.AddAttribute(137, "checked", _unpaidOnly);

                  __builder.AddAttribute(138, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ToggleUnpaidAsync));
                  __builder.CloseElement();

                  __builder.AddContent(139, " ");
                  __builder.AddContent(140, T["Kun ubetalte"]);
                  __builder.CloseElement();
                  __builder.CloseElement();

                  {
                    // With no list loaded, the card says it is fetching when online and that a
                    // connection is needed when offline.
                    if (_invoices is null)
                    {
                      __builder.OpenElement(141, "p");
                      __builder.AddAttribute(142, "class", "pos-muted");
                      __builder.AddContent(143, Access.IsOnline ? T["Henter …"] : T["Kræver forbindelse"]);
                      __builder.CloseElement();
                    }
                  }


                  {
                    // This is true only for a loaded, empty list. The null-conditional makes it
                    // false while _invoices is null.
                    if (_invoices?.Count is 0)
                    {
                      __builder.OpenElement(144, "p");
                      __builder.AddAttribute(145, "class", "pos-muted");
                      __builder.AddContent(146, T["Ingen købsfakturaer."]);
                      __builder.CloseElement();
                    }
                  }

                  {
                    // A null list is treated as empty, so nothing is iterated while loading or
                    // offline.
                    foreach (var invoice in _invoices ?? [])
                    {
                      __builder.OpenElement(147, "button");
                      // An invoice is marked overdue when money remains and its payment date falls
                      // before today's local date. For example, 500 remaining with a due date
                      // yesterday is overdue, but not when due today. A missing date compares as
                      // false, so it is never marked.
                      __builder.AddAttribute(148, "class", "pos-notification-order supplier-invoice " + ((invoice.Remaining > 0 && invoice.PaymentDate?.Date < Time.GetLocalNow().Date) ? "supplier-invoice-overdue" : ""));
                      __builder.AddAttribute(149, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnOpenDocument.InvokeAsync((Online.DocumentKind.PurchaseInvoices, invoice.Id))));

                      __builder.OpenElement(150, "span");
                      __builder.OpenElement(151, "strong");
                      __builder.AddContent(152, "#");
                      __builder.AddContent(153, invoice.Identifier);
                      __builder.CloseElement();
                      __builder.AddContent(154, " ");
                      // The supplier's own reference is preferred, and the invoice subject is used
                      // when there is none.
                      __builder.AddContent(155, invoice.SupplierReference ?? invoice.Subject);
                      __builder.CloseElement();

                      __builder.AddMarkupContent(156, "\n\t\t\t\t\t\t\t");
                      __builder.OpenElement(157, "span");
                      __builder.AddAttribute(158, "class", "pos-muted");
                      // The due date is converted to local time and shown as day-month-year.
                      // Without a payment date the line is left empty.
                      __builder.AddContent(159, invoice.PaymentDate is { } due ? T.Format("Forfald {0}", due.ToLocalTime().ToString("dd-MM-yyyy", Danish)) : "");
                      __builder.CloseElement();

                      __builder.AddMarkupContent(160, "\n\t\t\t\t\t\t\t");
                      __builder.OpenElement(161, "strong");
                      __builder.AddContent(162, invoice.Total.ToString("N2", Danish));
                      __builder.CloseElement();

                      {
                        // The remaining amount is shown only for part-paid invoices. For example,
                        // with a total of 1000 and 400 remaining the line reads "rest 400,00".
                        // With 1000 remaining, or 0, nothing is added.
                        if (invoice.Remaining > 0 && invoice.Remaining != invoice.Total)
                        {
                          __builder.OpenElement(163, "span");
                          __builder.AddAttribute(164, "class", "pos-muted");
                          __builder.AddContent(165, T.Format("rest {0}", invoice.Remaining.ToString("N2", Danish)));
                          __builder.CloseElement();
                        }
                      }

                      __builder.CloseElement();
                    }
                  }

                  __builder.CloseElement();
                }
              }
            }
          }


          __builder.CloseElement();
          __builder.CloseElement();
          __builder.CloseElement();
        }
        {
          // The create dialog covers the page as an overlay while _creating is set.
          if (_creating)
          {
            __builder.OpenElement(166, "div");
            __builder.AddAttribute(167, "class", "pos-overlay");

            __builder.OpenElement(168, "div");

            // The paper class is added when the injected field style asks for it.
            __builder.AddAttribute(
              169,
              "class",
              "pos-dialog pos-customer-card supplier-create " +
              (Fields.AsPaper ? "ord-paper" : "")
            );

            // Clicks inside the dialog do not propagate beyond it, so they do not reach the
            // overlay or any handler above it.
            __builder.AddEventStopPropagationAttribute(
                170,
                "onclick",
                true
            );

            __builder.OpenElement(171, "h2");
            __builder.AddContent(172, T["Opret leverandør"]);
            __builder.CloseElement();

            __builder.AddMarkupContent(173, "\n\t\t\t");
            __builder.OpenElement(174, "label");
            __builder.AddAttribute(175, "class", "pos-label");
            __builder.AddContent(176, T["Firmanavn"]);

            __builder.OpenElement(177, "input");
            __builder.AddAttribute(178, "class", "pos-field");
            __builder.AddAttribute(179, "data-scan", "field");
            __builder.AddAttribute(180, "autofocus");

            __builder.AddAttribute(
              181,
              "value",
              Microsoft.AspNetCore.Components.BindConverter.FormatValue(
                _newName,
                null
              )
            );

            // The name binds on every input event, not on change. That keeps the save button's
            // disabled state current while the user types.
            __builder.AddAttribute(
              182,
              "oninput",
              EventCallback.Factory.CreateBinder(
                this,
                (string __value) => _newName = __value,
                _newName,
                null
              )
            );

            __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement();

            __builder.CloseElement();
            __builder.AddMarkupContent(183, "\n\t\t\t");

            __builder.OpenElement(184, "label");
            __builder.AddAttribute(185, "class", "pos-label");
            __builder.AddContent(186, T["CVR"]);

            __builder.OpenElement(187, "input");
            __builder.AddAttribute(188, "class", "pos-field");
            __builder.AddAttribute(189, "data-scan", "field");
            __builder.AddAttribute(190, "inputmode", "numeric");

            __builder.AddAttribute(
              191,
              "value",
              Microsoft.AspNetCore.Components.BindConverter.FormatValue(
                _newCvr,
                null
              )
            );

            // CVR, phone and e-mail bind on change, so their values are committed when the field
            // loses focus.
            __builder.AddAttribute(
              192,
              "onchange",
              EventCallback.Factory.CreateBinder(
                this,
                (string __value) => _newCvr = __value,
                _newCvr,
                null
              )
            );

            __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement();

            __builder.CloseElement();
            __builder.AddMarkupContent(193, "\n\t\t\t");

            __builder.OpenElement(194, "label");
            __builder.AddAttribute(195, "class", "pos-label");
            __builder.AddContent(196, T["Telefon"]);

            __builder.OpenElement(197, "input");
            __builder.AddAttribute(198, "class", "pos-field");
            __builder.AddAttribute(199, "data-scan", "field");
            __builder.AddAttribute(200, "inputmode", "tel");

            __builder.AddAttribute(
              201,
              "value",
              Microsoft.AspNetCore.Components.BindConverter.FormatValue(
                _newPhone,
                null
              )
            );

            __builder.AddAttribute(
              202,
              "onchange",
              EventCallback.Factory.CreateBinder(
                this,
                (string __value) => _newPhone = __value,
                _newPhone,
                null
              )
            );

            __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement();

            __builder.CloseElement();
            __builder.AddMarkupContent(203, "\n\t\t\t");
            __builder.OpenElement(204, "label");
            __builder.AddAttribute(205, "class", "pos-label");
            __builder.AddContent(206, T["Mail"]);

            __builder.OpenElement(207, "input");
            __builder.AddAttribute(208, "class", "pos-field");
            __builder.AddAttribute(209, "data-scan", "field");
            __builder.AddAttribute(210, "inputmode", "email");

            __builder.AddAttribute(
              211,
              "value",
              Microsoft.AspNetCore.Components.BindConverter.FormatValue(
                _newEmail,
                null
              )
            );

            __builder.AddAttribute(
              212,
              "onchange",
              EventCallback.Factory.CreateBinder(
                this,
                (string __value) => _newEmail = __value,
                _newEmail,
                null
              )
            );

            __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement();

            __builder.CloseElement();

            {
              if (_createError is not null)
              {
                __builder.OpenElement(213, "p");
                __builder.AddAttribute(214, "class", "pos-error");
                __builder.AddContent(215, _createError);
                __builder.CloseElement();
              }
            }

            __builder.OpenElement(216, "div");
            __builder.AddAttribute(217, "class", "pos-actions");

            __builder.OpenElement(218, "button");
            __builder.AddAttribute(219, "class", "pos-secondary");
            __builder.AddAttribute(220, "data-hotkey", "Escape");

            // Cancel only hides the dialog. The typed values and any create error are kept for the
            // next time it opens.
            __builder.AddAttribute(
              221,
              "onclick",
              EventCallback.Factory.Create<MouseEventArgs>(
                this,
                () => _creating = false
              )
            );

            __builder.AddContent(222, T["Annullér"]);
            __builder.CloseElement();

            __builder.AddMarkupContent(223, "\n\t\t\t\t");
            __builder.OpenElement(224, "button");

            __builder.AddAttribute(
              225,
              "class",
              "pos-primary supplier-create-save"
            );

            // Save stays disabled for a blank or whitespace-only name and while a create is
            // already running.
            __builder.AddAttribute(
              226,
              "disabled",
              string.IsNullOrWhiteSpace(_newName) || _busy
            );

            __builder.AddAttribute(
              227,
              "onclick",
              EventCallback.Factory.Create<MouseEventArgs>(
                this,
                CreateAsync
              )
            );

            __builder.AddContent(228, T["Opret"]);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
          }
        }
      }

      {
        // The settlement dialog needs both the flag and an open card. If the card is closed, the
        // dialog disappears even though _settling stays set.
        if (_settling &&
            _open is { } supplier)
        {
          __builder.OpenComponent<SettlementDialog>(229);
          __builder.AddComponentParameter(
            230,
            "ActorId",
            supplier.Id
          );
          __builder.AddComponentParameter(
            231,
            "Name",
            supplier.Name
          );
          // The dialog is told the counterparty is a creditor, and its close result feeds
          // SettledAsync, which decides whether to reload.
          __builder.AddComponentParameter(
            232,
            "Kind",
            EntryKind.Creditor
          );
          __builder.AddComponentParameter(
            233,
            "OnClose",
            EventCallback.Factory.Create<bool>(
              this,
              SettledAsync
            )
          );
          __builder.CloseComponent();
        }
      }
    }
  }
}
