/*
 * Reads product rows from a data source into ExternalProduct objects, normalising text, prices,
 * barcodes, image URLs, categories and attribute values on the way. GetSourceList parses the
 * category mapping once, then passes a per-row callback to the retriever's Process method, and
 * that callback calls the private Read helpers for each row. While rows are read, the shared
 * SourceInfo records which kinds of data the source actually carries, and the Read helpers set it
 * too. ProcessBarCodes is a later pass over the returned list that fills identifiers for unmatched
 * products from already resolved barcode, product and variant lookups.
 */
using Qualara.Core.Extensions;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Actions.BarCodeImportAction;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.Extensions;
using Ganss.Xss;
using System.Data;

namespace Qualara.SyncTool.Actions.ProductsImportAction
{
    /// <summary>
    /// One SourceInfo is created per instance and kept for its lifetime, so flags that are only
    /// ever set to true stay set across repeated GetSourceList calls on the same instance.
    /// </summary>
    public class SourceProductRetriever
    {
        /// <summary>
        /// Runs the row callback built in GetSourceList; the moreRows value it produces is passed
        /// straight back to the caller.
        /// </summary>
        private readonly IDataRetriever<ExternalProduct> _oleDbDataRetriever;
        /// <summary>
        /// Supplies the supplier-match preference, default category, category mapping string and
        /// sales-price rounding switch used while reading rows.
        /// </summary>
        private readonly ProductImportOptions _importOptions;
        /// <summary>
        /// Filled in while rows are read, so callers read it after GetSourceList or
        /// ProcessBarCodes, not before.
        /// </summary>
        public SourceInfo SourceInfo { get; }

        public SourceProductRetriever(IDataRetriever<ExternalProduct> oleDbDataRetriever, ProductImportOptions productImportOptions)
        {
            _oleDbDataRetriever = oleDbDataRetriever;
            _importOptions = productImportOptions;
            SourceInfo = new SourceInfo();
        }

