#pragma warning disable 1591
#nullable enable

namespace Qualara.PointOfSale.OfflinePos.App.Components
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Qualara.PointOfSale.OfflinePos.App.Online;
    using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
    using Qualara.PointOfSale.OfflinePos.JalbeZa;
    using Qualara.PointOfSale.OfflinePos.Shared.Components;
    using Qualara.PointOfSale.OfflinePos.Store.Localization;

    /// <summary>Automatic stock adjustments that re-priced a product's cost, listed in a grid.</summary>
    public class ProductCostAdjustmentsTab : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            if (_error != null)
            {
                __builder.OpenElement(0, "p");
                __builder.AddAttribute(1, "class", "pos-error");
                __builder.AddContent(2, _error);
                __builder.CloseElement();
            }
            else if (_adjustments == null)
            {
                __builder.OpenElement(3, "p");
                __builder.AddAttribute(4, "class", "pos-muted");
                __builder.AddContent(5, T["Henter …"]);
                __builder.CloseElement();
            }
            else if (_adjustments.Count == 0)
            {
                __builder.OpenElement(6, "p");
                __builder.AddAttribute(7, "class", "pos-muted");
                __builder.AddContent(8, T["Ingen automatiske lagerjusteringer."]);
                __builder.CloseElement();
            }
            else
            {
                __builder.OpenElement(9, "div");
                __builder.AddAttribute(10, "class", "product-tab-table product-cost-adjustments-table");
                __builder.OpenComponent<DataGrid<CostPriceAdjustment>>(11);
                __builder.AddAttribute(12, "Name", "ProductCostPriceAdjustments");
                __builder.AddAttribute(13, "Columns", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<IReadOnlyList<GridColumn<CostPriceAdjustment>>>(_columns));
                __builder.AddAttribute(14, "Rows", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<IReadOnlyList<CostPriceAdjustment>>(_adjustments));
                __builder.AddAttribute(15, "RowClass", new Func<CostPriceAdjustment, string>(_ => "product-cost-adjustment"));
                __builder.CloseComponent();
                __builder.CloseElement();
            }
        }

        [Inject] ProductEditor Editor { get; set; } = default!;
        [Inject] UiErrors Errors { get; set; } = default!;
        [Inject] Texts T { get; set; } = default!;

        [Parameter, EditorRequired] public int ProductId { get; set; }

        static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

        IReadOnlyList<CostPriceAdjustment>? _adjustments;
        IReadOnlyList<GridColumn<CostPriceAdjustment>> _columns = Array.Empty<GridColumn<CostPriceAdjustment>>();
        string? _error;

        protected override void OnInitialized() => _columns = new GridColumn<CostPriceAdjustment>[]
        {
            new() { Key = "At", Caption = T["Dato"], Filter = GridFilterKind.DateRange,
                Text = it => it.At.ToLocalTime().ToString("dd-MM-yyyy", Danish),
                Date = it => it.At },
            new() { Key = "Before", Caption = T["Kostpris før"],
                Text = it => it.Before.ToString("N2", Danish), Number = it => it.Before },
            new() { Key = "After", Caption = T["Kostpris efter"],
                Text = it => it.After.ToString("N2", Danish), Number = it => it.After },
            new() { Key = "SourceVoucher", Caption = T["Fra bilag"], Text = it => it.SourceVoucher?.ToString() ?? "" },
            new() { Key = "EntryVoucher", Caption = T["På bilag"], Text = it => it.EntryVoucher?.ToString() ?? "" },
        };

        protected override async Task OnParametersSetAsync()
        {
            try { _adjustments = await Editor.CostPriceAdjustmentsAsync(ProductId); _error = null; }
            catch (Exception e) when (e is not OutOfMemoryException)
            { _error = e is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(e); }
        }
    }
}
