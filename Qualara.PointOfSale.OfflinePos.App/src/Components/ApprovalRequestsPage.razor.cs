/*
 * Shows purchase-invoice approval requests in a data grid, filtered to the user's own pending ones
 * while the checkbox is on. OnInitializedAsync reads users and suppliers for the filter options,
 * builds the columns, turns the saved views for this list into quick filters, and then does the
 * first load. LoadAsync fetches the rows and resolves any user names not yet known before swapping
 * them in. The name cache _userNames is shared with the column lambdas, which read it when the
 * grid renders. A row click hands that row's invoice id to the parent.
 */
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Globalization;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// The Financial purchase-invoice approval requests the user is party to, read from Sapera.
/// <para>
/// The grid saves its views to Sapera, and the views shared there show as quick filters.
/// </para>
/// </summary>
public class ApprovalRequestsPage : ComponentBase
{
   /// <summary>
   /// Formats the expected total with "N2". For example, 1234.5 renders as "1.234,50".
   /// </summary>
   private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");
   /// <summary>
   /// Both the grid's Name and the ForListAsync lookup use this key, so the views the grid saves
   /// are the ones loaded back as quick filters.
   /// </summary>
   private const string ListName = "FinancialPurchaseInvoiceApprovalRequestsScreen";

   /// <summary>
   /// Stays null until the first load finishes, and the page shows the loading text while it is
   /// null. A failed first load leaves it empty rather than null.
   /// </summary>
   private IReadOnlyList<ApprovalRequestRow>? _rows;
   /// <summary>
   /// True for the whole of LoadAsync. It disables the refresh button and replaces the grid with
   /// the loading text.
   /// </summary>
   private bool _busy;
   private string? _error;
   /// <summary>
   /// Empty until OnInitializedAsync builds the columns.
   /// </summary>
   private IReadOnlyList<GridColumn<ApprovalRequestRow>> _columns = [];
   private IReadOnlyList<GridQuickFilter> _shared = [];
   /// <summary>
   /// Maps user id to display name. It is seeded from AllUsersAsync and topped up by NamesAsync.
   /// Because the columns read it at render time, names added later still show.
   /// </summary>
   private readonly Dictionary<int, string> _userNames = [];
   /// <summary>
   /// Starts on, so the first load is already narrowed. The value goes to both arguments of
   /// ListAsync.
   /// </summary>
   private bool _mineOnly = true;

   /// <summary>
   /// Hands off to the selected invoice in the purchase-invoices screen, so the user can review
   /// and approve or reject it.
   /// </summary>
   [Parameter]
   public EventCallback<int> OnOpenInvoice { get; set; }

   [Inject]
   private Suppliers SupplierList { get; set; } = default!;

   [Inject]
   private TimeProvider Time { get; set; } = default!;

   [Inject]
   private RegisterAccess Access { get; set; } = default!;

   [Inject]
   private SaperaListStates ListStates { get; set; } = default!;

   [Inject]
   private OrderEditing Editing { get; set; } = default!;

   [Inject]
   private PurchaseApprovals Approvals { get; set; } = default!;

   [Inject]
   private UiErrors Errors { get; set; } = default!;

   [Inject]
   private Texts T { get; set; } = default!;

