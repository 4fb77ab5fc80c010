/*
 * Shows a product's stock layers as a filterable grid, with stock-value and FIFO-value totals
 * above it. When the product parameter changes, the tab clears its state, loads layers and totals
 * through the injected loader, and shows an error, a loading line, an empty-stock line or the
 * grid. A load only writes its result if the product it was started for is still the current one.
 * The grid's columns are built once at initialization and format numbers and dates with the da-DK
 * culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.OfflinePos.App.Online;

using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// The product's FIFO tab: the product's stock layers with counts, cost prices and FIFO values in a grid, with the stock and FIFO value totals above it.
/// </summary>
public class ProductFifoTab : ComponentBase
{
    /// <summary>Amounts and dates are always formatted the Danish way.</summary>
    private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

    /// <summary>The layers, or <see langword="null"/> while the tab waits for the answer.</summary>
    private IReadOnlyList<FifoLayer>? _layers;

    /// <summary>The stock and FIFO value totals shown above the grid.</summary>
    private FifoSummary? _summary;

    /// <summary>The message of the last failed load, or <see langword="null"/> when the load succeeded.</summary>
    private string? _error;

    /// <summary>The product the tab last asked for — the re-run guard for a parameter that re-emits the same value.</summary>
    private int? _loadedFor;

    /// <summary>The grid's columns, built once the localization table is available.</summary>
    private IReadOnlyList<GridColumn<FifoLayer>> _columns = Array.Empty<GridColumn<FifoLayer>>();

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The root div wraps every state, so the CSS class applies whether the tab shows an error,
        // the loading line or data.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "product-fifo");

        // The error check comes first: an error is shown even though _layers is still null after a
        // failed load, so it replaces the loading line.
        if (_error is not null)
        {
            builder.OpenElement(2, "p");
            builder.AddAttribute(3, "class", "pos-error");
            builder.AddContent(4, _error);
            builder.CloseElement();
        }
        else if (_layers is null)
        {
            // _layers is null from the start of each load until a result arrives, so this branch
            // is the waiting state.
            builder.OpenElement(5, "p");
            builder.AddAttribute(6, "class", "pos-muted");
            builder.AddContent(7, T["Henter FIFO-tilgængelighed …"]);
            builder.CloseElement();
        }
        else
        {
            // The totals are optional: the grid or the empty-stock line still renders when the
            // summary is null.
            if (_summary is { } s)
            {
                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "product-fifo-summary");
                builder.OpenElement(10, "span");
                builder.AddContent(11, T["Lagerværdi"]);
                builder.AddContent(12, " ");
                builder.OpenElement(13, "strong");
                // N2 with da-DK uses a period for thousands and a comma for decimals, so 1234.5
                // renders as "1.234,50".
                builder.AddContent(14, s.StockValue.ToString("N2", Danish));
                builder.CloseElement();
                builder.AddContent(15, " ");
                builder.OpenElement(16, "span");
                builder.AddAttribute(17, "class", "pos-muted");
                // The average is passed through T.Format, so the localization table controls the
                // wording around the formatted number.
                builder.AddContent(18, T.Format("(gns. kostpris {0})", s.AverageCostPrice.ToString("N2", Danish)));
                builder.CloseElement();
                builder.CloseElement();
                // Raw markup whitespace separates the stock-value span from the FIFO-value span in
                // the output HTML.
                builder.AddMarkupContent(19, "\n\t\t\t\t");
                builder.OpenElement(20, "span");
                builder.AddContent(21, T["FIFO-værdi"]);
                builder.AddContent(22, " ");
                builder.OpenElement(23, "strong");
                builder.AddContent(24, s.FifoValue.ToString("N2", Danish));
                builder.CloseElement();
                builder.AddContent(25, " ");
                builder.OpenElement(26, "span");
                builder.AddAttribute(27, "class", "pos-muted");
                builder.AddContent(28, T.Format("(gns. kostpris {0})", s.AverageFifoCostPrice.ToString("N2", Danish)));
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // An empty list is a finished load with no stock, which is different from null. The
            // tab shows a message instead of an empty grid.
            if (_layers.Count is 0)
            {
                builder.OpenElement(29, "p");
                builder.AddAttribute(30, "class", "pos-muted");
                builder.AddContent(31, T["Produktet har intet på lager."]);
                builder.CloseElement();
            }
            else
            {
                // Each branch uses its own fixed sequence numbers, so the renderer can match the
                // grid component across re-renders.
                builder.OpenComponent<DataGrid<FifoLayer>>(32);
                builder.AddComponentParameter(33, "Name", "ProductFifoAvailabilityList");
                builder.AddComponentParameter(34, "Columns", _columns);
                builder.AddComponentParameter(35, "Rows", _layers);
                // IsComplete is true only below 500 rows: 499 rows gives true, and 500 gives
                // false.
                builder.AddComponentParameter(36, "IsComplete", _layers.Count < 500);
                builder.CloseComponent();
            }
        }

        // Closes the root div opened first, after whichever branch rendered.
        builder.CloseElement();
    }

    /// <summary>The product whose stock layers the tab shows.</summary>
    [Parameter, EditorRequired] public int ProductId { get; set; }

    /// <inheritdoc />
    protected override void OnInitialized()
    {
        // Built once here because the injected T is available by OnInitialized. Captions are
        // resolved at this point and are not rebuilt on later parameter changes. Nullable values
        // show "–" in the grid. Count-type columns use "0.##", so 3 shows as "3" and 2.5 as "2,5".
        // Date columns show the local date as text, but filter on the raw StockDate or
        // OriginalStockDate value.
        _columns =
        [
            new() { Key = "Store", Caption = T["Butik"], Filter = GridFilterKind.Options, Text = it => it.Store },
            new() { Key = "Variant", Caption = T["Variant"], Filter = GridFilterKind.Options, Text = it => it.Variant ?? "" },
            new() { Key = "SerialNumber", Caption = T["Serienummer"], Text = it => it.SerialNumber ?? "" },
            new()
            {
                Key = "StockDate", Caption = T["Lagerdato"], Filter = GridFilterKind.DateRange,
                Text = it => it.StockDate.ToLocalTime().ToString("dd-MM-yyyy", Danish),
                Date = it => it.StockDate,
            },
            new()
            {
                Key = "OriginalStockDate", Caption = T["Opr. lagerdato"], Filter = GridFilterKind.DateRange,
                Text = it => it.OriginalStockDate.ToLocalTime().ToString("dd-MM-yyyy", Danish),
                Date = it => it.OriginalStockDate,
                InitiallyHidden = true,
            },
            new()
            {
                Key = "Count", Caption = T["Antal"], Filter = GridFilterKind.NumberRange,
                Text = it => it.Count.ToString("0.##", Danish),
                Number = it => it.Count,
                Sum = true, SumFormat = "0.##",
            },
            new()
            {
                Key = "Available", Caption = T["Tilgængelig"], Filter = GridFilterKind.NumberRange,
                Text = it => it.Available.ToString("0.##", Danish),
                Number = it => it.Available,
                Sum = true, SumFormat = "0.##",
            },
            new()
            {
                Key = "CostPrice", Caption = T["Kostpris"], Filter = GridFilterKind.NumberRange,
                Text = it => it.CostPrice?.ToString("N2", Danish) ?? "–",
                Number = it => it.CostPrice,
            },
            new()
            {
                Key = "StockValue", Caption = T["Lagerværdi"], Filter = GridFilterKind.NumberRange,
                Text = it => it.StockValue?.ToString("N2", Danish) ?? "–",
                Number = it => it.StockValue,
                Sum = true,
            },
            new()
            {
                Key = "FifoCount", Caption = T["FIFO antal"], Filter = GridFilterKind.NumberRange,
                Text = it => it.FifoCount.ToString("0.##", Danish),
                Number = it => it.FifoCount,
                Sum = true, SumFormat = "0.##",
            },
            new()
            {
                Key = "FifoValue", Caption = T["FIFO-værdi"], Filter = GridFilterKind.NumberRange,
                Text = it => it.FifoValue?.ToString("N2", Danish) ?? "–",
                Number = it => it.FifoValue,
                Sum = true,
            },
            new()
            {
                Key = "RunningFifoCount", Caption = T["Løbende FIFO antal"],
                Text = it => it.RunningFifoCount.ToString("0.##", Danish),
                Number = it => it.RunningFifoCount,
                InitiallyHidden = true,
            },
            new()
            {
                Key = "RunningFifoValue", Caption = T["Løbende FIFO-værdi"],
                Text = it => it.RunningFifoValue?.ToString("N2", Danish) ?? "–",
                Number = it => it.RunningFifoValue,
                InitiallyHidden = true,
            },
        ];
    }

    /// <inheritdoc />
    protected override async Task OnParametersSetAsync()
    {
        // A parent re-render that passes the same ProductId does not reload. This also means a
        // failed load is not retried until the id changes.
        if (_loadedFor == ProductId)
            return;

        // _loadedFor is set before the await, so any later call can tell which product owns the
        // tab's state.
        _loadedFor = ProductId;
        // Clearing the state makes the render during the await show the loading line instead of
        // the previous product's data or error.
        _layers = null;
        _summary = null;
        _error = null;
        // The id is captured in a local because ProductId may change while the load is awaited.
        var requested = ProductId;
        try
        {
            var result = await Fifo.LoadAsync(requested);
            // This check drops answers for a product that is no longer current. For example,
            // product 7 is requested, then 9; when 7's answer arrives, _loadedFor is 9, so 7's
            // layers are ignored.
            if (_loadedFor == requested)
                (_layers, _summary) = result;
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            // The failure is reported even when the load is stale. Only whether the message is
            // displayed depends on the current product.
            var message = Errors.Report(ex);
            // The same staleness check as for results keeps an old product's error from replacing
            // a newer product's state.
            if (_loadedFor == requested)
                _error = message;
        }
    }

    /// <summary>Loads the product's stock layers and FIFO totals.</summary>
    [Inject] private ProductFifo Fifo { get; set; } = null!;

    /// <summary>Reports a failed load and gives the message to show.</summary>
    [Inject] private UiErrors Errors { get; set; } = null!;

    /// <summary>The localization table — locale strings and formats.</summary>
    [Inject] private Texts T { get; set; } = null!;
}
