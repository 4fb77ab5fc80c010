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
    using Qualara.PointOfSale.OfflinePos.Shared.Components;
    using Qualara.PointOfSale.OfflinePos.Store.Localization;

    /// <summary>A product's purchase orders / invoices — one <see cref="DataGrid{T}"/>, with the shared quick filters stored on the server (<c>SaperaListState</c>), loaded once per product and kind.</summary>
    public class ProductDocumentsTab : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class",
                "product-documents product-tab-table " + (Kind == ProductDocumentKind.PurchaseOrders ? "product-purchase-orders-table" : "product-purchase-invoices-table"));
            if (_error != null)
            {
                __builder.OpenElement(2, "p");
                __builder.AddAttribute(3, "class", "pos-error");
                __builder.AddContent(4, _error);
                __builder.CloseElement();
            }
            if (_items == null)
            {
                __builder.OpenElement(5, "p");
                __builder.AddAttribute(6, "class", "pos-muted");
                __builder.AddContent(7, T["Henter …"]);
                __builder.CloseElement();
            }
            else
            {
                __builder.OpenComponent<DataGrid<ProductDocument>>(8);
                __builder.AddAttribute(9, "Name", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(ListName));
                __builder.AddAttribute(10, "Columns", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<IReadOnlyList<GridColumn<ProductDocument>>>(_columns));
                __builder.AddAttribute(11, "Rows", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<IReadOnlyList<ProductDocument>>(_items));
                __builder.AddAttribute(12, "SharedQuickFilters", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<IReadOnlyList<GridQuickFilter>>(_shared));
                __builder.AddAttribute(13, "SavesToSapera", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
                __builder.AddAttribute(14, "IsComplete", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(_items.Count < 100));
                __builder.AddAttribute(15, "RowClass", new Func<ProductDocument, string>(_ => "product-document"));
                __builder.CloseComponent();
            }
            __builder.CloseElement();
        }

        [Inject] TimeProvider Time { get; set; } = default!;
        [Inject] SaperaListStates ListStates { get; set; } = default!;
        [Inject] ProductDocuments Documents { get; set; } = default!;
        [Inject] UiErrors Errors { get; set; } = default!;
        [Inject] Texts T { get; set; } = default!;

        [Parameter, EditorRequired] public int ProductId { get; set; }
        [Parameter, EditorRequired] public ProductDocumentKind Kind { get; set; }

        static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

        string ListName => RelatedLists.Name("product",
            Kind == ProductDocumentKind.PurchaseOrders ? "FinancialPurchaseOrderScreen" : "FinancialPurchaseInvoiceScreen");

        IReadOnlyList<GridColumn<ProductDocument>> _columns = Array.Empty<GridColumn<ProductDocument>>();
        IReadOnlyList<GridQuickFilter> _shared = Array.Empty<GridQuickFilter>();
        IReadOnlyList<ProductDocument>? _items;
        (int ProductId, ProductDocumentKind Kind)? _loadedFor;
        string? _error;

        protected override async Task OnParametersSetAsync()
        {
            // Loaded once per product and kind.
            if (_loadedFor is { } loaded && loaded.ProductId == ProductId && loaded.Kind == Kind)
                return;
            _loadedFor = (ProductId, Kind);
            _items = null;
            _error = null;

            var purchaseOrders = Kind == ProductDocumentKind.PurchaseOrders;
            _columns = new GridColumn<ProductDocument>[]
            {
                new() { Key = "Identifier", Caption = T["Nummer"], Text = it => it.Identifier },
                new() { Key = purchaseOrders ? "CreatedAt" : "InvoiceDate", Caption = T["Dato"], Filter = GridFilterKind.DateRange,
                    Text = it => it.Date?.ToLocalTime().ToString("dd-MM-yyyy", Danish) ?? "", Date = it => it.Date },
                new() { Key = "SupplierDisplayName", Caption = T["Leverandør"], Filter = GridFilterKind.Options,
                    Text = it => it.Party ?? "" },
                new() { Key = purchaseOrders ? "PruchaseOrderState" : "PurchaseInvoiceState", Caption = T["Status"],
                    Filter = GridFilterKind.Options, Text = it => it.State },
                new() { Key = "TotalAmount", Caption = T["Total"], Filter = GridFilterKind.NumberRange,
                    Text = it => it.Total.ToString("N2", Danish), Number = it => it.Total, Sum = true },
            };
            try { _shared = (await ListStates.ForListAsync(ListName)).ToQuickFilters(_columns, Time.GetLocalNow().Date); }
            catch (Exception e) when (e is not OutOfMemoryException) { Errors.Log(e); }

            try { _items = await Documents.ListAsync(Kind, ProductId); }
            catch (Exception e) when (e is not OutOfMemoryException)
            { _items = Array.Empty<ProductDocument>(); _error = Errors.Report(e); }
        }
    }
}
