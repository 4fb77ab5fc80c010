/*
 * Builds the column definitions for a sales order list grid. `SalesOrderColumns` returns a new
 * list of `GridColumn<SalesOrderListItem>`. Each column pairs a key with a caption looked up
 * through `Texts`, and a projection that turns a row into display text. Some columns also carry a
 * filter kind, dropdown options and an `OptionOfId` mapping from an id back to its option label.
 * The caller supplies order types, states, a user-name lookup and optionally a user list. The
 * private helpers translate enum values into localized labels, and both the cell text and the
 * dropdown options use them, so the two always show the same wording.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Components.Grid;

/// <summary>
/// Extension methods: `SalesOrderColumns` extends `Texts` so captions can be localized inline, and
/// `UserOptions` extends a possibly null user list. Each call to `SalesOrderColumns` allocates a
/// new column list whose lambdas capture the arguments passed in. Changes to those lists after the
/// call show through in `OptionOfId` lookups, but not in the `Options` lists, which are copied with
/// `ToList()` at build time.
/// </summary>
public static class SalesOrderGridColumnExtensions
{
    /// <summary>
    /// Cached once and used for every date and amount string, so the grid text does not depend on
    /// the current thread culture. For example, a total of 1234.5 formatted with "N2" becomes
    /// "1.234,50", with a dot for grouping and a comma for decimals. Dates are converted with
    /// `ToLocalTime()` before formatting, so they show local calendar days.
    /// </summary>
    static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

    /// <summary>The shared order-list column set. <paramref name="singular"/> labels
    /// the number column.</summary>
    public static IReadOnlyList<GridColumn<SalesOrderListItem>> SalesOrderColumns(
        this Texts t, string singular,
        IReadOnlyList<StateOption> states,
        IReadOnlyList<OrderTypeInfo> types,
        Func<int, string> userName,
        IReadOnlyList<OrderUser>? users = null) =>
    [
        // Type: server-filtered dropdown
        new()
        {
            // Type options are the names of the supplied types, in list order. `OptionOfId` maps
            // an id back to the first type with that id and returns null when none matches. The
            // State column follows the same pattern, matching on `State` instead of `Id`. Nullable
            // row fields are turned into empty strings in these projections, so a missing value
            // shows as an empty cell and never as null text.
            Key = "Type",
            Caption = t["Type"],
            Filter = GridFilterKind.Options,
            Text = it => it.TypeName ?? "",
            Options = types.Select(it => it.Name).ToList(),
            IsServerFiltered = true,
            OptionOfId = id => types.FirstOrDefault(it => it.Id == id)?.Name
        },

        new()
        {
            Key = "Identifier",
            Caption = t.Format("{0}nr.", singular),
            Text = it => it.Identifier,
            Filter = GridFilterKind.Text
        },

        new()
        {
            Key = "CustomerReferenceNumber",
            Caption = t["Kundereference"],
            Text = it => it.CustomerReference ?? ""
        },

        new()
        {
            Key = "Subject",
            Caption = t["Emne"],
            Text = it => it.Subject ?? ""
        },

        new()
        {
            Key = "CustomerName",
            Caption = t["Kunde"],
            Text = it => it.CustomerName ?? ""
        },

        new()
        {
            Key = "CustomerIdentification",
            Caption = t["Kundenummer"],
            Text = it => it.CustomerIdentification ?? "",
            InitiallyHidden = true
        },

        new()
        {
            Key = "Email",
            Caption = t["E-mail"],
            Text = it => it.Email ?? "",
            InitiallyHidden = true
        },

        new()
        {
            Key = "ProductInstance",
            Caption = t["Vedr. serienummer"],
            Text = it => it.ProductInstance ?? ""
        },

        new()
        {
            Key = "TaskStateKind",
            Caption = t["Opgavetilstand"],
            Filter = GridFilterKind.Options,
            Text = it => TaskState(t, it.TasksStateKind),
            Options = Enum.GetValues<Financial.Web.ServiceClients.SalesOrderTasksStateKind>()
                .Select(it => TaskState(t, it)).ToList(),
            OptionOfId = id => TaskState(t, (Financial.Web.ServiceClients.SalesOrderTasksStateKind)id)
        },

        new()
        {
            Key = "TaskAssignee",
            Caption = t["Tildelt"],
            Filter = GridFilterKind.Options,
            Text = it => it.AssigneeUserId is { } id ? userName(id) ?? "" : "",
            OptionOfId = userName,
            Options = UserOptions(users)
        },

        new()
        {
            Key = "State",
            Caption = t["Tilstand"],
            Filter = GridFilterKind.Options,
            Text = it => it.StateName,
            Options = states.Select(it => it.Name).ToList(),
            IsServerFiltered = true,
            Status = it => new(it.State.Tone(), it.State.Icon()),
            OptionOfId = id => states.FirstOrDefault(it => it.State == id)?.Name
        },

        new()
        {
            Key = "InvoiceState",
            Caption = t["Fakturastatus"],
            Filter = GridFilterKind.Options,
            Text = it => InvoiceState(t, it.InvoiceState),
            Options = Enum.GetValues<Financial.Web.ServiceClients.SalesOrderInvoiceState>()
                .Select(it => InvoiceState(t, it)).Distinct().ToList(),
            OptionOfId = id => InvoiceState(t, (Financial.Web.ServiceClients.SalesOrderInvoiceState)id)
        },

        new()
        {
            Key = "claimState",
            Caption = t["Reklamation"],
            Filter = GridFilterKind.Options,
            Text = it => ClaimState(t, it.ClaimState),
            Options = Enum.GetValues<Financial.Web.ServiceClients.SalesOrderClaimState>()
                .Select(it => ClaimState(t, it)).Where(it => it.Length > 0).ToList(),
            OptionOfId = id => ClaimState(t, (Financial.Web.ServiceClients.SalesOrderClaimState)id)
        },

        new()
        {
            Key = "CreatedAt",
            Caption = t["Dato"],
            Filter = GridFilterKind.DateRange,
            Text = it => it.CreatedAt.ToLocalTime().ToString("dd-MM-yyyy", Danish),
            Date = it => it.CreatedAt,
            IsServerFiltered = true
        },

        new()
        {
            Key = "CreatedBy",
            Caption = t["Oprettet af"],
            Filter = GridFilterKind.Options,
            Text = it => it.OperatorUserId is { } id ? userName(id) ?? "" : "",
            OptionOfId = userName,
            Options = UserOptions(users)
        },

        new()
        {
            Key = "PublicNote",
            Caption = t["Notat (udskrives)"],
            Text = it => it.Note ?? ""
        },

        new()
        {
            Key = "TotalAmount",
            Caption = t["Total"],
            Filter = GridFilterKind.NumberRange,
            SupportsExcludeZero = true,
            Text = it => it.Total.ToString("N2", Danish),
            Number = it => it.Total,
            IsServerFiltered = true,
            Sum = true
        },

        new()
        {
            Key = "TotalAmountExVat",
            Caption = t["Total ekskl. moms"],
            Filter = GridFilterKind.NumberRange,
            Text = it => it.TotalExVat?.ToString("N2", Danish) ?? "",
            Number = it => it.TotalExVat,
            Sum = true
        },

        new()
        {
            Key = "RequisitionNumber",
            Caption = t["Rekvisitionsnummer"],
            Text = it => it.RequisitionNumber ?? "",
            InitiallyHidden = true
        },

        new()
        {
            Key = "PromisedCompletionDate",
            SupportsEmpty = true,
            Caption = t["Aftalt leveringsdato"],
            Filter = GridFilterKind.DateRange,
            Text = it => it.PromisedAt?.ToLocalTime().ToString("dd-MM-yyyy HH:mm", Danish) ?? "",
            Date = it => it.PromisedAt,
            IsServerFiltered = true
        },

        new()
        {
            Key = "DeliveredAt",
            Caption = t["Modtaget"],
            Filter = GridFilterKind.DateRange,
            Text = it => it.DeliveredAt?.ToLocalTime().ToString("dd-MM-yyyy", Danish) ?? "",
            Date = it => it.DeliveredAt,
            InitiallyHidden = true
        },

        new()
        {
            Key = "address",
            Caption = t["Leveringsadresse"],
            Text = it => it.Address ?? "",
            InitiallyHidden = true
        }
    ];

    /// <summary>Distinct names of the supplied users as a filter dropdown list, or
    /// <c>null</c> if empty.</summary>
    public static IReadOnlyList<string>? UserOptions(this IReadOnlyList<OrderUser>? users) =>
        users is { Count: > 0 } ? users.Select(it => it.Name).Distinct().ToList() : null;

    /// <summary>
    /// A null kind, or any enum value without its own case, yields the empty string. The
    /// TaskStateKind column builds its options from every value of `Enum.GetValues`, with no filter
    /// on empty labels. `OptionOfId` casts the incoming int straight to the enum, so an id outside
    /// the known cases also falls through to "".
    /// </summary>
    static string TaskState(Texts t, Financial.Web.ServiceClients.SalesOrderTasksStateKind? kind) => kind switch
    {
        Financial.Web.ServiceClients.SalesOrderTasksStateKind.NotStarted => t["Ikke påbegyndt"],
        Financial.Web.ServiceClients.SalesOrderTasksStateKind.InProgress => t["I gang"],
        Financial.Web.ServiceClients.SalesOrderTasksStateKind.PartlyCompleted => t["Delvist udført"],
        Financial.Web.ServiceClients.SalesOrderTasksStateKind.Completed => t["Udført"],
        _ => ""
    };

    /// <summary>
    /// Only Open and Closed get a label; null and every other value give "". The claimState column
    /// drops empty labels from its options with `Where(it =&gt; it.Length &gt; 0)`, so the dropdown
    /// offers just these two entries. A row with any other value still renders as an empty cell.
    /// </summary>
    static string ClaimState(Texts t, Financial.Web.ServiceClients.SalesOrderClaimState? state) => state switch
    {
        Financial.Web.ServiceClients.SalesOrderClaimState.Open => t["Åben"],
        Financial.Web.ServiceClients.SalesOrderClaimState.Closed => t["Lukket"],
        _ => ""
    };

    /// <summary>
    /// Every value that is not PartlyInvoiced or FullyInvoiced maps to the same "not invoiced"
    /// caption. That is why the InvoiceState column's Options list needs Distinct(): without it the
    /// dropdown would repeat that entry once per unmatched enum member.
    /// </summary>
    static string InvoiceState(Texts t, Financial.Web.ServiceClients.SalesOrderInvoiceState kind) => kind switch
    {
        Financial.Web.ServiceClients.SalesOrderInvoiceState.PartlyInvoiced => t["Delvist faktureret"],
        Financial.Web.ServiceClients.SalesOrderInvoiceState.FullyInvoiced => t["Faktureret"],
        _ => t["Ikke faktureret"]
    };
}
