/*
 * Renders the customer's ledger entries as a plain table with one row per entry, in the order
 * given. An empty list gets a muted message instead, and the method returns before any table is
 * opened. Unlike the grid version, the amount stays signed in a single column, and draft entries
 * are muted per row.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Components;

using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Kundens posteringer (debitorjournalen) som enkel tabel med dato, bilag, tekst, beløb og saldo.
/// </summary>
public class CustomerEntriesTable : ComponentBase
{
    [Parameter, EditorRequired] public IReadOnlyList<CustomerEntry> Entries { get; set; } = [];

    [Inject] private UiErrors Errors { get; set; } = default!;
    [Inject] private Texts T { get; set; } = default!;

    private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Returning here skips the table completely, so the sequence numbers from 3 onward appear
        // only when there are entries.
        if (Entries.Count == 0)
        {
            builder.OpenElement(0, "p");
            builder.AddAttribute(1, "class", "pos-muted");
            builder.AddContent(2, T["Ingen posteringer."]);
            builder.CloseElement();
            return;
        }

        builder.OpenElement(3, "table");
        builder.AddAttribute(4, "class", "ledger customer-entries");
        builder.OpenElement(5, "thead");
        builder.OpenElement(6, "tr");
        builder.OpenElement(7, "th");
        builder.AddContent(8, T["Dato"]);
        builder.CloseElement();
        builder.OpenElement(9, "th");
        builder.AddContent(10, T["Bilag"]);
        builder.CloseElement();
        builder.OpenElement(11, "th");
        builder.AddContent(12, T["Tekst"]);
        builder.CloseElement();
        builder.OpenElement(13, "th");
        builder.AddAttribute(14, "class", "ledger-money");
        builder.AddContent(15, T["Beløb"]);
        builder.CloseElement();
        builder.OpenElement(16, "th");
        builder.AddAttribute(17, "class", "ledger-money");
        builder.AddContent(18, T["Saldo"]);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(19, "\r\n\t\t");

        builder.OpenElement(20, "tbody");
        foreach (var entry in Entries)
        {
            builder.OpenElement(21, "tr");
            // Draft rows get "pos-muted", and booked rows get an empty class.
            builder.AddAttribute(22, "class", entry.IsDraft ? "pos-muted" : "");
            builder.OpenElement(23, "td");
            builder.AddAttribute(24, "class", "customer-entry-date");
            // No culture is passed here, unlike the money columns, so the current culture formats
            // the date.
            builder.AddContent(25, entry.Date.ToLocalTime().ToString("dd-MM-yy"));
            builder.CloseElement();
            builder.AddMarkupContent(26, "\r\n\t\t\t\t\t");
            builder.OpenElement(27, "td");
            builder.AddContent(28, entry.AppendixNo);
            builder.CloseElement();
            builder.AddMarkupContent(29, "\r\n\t\t\t\t\t");
            builder.OpenElement(30, "td");
            // An invoice number becomes a prefix to the text. For example, invoice "1042" with
            // text "Varekøb" reads "Faktura 1042 Varekøb".
            builder.AddContent(31, entry.Invoice != null ? T.Format("Faktura {0}", entry.Invoice) + " " : "");
            builder.AddContent(32, entry.Text);
            builder.CloseElement();
            builder.AddMarkupContent(33, "\r\n\t\t\t\t\t");
            builder.OpenElement(34, "td");
            builder.AddAttribute(35, "class", "ledger-money");
            // Signed and formatted in Danish N2, so -40 shows as "-40,00".
            builder.AddContent(36, entry.Amount.ToString("N2", Danish));
            builder.CloseElement();
            builder.AddMarkupContent(37, "\r\n\t\t\t\t\t");
            builder.OpenElement(38, "td");
            builder.AddAttribute(39, "class", "ledger-money");
            // A null Balance gives null content, which leaves the cell empty.
            builder.AddContent(40, entry.Balance?.ToString("N2", Danish));
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
    }
}