        /// <summary>
        /// Each row is read into the product object Process supplies, and the callback's bool
        /// result goes back to Process; the list and moreRows come from Process unchanged.
        /// </summary>
        public List<ExternalProduct> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource, IList<ProductAttribute> availableAttributes)
        {
            // Parsed once before any row is read, so the per-row callback only does dictionary
            // lookups.
            var categoryMappings = GetCategoryMappings();

            var productList = _oleDbDataRetriever.Process((reader, product) =>
            {
                product.Id = reader.GetIntOrDefault("Id");
                var identifier = ProductsUtils.FixNotValidIdentifierChars(reader.GetStringOrNull("Identifier"));
                product.Identifier = identifier;
                product.VariantIdentifierOrBarCode = reader.GetStringOrNull("VariantIdentifierOrBarCode");
                product.VariantIdentifier = ProductsUtils.FixNotValidIdentifierChars(reader.GetStringOrNull("VariantIdentifier"));
                product.ProductOrVariantBarCode = reader.GetStringOrNull("ProductOrVariantBarCode");

                // True only when the row has a ProductOrVariantBarCode and the options do not ask
                // to match on supplier product first.
                SourceInfo.UseBarCodeAsIdentifier = !string.IsNullOrWhiteSpace(product.ProductOrVariantBarCode) && !_importOptions.PreferMatchOnSupplierProduct;

                // Trimming happens before Truncate, so leading or trailing spaces never count
                // toward the 255 limit.
                product.DisplayName = reader.GetStringOrNull("DisplayName")?.Trim().Truncate(255);
                product.VariantDisplayName = reader.GetStringOrNull("VariantDisplayName")?.Trim().Truncate(255);
                product.Description = reader.GetStringOrNull("Description").Truncate(2500);
                product.Location = reader.GetStringOrNull("Location");

                // Only ever set to true, so one row with a location is enough to mark the whole
                // source.
                if (!string.IsNullOrEmpty(product.Location))
                {
                    SourceInfo.SourceIncludesLocation = true;
                }

                product.CurrentPriceType = reader.GetStringOrNull("CurrentPriceType");
                product.CurrentOrdinalPriceType = reader.GetStringOrNull("CurrentOrdinalPriceType");
                ReadPrices(reader, product);
                // ReadPrices has just assigned this flag from the three price columns; this OR
                // adds the two price-type columns, so it has to run after ReadPrices or its result
                // would be overwritten.
                SourceInfo.SourceIncludesSalesPrices = SourceInfo.SourceIncludesSalesPrices || product.CurrentPriceType != null || product.CurrentOrdinalPriceType != null;
                product.ProductKind = reader.GetStringOrNull("ProductKind");

                // Set only to true: the first row with a VariantIdentifier or
                // VariantIdentifierOrBarCode marks the source, and later rows cannot clear it.
                if (!SourceInfo.SourceIncludeVariants)
                {
                    if (!string.IsNullOrEmpty(product.VariantIdentifier) || !string.IsNullOrEmpty(product.VariantIdentifierOrBarCode))
                    {
                        SourceInfo.SourceIncludeVariants = true;
                    }
                }

                // map the category identifier to a new category identifier

                var categoryIdentifier = reader.GetStringOrNull("CategoryIdentifier") ?? _importOptions.DefaultCategory;
                // DefaultCategory applies only when the column is null; an empty result becomes
                // null and leaves CategoryIdentifier unset, while "shoes" becomes "SHOES".
                categoryIdentifier = string.IsNullOrEmpty(categoryIdentifier) ? null : categoryIdentifier.ToUpper();

                if (categoryIdentifier != null)
                {
                    // Mapping keys are upper-cased too, so with mapping "Shoes=FOOTWEAR" a row
                    // value "shoes" gives "FOOTWEAR"; with no matching key the upper-cased "SHOES"
                    // is kept as is.
                    product.CategoryIdentifier = categoryMappings.TryGetValue(categoryIdentifier, out var value) ? value : categoryIdentifier;
                }

                // Slashes become spaces, so "Shoes/Boots" is stored as "Shoes Boots".
                product.CategoryName = reader.GetStringOrNull("CategoryName")?.Replace("/", " ");

                if (!string.IsNullOrEmpty(product.CategoryIdentifier) || product.CostPrice.HasValue || product.VariantCostPrice.HasValue)
                {
                    SourceInfo.SourceIncludeCategories = true;
                }

                product.StockCount = reader.GetDecimalOrNull("StockCount");
                SourceInfo.SourceIncludesStockCount = product.StockCount.HasValue;

                product.SalesAccountNo = reader.GetIntOrNull("SalesAccountNo");
                product.CostOfSalesAccountNo = reader.GetIntOrNull("CostOfSalesAccountNo");
                product.SubstractionStockAccountNo = reader.GetIntOrNull("StockSubtractionAccountNo");
                product.AdditionStockAccountNo = reader.GetIntOrNull("StockAdditionAccountNo");

                product.WeightInGrams = reader.GetIntOrNull("WeightInGrams");
                product.Width = reader.GetIntOrNull("Width");
                product.Height = reader.GetIntOrNull("Height");
                product.Length = reader.GetIntOrNull("Length");

                ReadBarCodeData(reader, product);

                ReadImageProperties(reader, product);
                ReadWebShopProperties(reader, product);
                if (!string.IsNullOrEmpty(product.WebLongDescription) || !string.IsNullOrEmpty(product.WebShortDescription) || product.ManageStock != null || product.WebProductBackorderHandling != null)
                {
                    SourceInfo.SourceIncludeWebProperties = true;
                }

                product.SupplierIdentifier = reader.GetStringOrNull("SupplierIdentifier")?.Trim();
                product.SupplierProductIdentifier = reader.GetStringOrNull("SupplierProductIdentifier")?.Trim();
                // Passes true as the default, so a missing or empty value treats the supplier
                // product as the main one.
                product.SupplierProductIsMain = reader.GetBooleanOrDefault("SupplierProductIsMain", true);
                product.SupplierCostPrice = reader.GetDecimalOrNull("SupplierCostPrice", 2);
                product.ManufactorIdentifier = reader.GetStringOrNull("ManufactorIdentifier");

                SourceInfo.SourceIncludesSupplier = !string.IsNullOrEmpty(product.SupplierIdentifier) || !string.IsNullOrEmpty(product.SupplierProductIdentifier) || !string.IsNullOrEmpty(product.ManufactorIdentifier);

                product.IsPhasedOut = reader.GetBooleanOrNull("IsPhasedOut");
                product.PhasedOutReplaceNumber = reader.GetStringOrNull("PhasedOutReplaceNumber");

                product.IncludedInSearch = reader.GetBooleanOrNull("IncludedInSearch");
                product.IsFractionalQuantityAllowed = reader.GetBooleanOrNull("IsFractionalQuantityAllowed");
                product.SupportProductInstances = reader.GetBooleanOrNull("SupportProductInstances");
                product.IsEnabled = reader.GetBooleanOrNull("IsEnabled");
                product.UsePurchaseQuantitySettings = reader.GetBooleanOrDefault("UsePurchaseQuantitySettings", false);
                product.MinQuantity = reader.GetIntOrNull("MinQuantity");
                product.MaxQuantity = reader.GetIntOrNull("MaxQuantity");
                SourceInfo.SourceIncludesPurchaseQuantitySettings = product.UsePurchaseQuantitySettings || product.MinQuantity != null || product.MaxQuantity != null;
                product.SearchTag1 = reader.GetStringOrNull("SearchTag1");
                product.SearchTag2 = reader.GetStringOrNull("SearchTag2");
                product.SearchTag3 = reader.GetStringOrNull("SearchTag3");
                product.SearchTag4 = reader.GetStringOrNull("SearchTag4");
                product.SearchTag5 = reader.GetStringOrNull("SearchTag5");
                product.SearchTag6 = reader.GetStringOrNull("SearchTag6");
                SourceInfo.SourceIncludesSearchTags = !string.IsNullOrEmpty(product.SearchTag1) || !string.IsNullOrEmpty(product.SearchTag2) || !string.IsNullOrEmpty(product.SearchTag3) || !string.IsNullOrEmpty(product.SearchTag4) || !string.IsNullOrEmpty(product.SearchTag5) || !string.IsNullOrEmpty(product.SearchTag6);

                // Both values are trimmed and upper-cased, e.g. " ab-1 " becomes "AB-1".
                product.NewIdentifier = reader.GetStringOrNull("NewIdentifier")?.Trim().ToUpper();
                product.MergeToIdentifier = reader.GetStringOrNull("MergeToIdentifier")?.Trim().ToUpper();

                // read all the attribute values this product contains

                foreach (var productAttribute in availableAttributes)
                {
                    // The column name is the attribute's SystemName prefixed with "Attribute",
                    // e.g. SystemName "Color" is read from column "AttributeColor".
                    var attributeName = $"Attribute{productAttribute.SystemName}";
                    var attributeExternalValue = reader.GetStringOrNull(attributeName);

                    // Null or empty values add nothing, so a product only carries attributes with
                    // real values.
                    if (!string.IsNullOrEmpty(attributeExternalValue))
                    {
                        product.AttributeValues.Add(productAttribute, attributeExternalValue);
                        SourceInfo.SourceIncludesAttributes = true;
                    }
                }

                // A row with neither Identifier nor ProductOrVariantBarCode gives false, since
                // ProcessBarCodes can only resolve an identifier through that barcode.
                return product.Identifier != null || product.ProductOrVariantBarCode != null;
            }, out moreRows);

            return productList;
        }

