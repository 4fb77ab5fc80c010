/*
 * Holds the values read for one source product or variant row, mostly as nullable properties, plus
 * bar codes, attribute values and brand as public fields. ToString renders a subset of them as
 * multi-line log text. Nullable members keep null apart from zero or false. The collections start
 * empty, so callers can add to them without creating them first.
 */
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Media.Web.ServiceClients;
using Qualara.SyncTool.Actions.BarCodeImportAction;
using System;
using System.Collections.Generic;
using System.Linq;
using SyncTool.Common;

namespace Qualara.SyncTool.Actions.ProductsImportAction
{
    /// <summary>
    /// Used to hold a source product information
    /// <remarks>Basically all props except the source grid row is set from ExternalProductSource</remarks>
    /// </summary>
    public class ExternalProduct
    {
        /// <summary>
        /// Used to uniquely identify the source product. But could be multiple products if Variants exist
        /// <example>SupplierProductIdentifier = ProductNumber</example>
        /// </summary>
        public string SupplierProductIdentifier
        {
            // The getter and setter go straight through to _supplierProductIdentifier, declared
            // further down; no trimming or checks are applied, so null or blank values are stored
            // as given.
            get => _supplierProductIdentifier;
            set => _supplierProductIdentifier = value;
        }

        /// <summary>
        /// Used in comparison of products and variant products 
        /// <example>VariantIdentifier = VariantNumber</example>
        /// </summary>
        public string VariantIdentifier { get; set; }


