/*
 * Resolves a line's unit price by walking a fixed priority chain of price sources. The chain runs
 * from purchase-back cost and explicit overrides, through customer, related-product, barcode,
 * stock, instance and variant prices, down to the product's own price info. Every source is
 * wrapped in the private SalesPriceModel, which carries the raw price, optional interval-price
 * data and an optional VAT rate that strips VAT when the price is read. Resolve rounds the model's
 * prices and, unless the ordinal price is forced, adds the interval quantity and the lowest
 * suggested net price. NeedsOrdinalPrice rebuilds the same model to check whether the accumulated
 * quantity has outgrown the interval.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.PointOfSale.Kernel.Common;

namespace Qualara.PointOfSale.Kernel.Pricing;

public sealed class PriceResolver : IPriceResolver
{
    /// <summary>
    /// Порядок важен: первый ненулевой слой побеждает, остальные сюда уже не доходят.
    /// </summary>
    public PriceResult Resolve(PriceRequest request)
    {
        var model = GetSalesPriceModel(request);
        var forceOrdinalPrice = request.ForceOrdinalPrice;
        var roundingMode = request.RoundingMode;

        // Forcing the ordinal price swaps it in as Price and drops the interval quantity and the
        // suggested net price, so callers get a plain non-interval result. Both prices are rounded
        // after any VAT exclusion done by the model.
        return new PriceResult
        {
            Price = Money.Round(forceOrdinalPrice ? model.OrdinalSalesPrice : model.SalesPrice, roundingMode),
            OrdinalPrice = Money.Round(model.OrdinalSalesPrice, roundingMode),
            IsIntervalSalesPriceUsed = !forceOrdinalPrice && model.IsIntervalPriceSelected,
            SalesPriceQuantity = forceOrdinalPrice ? null : model.SalesPriceQuantity,
            IsBasedOnVariantPrice = model.IsBasedOnVariantPrice,
            SuggestedNetPrice = forceOrdinalPrice ? null : GetSuggestedNetPrice(request, model.IsIntervalPriceSelected)
        };
    }

    /// <summary>
    /// После продажи в интервале цене нужно принимать решение о применении обычной цены.
    /// </summary>
    public bool NeedsOrdinalPrice(PriceRequest request, decimal quantityAtIntervalPriceOnSale, decimal newQuantity)
    {
        var model = GetSalesPriceModel(request);
        var intervalQuantity = model.IsIntervalPriceSelected ? model.SalesPriceQuantity : null;
        // Quantity only matters when the model actually selected an interval price; otherwise
        // there is no threshold to exceed and the ordinal price is not needed.
        if (intervalQuantity is null)
        {
            return false;
        }

        // Sold and new quantities are summed and rounded to three decimals before comparing. For
        // example, interval 5 with 3.0004 sold plus 2 gives 5.000, which is not above 5, so the
        // result is false; plus 2.001 gives 5.001 and true.
        var requiredQuantity = RoundQuantity(quantityAtIntervalPriceOnSale + newQuantity);
        return intervalQuantity.Value < requiredQuantity;
    }

    private static SalesPriceModel GetSalesPriceModel(PriceRequest request)
    {
        // Purchase-back, supplement total and custom price each short-circuit the chain and skip
        // the VAT-rate adjustment below; a missing purchase-back cost becomes 0.
        if (request.IsInstancePurchaseBack)
        {
            return SalesPriceModel.Create(request.PurchaseBackCostPrice.GetValueOrDefault(), request.RoundingMode);
        }

        if (request.SupplementsTotalPrice is { } supplementsTotalPrice)
        {
            return SalesPriceModel.Create(supplementsTotalPrice, request.RoundingMode);
        }

        if (request.CustomPrice is { } customPrice)
        {
            return SalesPriceModel.Create(customPrice, request.RoundingMode);
        }

        var priceModel = DoGetSalesPriceModel(request);

        // Products sold without VAT by default get their original nonzero rate set on the model,
        // so SalesPrice and OrdinalSalesPrice read VAT-excluded; a null or zero rate leaves prices
        // untouched.
        if (request.IsSoldWithoutVatByDefault &&
            request.OriginalVatRate is { } originalVatRate &&
            originalVatRate != 0m)
        {
            priceModel.VatRate = originalVatRate;
        }

        return priceModel;
    }

    private static SalesPriceModel DoGetSalesPriceModel(PriceRequest request)
    {
        var roundingMode = request.RoundingMode;
        // Computed up front because a cost-price result outranks every other source here, while a
        // price-type result is only consulted near the end.
        var customerPrice = GetCustomerSalesPrice(request);

        if (customerPrice is (var price, var source) &&
            source == CustomerPriceSource.CostPrice)
        {
            return SalesPriceModel.Create(price, roundingMode);
        }

        var hasVariantInfo = request.VariantPriceInfo is not null;
        // Variant info is preferred over product info for barcode and stock prices, and
        // hasVariantInfo records which one was picked so Compose can mark the result.
        var priceInfo = request.VariantPriceInfo ?? request.ProductPriceInfo;
        if (request.RelatedProductPrice is { } relatedProductPrice)
        {
            return SalesPriceModel.Create(relatedProductPrice, roundingMode);
        }

        if (request.BarcodePrice is { } barcodePrice)
        {
            return Compose(barcodePrice, priceInfo, hasVariantInfo, roundingMode);
        }

        if (request.StockSalesPrice is { } stockSalesPrice)
        {
            // With an instance, the stock price overrides the instance's own sales price, but the
            // instance's underlying info still supplies the interval data.
            return request.Instance is null
                ? Compose(stockSalesPrice, priceInfo, hasVariantInfo, roundingMode)
                : SalesPriceModel.CreateByInstance(request.Instance, stockSalesPrice, roundingMode);
        }

        if (request.Instance is { } instance)
        {
            return SalesPriceModel.CreateByInstance(instance, customSalesPrice: null, roundingMode);
        }

        if (request.VariantPriceInfo is { } variantPriceInfo)
        {
            return SalesPriceModel.CreateByInfo(variantPriceInfo, roundingMode)
                .MarkBasedOnVariantPrice();
        }

        // A customer price-type amount ranks below instance, stock, barcode and variant prices but
        // above the product's own price info.
        if (customerPrice is (var customPrice, var priceSource) &&
            (priceSource == CustomerPriceSource.CustomSalesPriceType || customPrice < request.ProductSalesPrice))
        {
            return SalesPriceModel.Create(customPrice, roundingMode);
        }

        return SalesPriceModel.CreateByInfo(request.ProductPriceInfo, roundingMode);
    }

    private static SalesPriceModel Compose(decimal salesPrice, SalesPriceInfo info, bool isVariantInfo, MoneyRoundingMode mode)
    {
        // A price that differs from the info's price is kept bare so interval data never describes
        // a different amount. For example, barcode 110 against info 120 gives a plain model, while
        // 120 keeps the info and its interval fields.
        if (salesPrice != info.SalesPrice)
        {
            return SalesPriceModel.Create(salesPrice, mode);
        }

        var model = SalesPriceModel.CreateByInfo(info, mode);
        return isVariantInfo
            ? model.MarkBasedOnVariantPrice()
            : model;
    }

    private static (decimal, CustomerPriceSource)? GetCustomerSalesPrice(PriceRequest request)
    {
        if (request.Customer is not { } customer)
        {
            return null;
        }

        // Cost price is chosen only for customers flagged to use it; it is grossed up with the
        // request VAT rate, with null counting as 0.
        if (CostPrice(request) is { } costPrice && customer.UseCostPrices)
        {
            return (AmountWithVat(costPrice, request.VatRate ?? 0m, request.RoundingMode), CustomerPriceSource.CostPrice);
        }

        if (customer.PriceTypeAmount is { } priceTypeAmount)
        {
            return (Money.Round(priceTypeAmount, request.RoundingMode), CustomerPriceSource.CustomSalesPriceType);
        }

        return null;
    }

    private static decimal? CostPrice(PriceRequest request)
    {
        // A zero instance cost counts as absent and falls back to the variant cost and then the
        // product cost, which may leave null.
        var instanceCostPrice = request.Instance?.CostPrice ?? 0m;
        return instanceCostPrice != 0m
            ? instanceCostPrice
            : request.VariantCostPrice ?? request.ProductCostPrice;
    }

    private static decimal AmountWithVat(decimal amount, decimal vatRate, MoneyRoundingMode mode)
    {
        if (vatRate < 0)
        {
            throw new InvalidOperationException("Vat rate should be > 0");
        }

        // Zero short-circuits to 0; otherwise, for example, 100 at 20 percent gives 100 / 100 *
        // 120 = 120 before rounding. Negative rates throw.
        return amount == 0 ? 0 : Money.Round(amount / 100 * (100 + vatRate), mode);
    }

    private static SuggestedNetPrice? GetSuggestedNetPrice(PriceRequest request, bool considerIntervalSuggestedNetPrices)
    {
        var suggestedNetPrices = new List<SuggestedNetPrice>();

        if (considerIntervalSuggestedNetPrices)
        {
            // Interval recommendations come from the first successful info, variant before
            // product; failed infos are skipped.
            var priceInfo = Enumerable.FirstOrDefault(
                new[] { request.VariantPriceInfo, request.ProductPriceInfo },
                it => it?.IsSuccess ?? false);
            if (priceInfo?.RecommendedSalesPriceWithDiscounts is { } recommendedSalesPriceWithDiscounts)
            {
                suggestedNetPrices.Add(new SuggestedNetPrice(recommendedSalesPriceWithDiscounts, priceInfo.SuggestedNetPriceBehaviorKind));
            }
        }

        if (request.Instance?.DiscountSalesPrice is { } discountSalesPrice)
        {
            suggestedNetPrices.Add(new SuggestedNetPrice(discountSalesPrice, null));
        }

        if (suggestedNetPrices.Count == 0)
        {
            return null;
        }

        // The lowest amount wins, and on ties the earlier candidate stays. For example,
        // recommended 95 and instance discount 90 yield 90 with no behavior kind.
        var min = suggestedNetPrices.Aggregate((min, candidate) => candidate.Amount < min.Amount ? candidate : min);

        return min with { Amount = Money.Round(min.Amount, request.RoundingMode) };
    }

    private static decimal RoundQuantity(decimal value) => decimal.Round(value, 3, MidpointRounding.AwayFromZero);

    private enum CustomerPriceSource
    {
        CostPrice = 1,
        CustomSalesPriceType = 2
    }

    /// <summary>
    /// Wraps one resolved price with the info it came from, if any. VAT exclusion is applied on
    /// each read, so setting VatRate after creation changes every derived price.
    /// </summary>
    private sealed class SalesPriceModel
    {
        private readonly decimal _salesPrice;
        private readonly MoneyRoundingMode _mode;

        private SalesPriceModel(decimal salesPrice, MoneyRoundingMode mode)
        {
            _salesPrice = salesPrice;
            _mode = mode;
        }

        private SalesPriceInfo? Info { get; init; }

        public decimal? VatRate { get; set; }

        public bool IsBasedOnVariantPrice { get; private set; }

        public decimal SalesPrice => ExcludeVatIfNeeded(_salesPrice);

        /// <summary>
        /// Without interval selection the ordinal price equals the raw sales price, so forcing it
        /// in Resolve leaves the price unchanged.
        /// </summary>
        public decimal OrdinalSalesPrice => ExcludeVatIfNeeded(Info is { IsIntervalPriceSelected: true } info ? info.OrdinalSalesPrice : _salesPrice);

        public bool IsIntervalPriceSelected => Info?.IsIntervalPriceSelected ?? false;

        public decimal? SalesPriceQuantity => Info?.SalesPriceQuantity;

        public static SalesPriceModel Create(decimal salesPrice, MoneyRoundingMode mode) => new(salesPrice, mode);

        public static SalesPriceModel CreateByInfo(SalesPriceInfo info, MoneyRoundingMode mode) => new(info.SalesPrice, mode) { Info = info };

        public static SalesPriceModel CreateByInstance(PriceInstance instance, decimal? customSalesPrice, MoneyRoundingMode mode)
        {
            // An explicit price replaces the instance price while the instance's info is kept for
            // the interval fields and the ordinal price.
            return new SalesPriceModel(customSalesPrice ?? instance.SalesPrice, mode) { Info = instance.UnderlyingSalesPriceInfo };
        }

        public SalesPriceModel MarkBasedOnVariantPrice()
        {
            IsBasedOnVariantPrice = true;
            return this;
        }

        private decimal ExcludeVatIfNeeded(decimal value)
        {
            if (VatRate is not { } vatRate)
            {
                return value;
            }

            // Divides out the rate, for example 120 with VatRate 20 gives 120 / 1.2 = 100, then
            // rounds with the request's mode.
            return Money.Round(value / (1m + vatRate / 100m), _mode);
        }
    }
}
