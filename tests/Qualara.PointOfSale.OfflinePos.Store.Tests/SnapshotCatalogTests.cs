/*
 * Tests SnapshotCatalog, the read side over a downloaded snapshot database. Each test builds its
 * snapshot with TestFiles.Snapshot from the shared Products rows plus inserts of its own. The
 * first test checks barcode lookup, text search, variants and customers. The rest check how stored
 * numbers for commands, payment types, tab sources and layouts, and the discount JSON, turn back
 * into the service clients' enums and records. The aliases import single enums from the web
 * service client namespaces without bringing in the rest of them.
 */
using Qualara.PointOfSale.Kernel.Discounts;
using PaymentOptionType = Qualara.Accounting.Web.ServiceClients.PaymentOptionType;
using ProductDashboardSourceKind = Qualara.PointOfSale.Web.ServiceClients.ProductDashboardSourceKind;
using ProductLayoutKind = Qualara.PointOfSale.Web.ServiceClients.ProductLayoutKind;
using SaleScreenButtonCommandKind = Qualara.PointOfSale.Web.ServiceClients.SaleScreenButtonCommandKind;

namespace Qualara.PointOfSale.OfflinePos.Store.Tests;

public sealed class SnapshotCatalogTests : IDisposable
{
    private readonly TestFiles _files = new();

    /// <summary>
    /// Two enabled products in category 5. Only product 1 has a variant, barcode, price and stock
    /// row, so a scan of its barcode resolves to variant 11 at price 40 with 7 available. Inserts
    /// without a column list rely on the column order in TestFiles.Snapshot.
    /// </summary>
    private const string Products = """
        INSERT INTO products (id, name, identifier, category_id, cost_price, is_enabled) VALUES (1, 'Kaffe', 'K1', 5, 20, 1), (2, 'Te', 'T1', 5, 10, 1);
        INSERT INTO variants VALUES (11, 1, 'Stor', 'K1-L', 25, NULL);
        INSERT INTO barcodes VALUES ('5701', 1, 11);
        INSERT INTO price_values VALUES (1, 40, 40, 1, 1, 1, 0, NULL, 0, NULL);
        INSERT INTO stock VALUES (1, 11, 7);
        INSERT INTO customers VALUES (3, 'Jens Hansen', 1, '+45 12 34 56 78', 'jens@example.dk', NULL, NULL, NULL, NULL, 0, NULL,
            '2026-01-02T10:00:00.0000000+00:00', NULL, 1);
        """;

    [Fact]
    public void Snapshot_is_queried_for_products_variants_and_customers()
    {
        var catalog = new SnapshotCatalog(_files.Snapshot("snapshot.db", "2026-01-01T00:00:00.0000000+00:00", Products), new UiStall(TimeProvider.System));

        // Spaces around the code are trimmed before the lookup.
        var scanned = catalog.FindByBarcode(" 5701 ")!;
        Assert.Equal((1, 11, "Stor", "K1-L", 40m, 7m), (scanned.ProductId, scanned.VariantId, scanned.VariantName, scanned.Identifier, scanned.Price, scanned.Stock));
        // A partial, lowercase term finds the product by name, and the second product does not
        // match it.
        Assert.Equal(["Kaffe"], catalog.Search("kaf").Select(it => it.Name));
        Assert.Equal(new VariantOption(11, "Stor", "K1-L", 7m), Assert.Single(catalog.GetVariants(1)));
        // The stored number has a prefix and spaces, yet the bare digits still find the customer.
        Assert.Equal(3, catalog.FindCustomerByPhone("12345678")?.Id);
        // Two partial words, matching the first and last name, together find the one customer.
        Assert.Equal("Jens Hansen", Assert.Single(catalog.SearchCustomers("jen han", 10)).Name);
    }