        /// <summary>
        /// Declared as a public field rather than an auto-property, unlike its neighbours, so
        /// Type.GetProperties does not list it; ToString still prints it, with empty text after the
        /// label when it is null.
        /// </summary>
        public int? AdditionStockAccountNo;
        public string CategoryIdentifier { get; set; }
        public string CategoryName { get; set; }
        public string Color { get; set; }
        public int? CostOfSalesAccountNo { get; set; }
        /// <summary>
        /// Nullable, so a missing price stays null instead of 0; ToString interpolates it with the
        /// current culture, so 12.50 may print as '12,50', and null prints as empty text.
        /// </summary>
        public decimal? CostPrice { get; set; }
        public string CurrentOrdinalPriceType { get; set; }
        public string CurrentPriceType { get; set; }
        public string Description { get; set; }
        public string DisplayName { get; set; }
        /// <summary>
        /// A plain bool, unlike the nullable flags further down, so it reads false when never set
        /// and cannot show that the value was absent.
        /// </summary>
        public bool UsePurchaseQuantitySettings { get; set; }
        public string Ean { get; set; }
        public int? Height { get; set; }
        public int Id { get; set; }
        public string Identifier { get; set; }
        /// <summary>
        /// ImageUrl1 to ImageUrl12 and ImageDescription1 to ImageDescription12 are separate plain
        /// properties with no link between them in this class, and none of these 24 appear in
        /// ToString, so they never show up in its log text.
        /// </summary>
        public string ImageUrl1 { get; set; }
        public string ImageUrl2 { get; set; }
        public string ImageUrl3 { get; set; }
        public string ImageUrl4 { get; set; }
        public string ImageUrl5 { get; set; }
        public string ImageUrl6 { get; set; }
        public string ImageUrl7 { get; set; }
        public string ImageUrl8 { get; set; }
        public string ImageUrl9 { get; set; }
        public string ImageUrl10 { get; set; }
        public string ImageUrl11 { get; set; }
        public string ImageUrl12 { get; set; }
        public string ImageDescription1 { get; set; }
        public string ImageDescription2 { get; set; }
        public string ImageDescription3 { get; set; }
        public string ImageDescription4 { get; set; }
        public string ImageDescription5 { get; set; }
        public string ImageDescription6 { get; set; }
        public string ImageDescription7 { get; set; }
        public string ImageDescription8 { get; set; }
        public string ImageDescription9 { get; set; }
        public string ImageDescription10 { get; set; }
        public string ImageDescription11 { get; set; }
        public string ImageDescription12 { get; set; }
        /// <summary>
        /// These nullable flags have three states: null prints as empty text in ToString, otherwise
        /// True or False; IsFractionalQuantityAllowed, SupportProductInstances and
        /// PhasedOutReplaceNumber are left out of ToString.
        /// </summary>
        public bool? IsEnabled { get; set; }
        public bool? IsPhasedOut { get; set; }
        public string PhasedOutReplaceNumber { get; set; }
        public bool? IncludedInSearch { get; set; }
        public bool? IsFractionalQuantityAllowed { get; set; }
        public bool? SupportProductInstances { get; set; }
        public int? Length { get; set; }
        public string Location { get; set; }
        public string ProductKind { get; set; }
        public bool? ManageStock { get; set; }
        public string ManufactorIdentifier { get; set; }
        public int? MaxQuantity { get; set; }
        public int? MinQuantity { get; set; }
        public string NewIdentifier { get; set; }
        public string MergeToIdentifier { get; set; }
        public string PrimaryImageUrl { get; set; }
        public string PrimaryImageDescription { get; set; }
        public int? SalesAccountNo { get; set; }
        public decimal? SalesPrice { get; set; }
        /// <summary>
        /// SalesPriceExclVat, DiscountCode and DiscountCodeWarning are not printed by ToString,
        /// while SalesPrice is.
        /// </summary>
        public decimal? SalesPriceExclVat { get; set; }
        public string DiscountCode { get; set; }
        public string DiscountCodeWarning { get; set; }
        /// <summary>
        /// Six separate search tag slots, all printed by ToString in numbered order.
        /// </summary>
        public string SearchTag1 { get; set; }
        public string SearchTag2 { get; set; }
        public string SearchTag3 { get; set; }
        public string SearchTag4 { get; set; }
        public string SearchTag5 { get; set; }
        public string SearchTag6 { get; set; }
        public string Sex { get; set; }
        public string Size { get; set; }
        /// <summary>
        /// A nullable decimal, so fractional counts such as 2.5 fit and null stays apart from 0.
        /// </summary>
        public decimal? StockCount { get; set; }
        public int? SubstractionStockAccountNo { get; set; }
        public decimal? SupplierCostPrice { get; set; }
        public string SupplierIdentifier { get; set; }
        /// <summary>
        /// Backing store for SupplierProductIdentifier; nothing else in this class reads or writes
        /// it directly.
        /// </summary>
        private string _supplierProductIdentifier;
        /// <summary>
        /// Both flags start false through their initializers and are not printed by ToString.
        /// </summary>
        public bool SupplierProductIsMain{ get; set; } = false;
        public bool IsMatchedToExistingProduct{ get; set; } = false;
        public decimal? VariantCostPrice { get; set; }
        public string VariantDisplayName { get; set; }
        public string VariantIdentifierOrBarCode { get; set; }
        public string VariantImageUrl1 { get; set; }
        public string VariantImageUrl2 { get; set; }
        public string VariantImageUrl3 { get; set; }
        public string VariantImageUrl4 { get; set; }
        /// <summary>
        /// VariantImageUrl has no number and sits between VariantImageUrl4 and VariantImageUrl5;
        /// none of the variant image URL, description or primary image members appear in ToString,
        /// and neither does VariantSalesPrice.
        /// </summary>
        public string VariantImageUrl { get; set; }
        public string VariantImageUrl5 { get; set; }
        public string VariantImageUrl6 { get; set; }
        public string VariantImageUrl7 { get; set; }
        public string VariantImageUrl8 { get; set; }
        public string VariantImageUrl9 { get; set; }
        public string VariantImageUrl10 { get; set; }
        public string VariantImageUrl11 { get; set; }
        public string VariantImageUrl12 { get; set; }
        public string VariantImageDescription1 { get; set; }
        public string VariantImageDescription2 { get; set; }
        public string VariantImageDescription3 { get; set; }
        public string VariantImageDescription4 { get; set; }
        public string VariantImageDescription5 { get; set; }
        public string VariantImageDescription6 { get; set; }
        public string VariantImageDescription7 { get; set; }
        public string VariantImageDescription8 { get; set; }
        public string VariantImageDescription9 { get; set; }
        public string VariantImageDescription10 { get; set; }
        public string VariantImageDescription11 { get; set; }
        public string VariantImageDescription12 { get; set; }
        public string VariantPrimaryImageUrl { get; set; }
        public string VariantPrimaryImageDescription { get; set; }
        public decimal? VariantSalesPrice { get; set; }
        public string WebDisplayName { get; set; }
        public string WebLongDescription { get; set; }
        public int? WebProductBackorderHandling { get; set; }
        /// <summary>
        /// Six separate web shop category slots, all printed by ToString in numbered order.
        /// </summary>
        public string WebShopCategory1 { get; set; }
        public string WebShopCategory2 { get; set; }
        public string WebShopCategory3 { get; set; }
        public string WebShopCategory4 { get; set; }
        public string WebShopCategory5 { get; set; }
        public string WebShopCategory6 { get; set; }
        public string WebShortDescription { get; set; }
        public int? WeightInGrams { get; set; }
        public int? Width { get; set; }
        /// <summary>
        /// Starts as an empty dictionary, so ToString can join it without a null check; each entry
        /// prints as the key's SystemName, a colon and the value, joined by '; ', e.g. 'Material:
        /// Wool; Fit: Slim'. Assigning through the indexer to an attribute already present replaces
        /// its value, while Add throws ArgumentException.
        /// </summary>
        public Dictionary<ProductAttribute, string> AttributeValues = new Dictionary<ProductAttribute, string>();
        public string ProductOrVariantBarCode { get; set; }
        /// <summary>
        /// Starts empty; the HashSet drops an added bar code that ExternalBarCode's equality treats
        /// as already present, and ToString prints each element's own text joined by ', '.
        /// </summary>
        public HashSet<ExternalBarCode> BarCodes = new HashSet<ExternalBarCode>();
        /// <summary>
        /// A string set with the default comparer, which is case-sensitive, so 'ab12' and 'AB12'
        /// are both kept; an empty set prints as 'VariantBarCodes: , ' in ToString.
        /// </summary>
        public HashSet<string> VariantBarCodes = new HashSet<string>();
        /// <summary>
        /// BrandId is a non-nullable int field, so it reads 0 until set and ToString then prints
        /// 'BrandId: 0'; Brand is the separate text field printed just before it.
        /// </summary>
        public int BrandId;
        public string Brand;
        /// <summary>
        /// Produces a log-style dump: Identifier comes first, then the other printed members in
        /// mostly alphabetical order, one 'Name: value, ' entry per line. A new member only shows
        /// up here if it is added to this expression by hand.
        /// </summary>
        public override string ToString()
        {
            // Each entry ends with a comma and Environment.NewLine; the last one,
            // ProductOrVariantBarCode, ends with two newlines instead, so consecutive products in
            // a log are separated by a blank line. Null strings and null nullables interpolate as
            // empty text.
            return
                $"Identifier: {Identifier}{Environment.NewLine}" +

                    $"AdditionStockAccountNo: {AdditionStockAccountNo}, {Environment.NewLine}" +
                    $"AttributeValues: {string.Join("; ", AttributeValues.Select(kvp => (kvp.Key.SystemName + ": " + kvp.Value)))}, {Environment.NewLine}" +
                    $"BarCodes: {string.Join(", ", BarCodes)}, {Environment.NewLine}" +
                    $"Brand: {Brand}, {Environment.NewLine}" +
                    $"BrandId: {BrandId}, {Environment.NewLine}" +
                    $"CategoryIdentifier: {CategoryIdentifier}, {Environment.NewLine}" +
                    $"CategoryName: {CategoryName}, {Environment.NewLine}" +
                    $"Color: {Color}, {Environment.NewLine}" +
                    $"CostOfSalesAccountNo: {CostOfSalesAccountNo}, {Environment.NewLine}" +
                    $"CostPrice: {CostPrice}, {Environment.NewLine}" +
                    $"CurrentOrdinalPriceType: {CurrentOrdinalPriceType}, {Environment.NewLine}" +
                    $"CurrentPriceType: {CurrentPriceType}, {Environment.NewLine}" +
                    $"Description: {Description}, {Environment.NewLine}" +
                    $"DisplayName: {DisplayName}, {Environment.NewLine}" +
                    $"UsePurchaseQuantitySettings: {UsePurchaseQuantitySettings}, {Environment.NewLine}" +
                    $"Ean: {Ean}, {Environment.NewLine}" +
                    $"Height: {Height}, {Environment.NewLine}" +
                    $"Id: {Id}, {Environment.NewLine}" +
                    $"IsEnabled: {IsEnabled}, {Environment.NewLine}" +
                    $"IsPhasedOut: {IsPhasedOut}, {Environment.NewLine}" +
                    $"IncludedInSearch: {IncludedInSearch}, {Environment.NewLine}" +
                    $"Length: {Length}, {Environment.NewLine}" +
                    $"Location: {Location}, {Environment.NewLine}" +
                    $"ProductKind: {ProductKind}, {Environment.NewLine}" +
                    $"ManageStock: {ManageStock}, {Environment.NewLine}" +
                    $"ManufactorIdentifier: {ManufactorIdentifier}, {Environment.NewLine}" +
                    $"MaxQuantity: {MaxQuantity}, {Environment.NewLine}" +
                    $"MinQuantity: {MinQuantity}, {Environment.NewLine}" +
                    $"NewIdentifier: {NewIdentifier}, {Environment.NewLine}" +
                    $"MergeToIdentifier: {MergeToIdentifier}, {Environment.NewLine}" +
                    $"PrimaryImageUrl: {PrimaryImageUrl}, {Environment.NewLine}" +
                    $"PrimaryImageDescription: {PrimaryImageDescription}, {Environment.NewLine}" +
                    $"SalesAccountNo: {SalesAccountNo}, {Environment.NewLine}" +
                    $"SalesPrice: {SalesPrice}, {Environment.NewLine}" +
                   
                    $"SearchTag1: {SearchTag1}, {Environment.NewLine}" +
                    $"SearchTag2: {SearchTag2}, {Environment.NewLine}" +
                    $"SearchTag3: {SearchTag3}, {Environment.NewLine}" +
                    $"SearchTag4: {SearchTag4}, {Environment.NewLine}" +
                    $"SearchTag5: {SearchTag5}, {Environment.NewLine}" +
                    $"SearchTag6: {SearchTag6}, {Environment.NewLine}" +
                    $"Sex: {Sex}, {Environment.NewLine}" +
                    $"Size: {Size}, {Environment.NewLine}" +
                    $"StockCount: {StockCount}, {Environment.NewLine}" +
                    $"SubstractionStockAccountNo: {SubstractionStockAccountNo}, {Environment.NewLine}" +
                    $"SupplierCostPrice: {SupplierCostPrice}, {Environment.NewLine}" +
                    $"SupplierIdentifier: {SupplierIdentifier}, {Environment.NewLine}" +
                    $"SupplierProductIdentifier: {SupplierProductIdentifier}, {Environment.NewLine}" +
                    $"VariantBarCodes: {string.Join(", ", VariantBarCodes)}, {Environment.NewLine}" +
                    $"VariantCostPrice: {VariantCostPrice}, {Environment.NewLine}" +
                    $"VariantDisplayName: {VariantDisplayName}, {Environment.NewLine}" +
                    $"VariantIdentifier: {VariantIdentifier}, {Environment.NewLine}" +
                    $"VariantIdentifierOrBarCode: {VariantIdentifierOrBarCode}, {Environment.NewLine}" +
                    $"WebDisplayName: {WebDisplayName}, {Environment.NewLine}" +
                    $"WebLongDescription: {WebLongDescription}, {Environment.NewLine}" +
                    $"WebProductBackorderHandling: {WebProductBackorderHandling}, {Environment.NewLine}" +
                    $"WebShopCategory1: {WebShopCategory1}, {Environment.NewLine}" +
                    $"WebShopCategory2: {WebShopCategory2}, {Environment.NewLine}" +
                    $"WebShopCategory3: {WebShopCategory3}, {Environment.NewLine}" +
                    $"WebShopCategory4: {WebShopCategory4}, {Environment.NewLine}" +
                    $"WebShopCategory5: {WebShopCategory5}, {Environment.NewLine}" +
                    $"WebShopCategory6: {WebShopCategory6}, {Environment.NewLine}" +
                    $"WebShortDescription: {WebShortDescription}, {Environment.NewLine}" +
                    $"WeightInGrams: {WeightInGrams}, {Environment.NewLine}" +
                    $"Width: {Width}, {Environment.NewLine}" +
                    $"ProductOrVariantBarCode: {ProductOrVariantBarCode}{Environment.NewLine}{Environment.NewLine}"
                ;
        }
    }
}
