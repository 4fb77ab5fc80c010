/*
 * Lists, as string constants, the column headers the products import recognizes for products and
 * their variants. Every value comes from nameof, and the string equals the constant's own name in
 * every case but VariantBarCodes. Renaming a constant therefore changes the header a task
 * configuration must use. Most keys come in product and Variant-prefixed forms, and images, search
 * tags, webshop categories and barcodes come as numbered slot families. No logic lives here.
 */
namespace Qualara.SyncTool.Actions.ProductsImportAction
{
    /// <summary>
    /// All the columns the QUALARA Products Import can consume. Kept as Constants because
    /// the import uses the task config as dydamic mapping meaning it will consume whatever
    /// you put there, but some columns are selected by default or automatically in the project.
    /// </summary>
    public static class ProductImportSupportedColumns
    {
        /// <remarks>Identifier for the product OR variant depending on the login/import settings UseVariantsAsDefaultProducts</remarks>
        public const string Id = nameof(Id);
        /// <remarks>Identifier for the product OR variant depending on the login/import settings UseVariantsAsDefaultProducts</remarks>
        public const string Identifier = nameof(Identifier);
        /// <summary>
        /// Holds "Supplier", a different key from SupplierIdentifier further down; a header has to
        /// match one of them exactly, so the two are not interchangeable.
        /// </summary>
        public const string Supplier = nameof(Supplier);
        /// <remarks>Replacing OrdinalPriceType, use this (default kind name) instead of OrdinalPriceType if the price functionality is used</remarks>
        public const string CurrentPriceType = nameof(CurrentPriceType);
        /// <remarks>OBSOLATE - replaced by CurrentPriceType (use 'default kind'); OrdinalPriceType = indexed price type (1, 2, 3). Only for old DBs where you cound override new sales prices on any price type</remarks>
        public const string CurrentOrdinalPriceType = nameof(CurrentOrdinalPriceType);
        public const string Location = nameof(Location);
        /// <summary>
        /// Product-level cost price; VariantCostPrice below is a separate key, so a file may carry
        /// both columns at once.
        /// </summary>
        public const string CostPrice = nameof(CostPrice);
        public const string VariantCostPrice = nameof(VariantCostPrice);
        /// <remarks>Old version of VariantCostPrice</remarks>
        public const string DefaultCostPrice = nameof(DefaultCostPrice);
        /// <remarks>Old version of VariantCostPrice2</remarks>
        public const string DefaultVariantCostPrice = nameof(DefaultVariantCostPrice);
        /// <summary>
        /// Barcode slots are BarCode, BarCode2 and BarCode3. Slot one has no digit, so a header
        /// "BarCode1" matches none of them.
        /// </summary>
        public const string BarCode = nameof(BarCode);
        public const string BarCode2 = nameof(BarCode2);
        public const string BarCode3 = nameof(BarCode3);
        /// <summary>
        /// Variant barcodes repeat the same three-slot pattern under the Variant prefix, again with
        /// no digit on the first slot.
        /// </summary>
        public const string VariantBarCode = nameof(VariantBarCode);
        public const string VariantBarCode2 = nameof(VariantBarCode2);
        public const string VariantBarCode3 = nameof(VariantBarCode3);
        public const string SalesPrice = nameof(SalesPrice);
        public const string VariantSalesPrice = nameof(VariantSalesPrice);
        /// <summary>
        /// SalesPriceExclVat is a key of its own, distinct from SalesPrice and VariantSalesPrice
        /// above.
        /// </summary>
        public const string SalesPriceExclVat = nameof(SalesPriceExclVat);
        /// <remarks>fix product discount code 1 (only one possible)</remarks>
        public const string DiscountCode = nameof(DiscountCode);
        public const string DisplayName = nameof(DisplayName);
        public const string VariantDisplayName = nameof(VariantDisplayName);
        public const string Description = nameof(Description);
        /// <summary>
        /// There are two separate keys for the category, one holding its identifier and one its
        /// name.
        /// </summary>
        public const string CategoryIdentifier = nameof(CategoryIdentifier);
        public const string CategoryName = nameof(CategoryName);
        /// <summary>
        /// VariantIdentifier and VariantIdentifierOrBarCode below are different strings; only a
        /// header spelled with the OrBarCode suffix selects the barcode lookup noted there.
        /// </summary>
        public const string VariantIdentifier = nameof(VariantIdentifier);
        /// <remarks>If the column has header "VariantIdentifierOrBarCode" then the import will use the BarCode to find variant id</remarks>
        public const string VariantIdentifierOrBarCode = nameof(VariantIdentifierOrBarCode);
        public const string ManageStock = nameof(ManageStock);
        public const string WebProductBackorderHandling = nameof(WebProductBackorderHandling);
        /// <summary>
        /// BarCodes, with a trailing s, is a different key from the BarCode slot above.
        /// </summary>
        public const string BarCodes = nameof(BarCodes);
        /// <summary>
        /// VariantBarCodes holds the same string as BarCodes, so the two cannot both appear as case
        /// labels of one switch, which C# rejects as duplicates.
        /// </summary>
        public const string VariantBarCodes = nameof(BarCodes); // mistake - but its correct (Variant also => BarCodes);
        public const string WebDisplayName = nameof(WebDisplayName);
        public const string WebShortDescription = nameof(WebShortDescription);
        public const string WebLongDescription = nameof(WebLongDescription);
        /// <summary>
        /// Search tags form seven keys: an unnumbered SearchTag followed by SearchTag1 through
        /// SearchTag6.
        /// </summary>
        public const string SearchTag = nameof(SearchTag);
        public const string SearchTag1 = nameof(SearchTag1);
        public const string SearchTag2 = nameof(SearchTag2);
        public const string SearchTag3 = nameof(SearchTag3);
        public const string SearchTag4 = nameof(SearchTag4);
        public const string SearchTag5 = nameof(SearchTag5);
        public const string SearchTag6 = nameof(SearchTag6);
        /// <remarks>If the column is found it will create a new product with this identifier</remarks>
        public const string NewIdentifier = nameof(NewIdentifier);
        /// <remarks>If the column is found with data it will merge to another product. Can be Editor functionality also ("Merge produkt")</remarks>
        public const string MergeToIdentifier = nameof(MergeToIdentifier);
        /// <remarks>Set the IsDeactivated column on product to retrieve further</remarks>
        public const string IsEnabled = nameof(IsEnabled);
        public const string IsPhasedOut = nameof(IsPhasedOut);
        public const string PhasedOutReplaceNumber = nameof(PhasedOutReplaceNumber);
        public const string ProductKind = nameof(ProductKind);
        /// <summary>
        /// Only the weight key carries a unit in its name (grams); Width, Length and Height carry
        /// none.
        /// </summary>
        public const string WeightInGrams = nameof(WeightInGrams);
        public const string Width = nameof(Width);
        public const string Length = nameof(Length);
        public const string Height = nameof(Height);
        public const string StockCount = nameof(StockCount);
        /// <summary>
        /// The primary image has its own url and description keys, apart from the numbered slots
        /// that follow.
        /// </summary>
        public const string PrimaryImageUrl = nameof(PrimaryImageUrl);
        public const string PrimaryImageDescription = nameof(PrimaryImageDescription);
        /// <summary>
        /// Image url slots run from ImageUrl1 to ImageUrl12. There is no slot zero and no
        /// thirteenth key, so the number of slots is fixed at twelve here.
        /// </summary>
        public const string ImageUrl1 = nameof(ImageUrl1);
        public const string ImageUrl2 = nameof(ImageUrl2);
        public const string ImageUrl3 = nameof(ImageUrl3);
        public const string ImageUrl4 = nameof(ImageUrl4);
        public const string ImageUrl5 = nameof(ImageUrl5);
        public const string ImageUrl6 = nameof(ImageUrl6);
        public const string ImageUrl7 = nameof(ImageUrl7);
        public const string ImageUrl8 = nameof(ImageUrl8);
        public const string ImageUrl9 = nameof(ImageUrl9);
        public const string ImageUrl10 = nameof(ImageUrl10);
        public const string ImageUrl11 = nameof(ImageUrl11);
        public const string ImageUrl12 = nameof(ImageUrl12);
        /// <summary>
        /// Description slots share the 1 to 12 numbering of the url slots, so ImageDescription3
        /// sits beside ImageUrl3 by number.
        /// </summary>
        public const string ImageDescription1 = nameof(ImageDescription1);
        public const string ImageDescription2 = nameof(ImageDescription2);
        public const string ImageDescription3 = nameof(ImageDescription3);
        public const string ImageDescription4 = nameof(ImageDescription4);
        public const string ImageDescription5 = nameof(ImageDescription5);
        public const string ImageDescription6 = nameof(ImageDescription6);
        public const string ImageDescription7 = nameof(ImageDescription7);
        public const string ImageDescription8 = nameof(ImageDescription8);
        public const string ImageDescription9 = nameof(ImageDescription9);
        public const string ImageDescription10 = nameof(ImageDescription10);
        public const string ImageDescription11 = nameof(ImageDescription11);
        public const string ImageDescription12 = nameof(ImageDescription12);
        /// <summary>
        /// Variant images mirror the product image keys: a primary url here, and its description
        /// key VariantPrimaryImageDescription after the twelfth url slot.
        /// </summary>
        public const string VariantPrimaryImageUrl = nameof(VariantPrimaryImageUrl);
        /// <summary>
        /// Variant image url slots also run 1 to 12.
        /// </summary>
        public const string VariantImageUrl1 = nameof(VariantImageUrl1);
        public const string VariantImageUrl2 = nameof(VariantImageUrl2);
        public const string VariantImageUrl3 = nameof(VariantImageUrl3);
        public const string VariantImageUrl4 = nameof(VariantImageUrl4);
        public const string VariantImageUrl5 = nameof(VariantImageUrl5);
        public const string VariantImageUrl6 = nameof(VariantImageUrl6);
        public const string VariantImageUrl7 = nameof(VariantImageUrl7);
        public const string VariantImageUrl8 = nameof(VariantImageUrl8);
        public const string VariantImageUrl9 = nameof(VariantImageUrl9);
        public const string VariantImageUrl10 = nameof(VariantImageUrl10);
        public const string VariantImageUrl11 = nameof(VariantImageUrl11);
        public const string VariantImageUrl12 = nameof(VariantImageUrl12);
        public const string VariantPrimaryImageDescription = nameof(VariantPrimaryImageDescription);
        /// <summary>
        /// Variant image description slots are numbered 1 to 12, like their url counterparts.
        /// </summary>
        public const string VariantImageDescription1 = nameof(VariantImageDescription1);
        public const string VariantImageDescription2 = nameof(VariantImageDescription2);
        public const string VariantImageDescription3 = nameof(VariantImageDescription3);
        public const string VariantImageDescription4 = nameof(VariantImageDescription4);
        public const string VariantImageDescription5 = nameof(VariantImageDescription5);
        public const string VariantImageDescription6 = nameof(VariantImageDescription6);
        public const string VariantImageDescription7 = nameof(VariantImageDescription7);
        public const string VariantImageDescription8 = nameof(VariantImageDescription8);
        public const string VariantImageDescription9 = nameof(VariantImageDescription9);
        public const string VariantImageDescription10 = nameof(VariantImageDescription10);
        public const string VariantImageDescription11 = nameof(VariantImageDescription11);
        public const string VariantImageDescription12 = nameof(VariantImageDescription12);
        /// <summary>
        /// Ean is separate from every BarCode key above.
        /// </summary>
        public const string Ean = nameof(Ean);
        /// <summary>
        /// These supplier keys, plus SupplierProductIsMain and SupplierCostPrice below, form a
        /// group distinct from the plain Supplier key.
        /// </summary>
        public const string SupplierIdentifier = nameof(SupplierIdentifier);
        public const string SupplierProductIdentifier = nameof(SupplierProductIdentifier);
        /// <remarks>always boolean true/false  value</remarks>
        public const string SupplierProductIsMain = nameof(SupplierProductIsMain);
        public const string SupplierCostPrice = nameof(SupplierCostPrice);
        public const string ManufactorIdentifier = nameof(ManufactorIdentifier);
        /// <summary>
        /// StockDate sits apart from StockCount further up; both are separate header keys.
        /// </summary>
        public const string StockDate = nameof(StockDate);
        /// <summary>
        /// Image is a key of its own, different from PrimaryImageUrl and the numbered ImageUrl
        /// slots.
        /// </summary>
        public const string Image = nameof(Image);
        /// <summary>
        /// Four account keys follow, each ending in AccountNo: sales, cost of sales, stock
        /// subtraction and stock addition.
        /// </summary>
        public const string SalesAccountNo = nameof(SalesAccountNo);
        public const string CostOfSalesAccountNo = nameof(CostOfSalesAccountNo);
        public const string StockSubtractionAccountNo = nameof(StockSubtractionAccountNo);
        public const string StockAdditionAccountNo = nameof(StockAdditionAccountNo);
        /// <summary>
        /// UsePurchaseQuantitySettings is followed by MinQuantity and MaxQuantity on the next two
        /// lines.
        /// </summary>
        public const string UsePurchaseQuantitySettings = nameof(UsePurchaseQuantitySettings);
        public const string MinQuantity = nameof(MinQuantity);
        public const string MaxQuantity = nameof(MaxQuantity);
        /// <summary>
        /// Webshop categories are six numbered keys, WebShopCategory1 to WebShopCategory6, with no
        /// unnumbered form.
        /// </summary>
        public const string WebShopCategory1 = nameof(WebShopCategory1);
        public const string WebShopCategory2 = nameof(WebShopCategory2);
        public const string WebShopCategory3 = nameof(WebShopCategory3);
        public const string WebShopCategory4 = nameof(WebShopCategory4);
        public const string WebShopCategory5 = nameof(WebShopCategory5);
        public const string WebShopCategory6 = nameof(WebShopCategory6);
        public const string Template = nameof(Template);
        /// <summary>
        /// This is the variant-level counterpart of Template on the line above.
        /// </summary>
        public const string VariantTemplate = nameof(VariantTemplate);
        /// <remarks>OBSOLATE - replaced by VariantTemplate (ProductTemplateIdentifier)</remarks>
        public const string InstanceTemplate = nameof(InstanceTemplate);
        /// <summary>
        /// IsDeactivate is its own string, separate from the IsEnabled key earlier in the list.
        /// </summary>
        public const string IsDeactivate = nameof(IsDeactivate);
        public const string IncludedInSearch = nameof(IncludedInSearch);
        public const string IsFractionalQuantityAllowed = nameof(IsFractionalQuantityAllowed);
        public const string SupportProductInstances = nameof(SupportProductInstances);
        /// <summary>
        /// ProductOrVariantBarCode differs from VariantIdentifierOrBarCode; each header must use
        /// its own exact spelling.
        /// </summary>
        public const string ProductOrVariantBarCode = nameof(ProductOrVariantBarCode);
    }
}