    [Fact]
    public void Screen_layout_and_discounts_keep_the_servers_numbers()
    {
        // Commands 9 and 5 and payment type 2 are the server's raw numbers. The asserts below
        // expect them to read back as CashPayment, ParkSale and Cash.
        var catalog = new SnapshotCatalog(_files.Snapshot("snapshot.db", "2026-01-01T00:00:00.0000000+00:00", Products + """
            INSERT INTO screen_layout VALUES (1);
            INSERT INTO screen_buttons (row, col, row_span, col_span, caption, command, payment_option) VALUES (0, 1, 1, 2, 'Kontant', 9, 'cash');
            INSERT INTO toolbar_buttons (toolbar, ord, caption, tooltip, width_percent, command) VALUES (2, 1, 'Park', 'Parkér', 12.5, 5);
            INSERT INTO tabs VALUES (4, 'fav', 'Favoritter', 4, 1, 1, 2), (5, 'cat', NULL, 2, 2, 0, NULL);
            INSERT INTO tab_products VALUES (4, 2, 1, 'F1');
            INSERT INTO tab_categories VALUES (5, 5);
            INSERT INTO payment_options VALUES ('cash', 'Kontant', 2, 1, 1, ' :cp1 ', 0, NULL);
            INSERT INTO discounts VALUES ('{"Id":8,"Order":1,"Kind":3,"CalculationKind":2,"Amount_Kind":2,"Amount_Value":0,"QuantityCondition":3,"PaymentQuantity":2,"IsManual":false,"IsAlwaysApplicable":false,"IsApplicableForIntervalPrice":true,"Products":[{"ProductId":1}]}');
            """), new UiStall(TimeProvider.System));

        var screen = catalog.LoadScreenConfiguration();

        // A numeric_keyboard value of 1 reads as true.
        Assert.True(screen.ShowNumericKeyboard);
        // col_span 2 comes through as ColumnSpan.
        Assert.Equal((SaleScreenButtonCommandKind.CashPayment, 2), (screen.Buttons[0].Command, screen.Buttons[0].ColumnSpan));
        var toolbar = Assert.Single(screen.Toolbars);
        Assert.Equal((2, 1, 12.5, "Parkér", "Park", SaleScreenButtonCommandKind.ParkSale),
            (toolbar.Toolbar, toolbar.Order, toolbar.WidthPercent, toolbar.Tooltip, toolbar.Button.Caption, toolbar.Button.Command));
        // The shortcut loses the spaces around it.
        Assert.Equal((PaymentOptionType.Cash, ":cp1"), (screen.PaymentOptions[0].Type, screen.PaymentOptions[0].Shortcut));
        // A hand-picked tab lists its own products; a category tab lists the enabled products of its categories.
        Assert.Equal((ProductDashboardSourceKind.Custom, true, true), (screen.Tabs[0].SourceType, screen.Tabs[0].IsTable, screen.Tabs[0].HasOwnProducts));
        // Tab 4 lists only product 2, from tab_products, even though both products are in category
        // 5.
        Assert.Equal(["Te"], screen.Tabs[0].Products.Select(it => it.Name));
        // Tab 5 has a NULL display name, which falls back to its system name, and a NULL layout
        // type, which reads as tiles.
        Assert.Equal((ProductLayoutKind.Tiles, "cat"), (screen.Tabs[1].LayoutType, screen.Tabs[1].DisplayName));
        // Ordered before comparing, because the catalog's order for a category tab is not
        // asserted.
        Assert.Equal(["Kaffe", "Te"], screen.Tabs[1].Products.Select(it => it.Name).Order());

        // The discount row holds JSON. Kind 3, CalculationKind 2 and Amount_Kind 2 come back as
        // these enums, and each product entry becomes a reference with no variant.
        var discount = Assert.Single(catalog.LoadDiscounts());
        Assert.Equal((DiscountKind.XProductsForYProductsPrice, DiscountCalculationKind.Aggregation, DiscountAmountKind.Fixed),
            (discount.Kind, discount.CalculationKind, discount.Amount.Kind));
        Assert.Equal([new DiscountProductRef(1, null)], discount.Products);
    }

    [Fact]
    public void A_discount_whose_dates_are_null_loads_without_them()
    {
        var catalog = new SnapshotCatalog(_files.Snapshot("snapshot.db", "2026-01-01T00:00:00.0000000+00:00", Products + """
            INSERT INTO discounts VALUES ('{"Id":8,"Order":1,"Kind":3,"CalculationKind":2,"Amount_Kind":2,"Amount_Value":0,"FromDate":"2026-01-01T00:00:00+00:00","ToDate":null,"IsManual":false,"IsAlwaysApplicable":false,"IsApplicableForIntervalPrice":true}');
            """), new UiStall(TimeProvider.System));

        var discount = Assert.Single(catalog.LoadDiscounts());
        // FromDate is parsed from its string, and a JSON null ToDate stays null instead of failing
        // the load.
        Assert.Equal(DateTimeOffset.Parse("2026-01-01T00:00:00+00:00"), discount.FromDate);
        Assert.Null(discount.ToDate);
    }

    [Fact]
    public void A_product_without_a_category_loads()
    {
        var catalog = new SnapshotCatalog(_files.Snapshot("snapshot.db", "2026-01-01T00:00:00.0000000+00:00", """
            INSERT INTO products (id, name, identifier, category_id, cost_price, fractional_quantity, kind, is_enabled) VALUES (3, 'Pose', 'P1', NULL, 1, 0, 1, 1);
            """), new UiStall(TimeProvider.System));

        // Product 3 has a NULL category_id and no price, variant or category rows, yet GetProduct
        // still returns it.
        Assert.Equal("Pose", catalog.GetProduct(3, null).Name);
    }

    public void Dispose() => _files.Dispose();
}