   /// <summary>
   /// Sequence numbers are fixed constants in source order, and each branch has its own range, so
   /// Blazor's diff can match frames between renders.
   /// </summary>
   protected override void BuildRenderTree(RenderTreeBuilder builder)
   {
      builder.OpenElement(0, "section");
      builder.AddAttribute(1, "class", "pos-page approval-requests-page");

      builder.OpenElement(2, "div");
      builder.AddAttribute(3, "class", "pos-page-head");
      builder.OpenElement(4, "h2");
      builder.AddContent(5, T["Godkendelser"]);
      builder.CloseElement();
      builder.AddMarkupContent(6, "\n\t\t");
      builder.OpenElement(7, "label");
      builder.AddAttribute(8, "class", "pos-check approval-requests-mine");
      builder.OpenElement(9, "input");
      builder.AddAttribute(10, "type", "checkbox");
      builder.AddAttribute(11, "checked", _mineOnly);
      // Each change of the checkbox reloads the list through ToggleMineAsync.
      builder.AddAttribute(12, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ToggleMineAsync));
      builder.CloseElement();
      builder.AddContent(13, " ");
      builder.AddContent(14, T["Kun mine afventende"]);
      builder.CloseElement();
      builder.AddMarkupContent(15, "\n\t\t");
      builder.OpenElement(16, "button");
      builder.AddAttribute(17, "class", "pos-secondary pos-icon-button");
      builder.AddAttribute(18, "data-hotkey", "F5");
      builder.AddAttribute(19, "title", T["Opdatér"]);
      // Disabled while a load runs, so the button cannot start a second load on top of it.
      builder.AddAttribute(20, "disabled", _busy);
      builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadAsync));
      builder.OpenComponent<Icon>(22);
      builder.AddComponentParameter(23, "Name", "refresh");
      builder.CloseComponent();
      builder.CloseElement();
      builder.CloseElement();

      if (_error != null)
      {
         builder.OpenElement(24, "p");
         builder.AddAttribute(25, "class", "pos-error");
         builder.AddContent(26, _error);
         builder.CloseElement();
      }

      // During a reload the loading text replaces the grid even when rows from an earlier load
      // exist.
      if (_rows == null || _busy)
      {
         builder.OpenElement(27, "p");
         builder.AddAttribute(28, "class", "pos-muted");
         builder.AddContent(29, T["Henter …"]);
         builder.CloseElement();
      }
      else if (_rows.Count == 0)
      {
         builder.OpenElement(30, "p");
         builder.AddAttribute(31, "class", "pos-muted approval-requests-none");
         builder.AddContent(32, T["Ingen godkendelser."]);
         builder.CloseElement();
      }
      else
      {
         builder.OpenComponent<DataGrid<ApprovalRequestRow>>(33);
         builder.AddComponentParameter(34, "Name", ListName);
         builder.AddComponentParameter(35, "Columns", _columns);
         builder.AddComponentParameter(36, "Rows", _rows);
         builder.AddComponentParameter(37, "SharedQuickFilters", _shared);
         builder.AddComponentParameter(38, "SavesToSapera", true);
         builder.AddComponentParameter(39, "RowClass", (Func<ApprovalRequestRow, string>)(_ => "approval-request-row"));
         // Passes only the invoice id to the parent; the row itself is not handed on.
         builder.AddComponentParameter(40, "OnRowClick", EventCallback.Factory.Create<ApprovalRequestRow>(this, it => OnOpenInvoice.InvokeAsync(it.InvoiceId)));
         builder.CloseComponent();
      }

      builder.CloseElement();
   }

   /// <summary>
   /// The steps run in order: filter data, then columns, then shared views (which need the
   /// columns), then the first load.
   /// </summary>
   protected override async Task OnInitializedAsync()
   {
      // The suppliers and users for the filters, read once.
      IReadOnlyList<OrderUser> users = [];
      IReadOnlyList<string> suppliers = [];
      // Both reads share one try. If the user read fails, both lists stay empty. If only the
      // supplier read fails, the users are kept.
      try
      {
         users = await Editing.AllUsersAsync();
         suppliers = await SupplierList.NamesAsync();
      }
      catch (Exception e) when (e is not OutOfMemoryException)
      {
         // No filter options - the columns still build and the rows still load.
         Errors.Log(e);
      }
      // TryAdd keeps the first name when an id repeats.
      foreach (OrderUser user in users) { _userNames.TryAdd(user.Id, user.Name); }

      // Built after the users are read, so the user columns get their options. The Text lambdas
      // capture _userNames, not a copy of it.
      _columns =
      [
         new GridColumn<ApprovalRequestRow>
         {
            Key = "InvoiceIdentifier",
            Caption = T["Købsfaktura"],
            Text = it => it.Invoice,
         },
         new GridColumn<ApprovalRequestRow>
         {
            Key = nameof(ApprovalRequestRow.Supplier),
            Caption = T["Leverandør"],
            Filter = GridFilterKind.Options,
            Text = it => it.Supplier ?? "",
            Options = suppliers.Count > 0 ? suppliers : null,
         },
         new GridColumn<ApprovalRequestRow>
         {
            Key = nameof(ApprovalRequestRow.SupplierReference),
            Caption = T["Leverandørens fakturanr."],
            Text = it => it.SupplierReference ?? "",
         },
         new GridColumn<ApprovalRequestRow>
         {
            Key = nameof(ApprovalRequestRow.InvoiceDate),
            Caption = T["Fakturadato"],
            Filter = GridFilterKind.DateRange,
            Text = it => Day(it.InvoiceDate),
            Date = it => it.InvoiceDate,
         },
         new GridColumn<ApprovalRequestRow>
         {
            Key = nameof(ApprovalRequestRow.ExpectedTotal),
            Caption = T["Forventet bruttobeløb"],
            Filter = GridFilterKind.NumberRange,
            Text = it => it.ExpectedTotal?.ToString("N2", Danish) ?? "",
            Number = it => it.ExpectedTotal,
            Sum = true,
         },
         new GridColumn<ApprovalRequestRow>
         {
            Key = nameof(ApprovalRequestRow.State),
            Caption = T["Status"],
            Filter = GridFilterKind.Options,
            Text = it => PurchaseApprovals.StateName(it.State),
            Options = [.. Enum.GetValues<PurchaseInvoiceApprovalRequestState>().Select(PurchaseApprovals.StateName)],
         },
         new GridColumn<ApprovalRequestRow>
         {
            Key = "Approver",
            Caption = T["Godkender"],
            Filter = GridFilterKind.Options,
            Text = it => _userNames.GetValueOrDefault(it.ApproverUserId) ?? "",
            Options = users.UserOptions(),
         },
         new GridColumn<ApprovalRequestRow>
         {
            Key = "RequestedBy",
            Caption = T["Anmodet af"],
            Filter = GridFilterKind.Options,
            Text = it => it.RequestedByUserId is { } id ? _userNames.GetValueOrDefault(id) ?? "" : "",
            Options = users.UserOptions(),
         },
         new GridColumn<ApprovalRequestRow>
         {
            Key = nameof(ApprovalRequestRow.RequestedAt),
            Caption = T["Anmodet"],
            Filter = GridFilterKind.DateRange,
            Text = it => Day(it.RequestedAt),
            Date = it => it.RequestedAt,
         },
         new GridColumn<ApprovalRequestRow>
         {
            Key = nameof(ApprovalRequestRow.RequestComment),
            Caption = T["Kommentar"],
            Text = it => it.RequestComment ?? "",
         },
         new GridColumn<ApprovalRequestRow>
         {
            Key = "AnsweredBy",
            Caption = T["Besvaret af"],
            Text = it => it.AnsweredByUserId is { } id ? _userNames.GetValueOrDefault(id) ?? "" : "",
            InitiallyHidden = true,
         },
         new GridColumn<ApprovalRequestRow>
         {
            Key = nameof(ApprovalRequestRow.AnsweredAt),
            Caption = T["Besvaret"],
            Filter = GridFilterKind.DateRange,
            Text = it => Day(it.AnsweredAt),
            Date = it => it.AnsweredAt,
            InitiallyHidden = true,
         },
         new GridColumn<ApprovalRequestRow>
         {
            Key = nameof(ApprovalRequestRow.AnswerComment),
            Caption = T["Svar"],
            Text = it => it.AnswerComment ?? "",
            InitiallyHidden = true,
         },
      ];

      // Runs after _columns is set, since the views are converted against those columns and
      // today's local date.
      try
      {
         _shared = (await ListStates.ForListAsync(ListName)).ToQuickFilters(_columns, Time.GetLocalNow().Date);
      }
      catch (Exception e) when (e is not OutOfMemoryException)
      {
         // No shared views - the defaults answer.
         Errors.Log(e);
      }

      // Awaited, so initialisation only completes once the rows or an error are in place.
      await LoadAsync();
   }

   // On narrows the list to the signed-in user's own requests.
   private Task ToggleMineAsync(ChangeEventArgs e)
   {
      // Only a boolean true turns the filter on; a null or any other value turns it off.
      _mineOnly = e.Value is true;

      return LoadAsync();
   }

   // Reloads the list; on a failure the rows already shown stay and the error shows above them.
   private async Task LoadAsync()
   {
      // After the first await the component re-renders, so the loading text shows while the
      // request runs.
      _busy = true;
      _error = null;
      try
      {
         IReadOnlyList<ApprovalRequestRow> rows = await Approvals.ListAsync(_mineOnly, _mineOnly);
         // Names are resolved before the rows are assigned, so the grid never shows these rows
         // with blank user columns.
         await NamesAsync(rows);
         _rows = rows;
      }
      catch (Exception e) when (e is not OutOfMemoryException)
      {
         // Rows from an earlier load are kept. On a first failure the list becomes empty, so the
         // page shows the empty message with the error above it instead of loading forever.
         _rows ??= [];
         // Report hands back the text that is shown in the error paragraph.
         _error = Errors.Report(e);
      }
      finally
      {
         // Cleared even on failure, otherwise the page would stay in its loading state.
         _busy = false;
      }
   }

   // Resolves the users the list points at so their names show instead of numbers.
   private async Task NamesAsync(IReadOnlyList<ApprovalRequestRow> rows)
   {
      // Collects every user id the rows refer to. For example, rows (approver 5, requester 7, no
      // answerer) and (approver 5, requester 9) give 5, 7 and 9: OfType drops the null and
      // Distinct drops the repeated 5.
      IEnumerable<int> ids = rows.SelectMany(it => (int?[])[it.ApproverUserId, it.RequestedByUserId, it.AnsweredByUserId]).OfType<int>().Distinct();
      // Only ids missing from the cache are looked up, one awaited call each, one after another.
      foreach (int user in ids.Where(it => !_userNames.ContainsKey(it)))
      {
         // Left out on a miss, so the column shows nothing for that user.
         if (await Editing.UserNameAsync(user) is { } name)
         {
            // Cached for later loads, so the same id is not looked up again.
            _userNames[user] = name;
         }
      }
   }

   // Dates show as the local calendar day, like every other screen.
   private static string Day(DateTimeOffset? date) => date?.ToLocalTime().ToString("dd-MM-yyyy", CultureInfo.InvariantCulture) ?? "";
}