        /// <summary>
        /// PrimaryImageUrl is read first and unfiltered because GetExternalImage compares every
        /// later URL against it and against ImageUrl1 to ImageUrl12 already assigned, so the
        /// assignment order here decides which duplicate survives.
        /// </summary>
        private void ReadImageProperties(IDataRecord reader, ExternalProduct product)
        {
            product.PrimaryImageUrl = reader.GetStringOrNull("PrimaryImageUrl");
            product.PrimaryImageDescription = reader.GetStringOrNull("PrimaryImageDescription");

            // Example: if ImageUrl1 equals PrimaryImageUrl it becomes null; if ImageUrl3 equals
            // ImageUrl2, ImageUrl2 keeps the URL and ImageUrl3 becomes null.
            product.ImageUrl1 = GetExternalImage(product, reader.GetStringOrNull("ImageUrl1"));
            product.ImageUrl2 = GetExternalImage(product, reader.GetStringOrNull("ImageUrl2"));
            product.ImageUrl3 = GetExternalImage(product, reader.GetStringOrNull("ImageUrl3"));
            product.ImageUrl4 = GetExternalImage(product, reader.GetStringOrNull("ImageUrl4"));
            product.ImageUrl5 = GetExternalImage(product, reader.GetStringOrNull("ImageUrl5"));
            product.ImageUrl6 = GetExternalImage(product, reader.GetStringOrNull("ImageUrl6"));
            product.ImageUrl7 = GetExternalImage(product, reader.GetStringOrNull("ImageUrl7"));
            product.ImageUrl8 = GetExternalImage(product, reader.GetStringOrNull("ImageUrl8"));
            product.ImageUrl9 = GetExternalImage(product, reader.GetStringOrNull("ImageUrl9"));
            product.ImageUrl10 = GetExternalImage(product, reader.GetStringOrNull("ImageUrl10"));
            product.ImageUrl11 = GetExternalImage(product, reader.GetStringOrNull("ImageUrl11"));
            product.ImageUrl12 = GetExternalImage(product, reader.GetStringOrNull("ImageUrl12"));

            product.ImageDescription1 = reader.GetStringOrNull("ImageDescription1");
            product.ImageDescription2 = reader.GetStringOrNull("ImageDescription2");
            product.ImageDescription3 = reader.GetStringOrNull("ImageDescription3");
            product.ImageDescription4 = reader.GetStringOrNull("ImageDescription4");
            product.ImageDescription5 = reader.GetStringOrNull("ImageDescription5");
            product.ImageDescription6 = reader.GetStringOrNull("ImageDescription6");
            product.ImageDescription7 = reader.GetStringOrNull("ImageDescription7");
            product.ImageDescription8 = reader.GetStringOrNull("ImageDescription8");
            product.ImageDescription9 = reader.GetStringOrNull("ImageDescription9");
            product.ImageDescription10 = reader.GetStringOrNull("ImageDescription10");
            product.ImageDescription11 = reader.GetStringOrNull("ImageDescription11");
            product.ImageDescription12 = reader.GetStringOrNull("ImageDescription12");

            // Variant URLs are compared against the product images, so a variant image equal to
            // the primary image or any ImageUrlN is dropped.
            product.VariantPrimaryImageUrl = GetExternalImage(product, reader.GetStringOrNull("VariantPrimaryImageUrl"));
            product.VariantPrimaryImageDescription = reader.GetStringOrNull("VariantPrimaryImageDescription");

            product.VariantImageUrl1 = reader.GetStringOrNull("VariantImageUrl1");
            product.VariantImageUrl2 = GetExternalImage(product, reader.GetStringOrNull("VariantImageUrl2"));
            product.VariantImageUrl3 = GetExternalImage(product, reader.GetStringOrNull("VariantImageUrl3"));
            product.VariantImageUrl4 = GetExternalImage(product, reader.GetStringOrNull("VariantImageUrl4"));
            product.VariantImageUrl5 = GetExternalImage(product, reader.GetStringOrNull("VariantImageUrl5"));
            product.VariantImageUrl6 = GetExternalImage(product, reader.GetStringOrNull("VariantImageUrl6"));
            product.VariantImageUrl7 = GetExternalImage(product, reader.GetStringOrNull("VariantImageUrl7"));
            product.VariantImageUrl8 = GetExternalImage(product, reader.GetStringOrNull("VariantImageUrl8"));
            product.VariantImageUrl9 = GetExternalImage(product, reader.GetStringOrNull("VariantImageUrl9"));
            product.VariantImageUrl10 = GetExternalImage(product, reader.GetStringOrNull("VariantImageUrl10"));
            product.VariantImageUrl11 = GetExternalImage(product, reader.GetStringOrNull("VariantImageUrl11"));
            product.VariantImageUrl12 = GetExternalImage(product, reader.GetStringOrNull("VariantImageUrl12"));

            product.VariantImageDescription1 = reader.GetStringOrNull("VariantImageDescription1");
            product.VariantImageDescription2 = reader.GetStringOrNull("VariantImageDescription2");
            product.VariantImageDescription3 = reader.GetStringOrNull("VariantImageDescription3");
            product.VariantImageDescription4 = reader.GetStringOrNull("VariantImageDescription4");
            product.VariantImageDescription5 = reader.GetStringOrNull("VariantImageDescription5");
            product.VariantImageDescription6 = reader.GetStringOrNull("VariantImageDescription6");
            product.VariantImageDescription7 = reader.GetStringOrNull("VariantImageDescription7");
            product.VariantImageDescription8 = reader.GetStringOrNull("VariantImageDescription8");
            product.VariantImageDescription9 = reader.GetStringOrNull("VariantImageDescription9");
            product.VariantImageDescription10 = reader.GetStringOrNull("VariantImageDescription10");
            product.VariantImageDescription11 = reader.GetStringOrNull("VariantImageDescription11");
            product.VariantImageDescription12 = reader.GetStringOrNull("VariantImageDescription12");
        }

