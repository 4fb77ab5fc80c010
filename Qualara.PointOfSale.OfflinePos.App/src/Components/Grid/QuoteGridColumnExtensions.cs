/*
 * Builds the column definitions for the quote list, each column reading one field of a HomeListRow
 * for its cell text. Captions are translated through the supplied Texts. Store and user ids are
 * turned into names by the caller's lookup callbacks. The State column offers every
 * SalesOrderQuoteState value as a filter option and maps numeric ids back to the same names. The
 * amount column supplies a numeric value, so it can be range-filtered and summed in the footer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Online;
using static Qualara.PointOfSale.OfflinePos.App.Online.Documents;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Components.Grid;

public static class QuoteGridColumnExtensions
{
    /// <summary>
    /// Only the amount text uses this culture, so 1234.5 with "N2" shows as "1.234,50". Dates use
    /// the invariant culture with an explicit "-" separator instead.
    /// </summary>
    static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

    /// <summary>
    /// Shown in local time, so a quote created late in the evening UTC can display the next
    /// calendar day.
    /// </summary>
    static string Day(DateTimeOffset? date) => date?.ToLocalTime().ToString("dd-MM-yyyy",
        CultureInfo.InvariantCulture) ?? "";

    /// <summary>
    /// Each call returns a new list. The storeName and userName callbacks run for every cell that
    /// is rendered. A row without an id, or a lookup that returns null, shows a blank cell. Columns
    /// that set no Filter keep GridColumn's default text filter.
    /// </summary>
    public static IReadOnlyList<GridColumn<HomeListRow>> QuoteColumns(this Texts t,
        Func<int, string?> storeName, Func<int, string?> userName) =>
    [
        new GridColumn<HomeListRow>
        {
            // Keys are the stable, untranslated identifiers stored for the screen. Only Caption
            // goes through t.
            Key = "Identifier",
            Caption = t["Nummer"],
            Text = it => it.Number
        },
        new GridColumn<HomeListRow>
        {
            Key = "CustomerName",
            Caption = t["Kunde"],
            Text = it => it.Name ?? ""
        },
        new GridColumn<HomeListRow>
        {
            Key = "Subject",
            Caption = t["Emne"],
            Text = it => it.Subject ?? ""
        },
        new GridColumn<HomeListRow>
        {
            Key = "CreatedAt",
            Caption = t["Oprettet"],
            Filter = GridFilterKind.DateRange,
            Text = it => Day(it.Date),
            Date = it => it.Date
        },
        new GridColumn<HomeListRow>
        {
            Key = "State",
            Caption = t["Status"],
            Filter = GridFilterKind.Options,
            Text = it => it.State ?? "",
            Options = Enum.GetValues<SalesOrderQuoteState>().Select(it => QuoteStateName(it)).ToList(),
            OptionOfId = id => QuoteStateName((SalesOrderQuoteState)id)
        },
        new GridColumn<HomeListRow>
        {
            Key = "OriginalQuoteIdentifier",
            Caption = t["Oprindeligt tilbud"],
            Text = it => it.Original ?? ""
        },
        new GridColumn<HomeListRow>
        {
            Key = "Type",
            Caption = t["Type"],
            Text = it => it.TypeName ?? "",
            InitiallyHidden = true
        },
        new GridColumn<HomeListRow>
        {
            Key = "CustomerReferenceNumber",
            Caption = t["Kundereference"],
            Text = it => it.Reference ?? "",
            InitiallyHidden = true
        },
        new GridColumn<HomeListRow>
        {
            Key = "ProductInstance",
            Caption = t["Serienummervare"],
            Text = it => it.Instance ?? "",
            InitiallyHidden = true
        },
        new GridColumn<HomeListRow>
        {
            Key = "OrganizationalUnit",
            Caption = t["Org. enhed"],
            Text = it => it.OrganizationalUnitId is { } id ? storeName(id) ?? "" : "",
            InitiallyHidden = true
        },
        new GridColumn<HomeListRow>
        {
            Key = "CreatedBy",
            Caption = t["Oprettet af"],
            Text = it => it.OperatorUserId is { } id ? userName(id) ?? "" : "",
            InitiallyHidden = true
        },
        new GridColumn<HomeListRow>
        {
            Key = "TotalAmount",
            Caption = t["Beløb"],
            Filter = GridFilterKind.NumberRange,
            SupportsExcludeZero = true,
            Text = it => it.Amount.ToString("N2", Danish),
            Number = it => it.Amount,
            Sum = true
        }
    ];
}