        /// <summary>
        /// Returns null for a null URL or one equal to an image already on the product, otherwise
        /// the URL itself; string.Equals here is ordinal, so URLs differing only in case both
        /// survive.
        /// </summary>
        private string GetExternalImage(ExternalProduct product, string imageUrl)
        {
            if (imageUrl == null)
            {
                return null;
            }

            // if the image is the same as the main image, or already included, ignore it..
            if (imageUrl.Equals(product.PrimaryImageUrl) || imageUrl.Equals(product.ImageUrl1) || imageUrl.Equals(product.ImageUrl2) || imageUrl.Equals(product.ImageUrl3)
                || imageUrl.Equals(product.ImageUrl4) || imageUrl.Equals(product.ImageUrl5) || imageUrl.Equals(product.ImageUrl6) || imageUrl.Equals(product.ImageUrl7) || imageUrl.Equals(product.ImageUrl8)
                || imageUrl.Equals(product.ImageUrl9) || imageUrl.Equals(product.ImageUrl10) || imageUrl.Equals(product.ImageUrl11) || imageUrl.Equals(product.ImageUrl12))
            {
                return null;
            }

            // Only a URL that survives the duplicate check sets the flag, so a source with just a
            // primary image does not mark images as included.
            SourceInfo.SourceIncludesImages = true;

            return imageUrl;
        }

        /// <summary>
        /// Reads up to three product barcodes plus an Ean column, and up to three variant barcodes,
        /// into the product's collections.
        /// </summary>
        private void ReadBarCodeData(IDataRecord reader, ExternalProduct product)
        {
            var barcode1 = reader.GetStringOrNull("BarCode")?.Trim();
            var barcode2 = reader.GetStringOrNull("BarCode2")?.Trim();
            var barcode3 = reader.GetStringOrNull("BarCode3")?.Trim();

            // A 12- or 13-digit value is kept as the EAN; anything else is moved into the first
            // free product barcode slot.
            var eanBarCode = reader.GetStringOrNull("Ean")?.Trim();

            // distribute ean into other bar codes, so its independable from the shop

            if (eanBarCode != null)
            {
                // ean barcodes ar 12 or 13 numbers, so we set it..
                var isValidEan = (eanBarCode.Length == 12 || eanBarCode.Length == 13)
                    && eanBarCode.ToCharArray().ToList().All(ch =>
                    {
                        // Each character is parsed on its own, so any letter, space or sign makes
                        // the whole value invalid.
                        var isDigit = int.TryParse(ch.ToString(), out var result);
                        return isDigit && result >= 0 && result <= 9;
                    });

                // Example: "5701234567892" (13 digits) goes to product.Ean and is not added to
                // BarCodes; "AB-123" goes to barcode1 if that is null, else barcode2, else
                // barcode3, and is dropped when all three are taken.
                if (isValidEan)
                {
                    product.Ean = eanBarCode;
                }
                else if (barcode1 == null)
                {
                    barcode1 = eanBarCode;
                }
                else if (barcode2 == null)
                {
                    barcode2 = eanBarCode;
                }
                else if (barcode3 == null)
                {
                    barcode3 = eanBarCode;
                }
            }

            // Whitespace-only values are skipped, so only real codes reach BarCodes, in slot order
            // 1, 2, 3.
            if (!string.IsNullOrWhiteSpace(barcode1))
            {
                product.BarCodes.Add(new ExternalBarCode { Code = barcode1 });
            }
            if (!string.IsNullOrWhiteSpace(barcode2))
            {
                product.BarCodes.Add(new ExternalBarCode { Code = barcode2 });
            }
            if (!string.IsNullOrWhiteSpace(barcode3))
            {
                product.BarCodes.Add(new ExternalBarCode { Code = barcode3 });
            }

            // Variant barcodes are stored as plain strings and get no EAN check or slot
            // redistribution.
            var variantBarCode1 = reader.GetStringOrNull("VariantBarCode")?.Trim();
            var variantBarCode2 = reader.GetStringOrNull("VariantBarCode2")?.Trim();
            var variantBarCode3 = reader.GetStringOrNull("VariantBarCode3")?.Trim();

            if (!string.IsNullOrWhiteSpace(variantBarCode1))
            {
                product.VariantBarCodes.Add(variantBarCode1);
            }
            if (!string.IsNullOrWhiteSpace(variantBarCode2))
            {
                product.VariantBarCodes.Add(variantBarCode2);
            }
            if (!string.IsNullOrWhiteSpace(variantBarCode3))
            {
                product.VariantBarCodes.Add(variantBarCode3);
            }

            SourceInfo.SourceIncludesBarCodes = product.BarCodes.Any() || product.VariantBarCodes.Any();
        }

        /// <summary>
        /// Builds an upper-cased key to value map from the option string, e.g. "a=X,b=Y" gives
        /// {"A": "X", "B": "Y"}.
        /// </summary>
        private Dictionary<string, string> GetCategoryMappings()
        {
            // An empty mapping string yields no mappings. So does a string without any '='.
            if (string.IsNullOrEmpty(_importOptions.CategoryMapping) || !_importOptions.CategoryMapping.Contains("="))
                return new Dictionary<string, string>();

            // Every comma-separated entry needs an '=' and keys must differ after upper-casing,
            // otherwise the index or ToDictionary throws; keys and values are not trimmed, so "a =
            // X" gives key "A " and value " X".
            return _importOptions.CategoryMapping.Split(',').ToList().Select(map => map.Split('=')).ToDictionary(m => m[0].ToUpper(), m => m[1]);
        }

        /// <summary>
        /// Reads sales, cost and discount fields and sets SourceIncludesSalesPrices from the three
        /// sales-price columns; GetSourceList then ORs in the price-type columns.
        /// </summary>
        private void ReadPrices(IDataRecord reader, ExternalProduct product)
        {
            {
                // With rounding enabled, Ceiling moves a price up to the next whole number: 12.01
                // becomes 13, 12.00 stays 12 and -2.5 becomes -2.
                var salesPrice = reader.GetDecimalOrNull("SalesPrice");
                product.SalesPrice = (salesPrice.HasValue && _importOptions.RoundSalesPriceUpToNearestInteger)
                                            ? System.Math.Ceiling(salesPrice.Value)
                                            : salesPrice;
            }
            {
                var variantSalesPrice = reader.GetDecimalOrNull("VariantSalesPrice");
                product.VariantSalesPrice = (variantSalesPrice.HasValue && _importOptions.RoundSalesPriceUpToNearestInteger)
                                                        ? System.Math.Ceiling(variantSalesPrice.Value)
                                                        : variantSalesPrice;
            }

            // The excluding-VAT price is never rounded, whatever the option says.
            product.SalesPriceExclVat = reader.GetDecimalOrNull("SalesPriceExclVat");

            // read discount code

            product.DiscountCode = reader.GetStringOrNull("DiscountCode")?.Trim();

            // check something is included from source

            SourceInfo.SourceIncludesSalesPrices = product.SalesPrice != null || product.VariantSalesPrice != null || product.SalesPriceExclVat != null;

            product.CostPrice = reader.GetDecimalOrNull("CostPrice", 2);
            product.VariantCostPrice = reader.GetDecimalOrNull("VariantCostPrice", 2);
            // Rounds half away from zero at two decimals, so 1.005 becomes 1.01 and -1.005 becomes
            // -1.01.
            if (product.CostPrice != null)
            {
                product.CostPrice = System.Math.Round(product.CostPrice.Value, 2, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// Static because it touches no instance state; GetSourceList checks the fields it fills to
        /// set SourceIncludeWebProperties.
        /// </summary>
        private static void ReadWebShopProperties(IDataRecord reader, ExternalProduct product)
        {
            product.WebShopCategory1 = reader.GetStringOrNull("WebShopCategory1");
            product.WebShopCategory2 = reader.GetStringOrNull("WebShopCategory2");
            product.WebShopCategory3 = reader.GetStringOrNull("WebShopCategory3");
            product.WebShopCategory4 = reader.GetStringOrNull("WebShopCategory4");
            product.WebShopCategory5 = reader.GetStringOrNull("WebShopCategory5");
            product.WebShopCategory6 = reader.GetStringOrNull("WebShopCategory6");
            product.WebDisplayName = reader.GetStringOrNull("WebDisplayName");

            // A new HtmlSanitizer with default settings is created for each row and used only for
            // the two description fields.
            var sanitizer = new HtmlSanitizer();

            var webShortDescription = reader.GetStringOrNull("WebShortDescription");
            var webLongDescription = reader.GetStringOrNull("WebLongDescription");

            // Descriptions are passed through the sanitizer, which removes markup its defaults do
            // not allow, such as script elements; null stays null.
            product.WebShortDescription = webShortDescription != null ? sanitizer.Sanitize(webShortDescription) : null;
            product.WebLongDescription = webLongDescription != null ? sanitizer.Sanitize(webLongDescription) : null;

            product.ManageStock = reader.GetBooleanOrNull("ManageStock");
            // Read as a nullable int, so a missing value is not the same as 0.
            product.WebProductBackorderHandling = reader.GetIntOrNull("WebProductBackorderHandling");
        }

        /// <summary>
        /// Run after GetSourceList, with lookups keyed by barcode, product id and variant id, to
        /// give unmatched products an identifier taken from an existing barcode.
        /// </summary>
        public void ProcessBarCodes(List<ExternalProduct> sourceList, Dictionary<int, ProductInfo> resolvedProducts, Dictionary<int, ProductVariantInfo> resolvedVariants, Dictionary<string, ProductBarCode> resolvedBarCodes)
        {
            foreach (var product in sourceList)
            {
                // Products already flagged as matched keep the identifiers they have.
                if (product.IsMatchedToExistingProduct)
                    continue;

                var barCode = product.ProductOrVariantBarCode;
                // All three steps must succeed: the barcode must be present, found among the
                // resolved barcodes, and its ProductId found among the resolved products,
                // otherwise the product is left unchanged.
                if (barCode != null && resolvedBarCodes.TryGetValue(barCode, out var value) && resolvedProducts.TryGetValue(value.ProductId, out var value1))
                {
                    // The source Identifier is replaced by the existing product's identifier, even
                    // if the row had its own.
                    product.Identifier = value1.ProductIdentifier;
                    // A barcode without a variant id only sets the product identifier; a variant
                    // id that is not found in resolvedVariants leaves VariantIdentifier as read.
                    if (value.ProductVariantId != null)
                    {
                        if (resolvedVariants.TryGetValue(value.ProductVariantId.Value, out var value2))
                        {
                            if (value.ProductVariantId != null)
                            {
                                product.VariantIdentifier = value2.Identifier;
                                // Marks variants as present, since the product now points at an
                                // existing variant even if the source rows had no variant columns.
                                SourceInfo.SourceIncludeVariants = true;
                            }
                        }
                    }
                }
            }
        }
    }
}
