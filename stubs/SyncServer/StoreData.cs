// Stand-in for what the sync server reads a store's catalog from (the Qualara back end, not in this repo): the data
// file the stand-in is started with, read afresh for every snapshot and change file (its products as the platform's
// gateway keeps them: SyncServerApp). Enum values are numbers, as in the
// snapshot (payment option types and button commands as the service clients' enums number them).
using System.Text.Json;

namespace Qualara.Stubs.SyncServer;

public sealed class StoreData
{
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web) { ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };

    public required StoreInfo Store { get; set; }
    public List<StoreInfo> OtherStores { get; init; } = [];
    public PlatformInfo? Platform { get; init; }
    public List<CashRegister> CashRegisters { get; set; } = [];
    public List<Operator> Operators { get; init; } = [];
    public List<Category> Categories { get; init; } = [];
    public List<Product> Products { get; init; } = [];
    public List<Customer> Customers { get; init; } = [];
    public List<PaymentOption> PaymentOptions { get; init; } = [];
    public List<ScreenButton> ScreenButtons { get; init; } = [];
    public List<Tab> Tabs { get; init; } = [];
    public List<Setting> Settings { get; init; } = [];
    public List<GiftCardType> GiftCardTypes { get; init; } = [];
    public List<Voucher> Vouchers { get; init; } = [];
    public List<SupplementSet> SupplementSets { get; init; } = [];
    public List<Discount> Discounts { get; init; } = [];
    public List<Instance> Instances { get; init; } = [];

    public static StoreData Load(string path) => JsonSerializer.Deserialize<StoreData>(File.ReadAllText(path), Json)!;

    /// <summary>The data as store <paramref name="id"/> reads it: one of its other stores is its store (its registers those it
    /// names, else the file's), the rest (the file's store among them) its other stores.</summary>
    public StoreData For(int? id)
    {
        if (OtherStores.Find(it => it.Id == id) is not { } other) return this;
        (OtherStores[OtherStores.IndexOf(other)], Store, CashRegisters) = (Store, other, other.CashRegisters ?? CashRegisters);
        return this;
    }

    /// <summary>A customer the device created offline, from its outbox document (the Store's CustomerInfo).</summary>
    public static Customer? CustomerOf(string payload) => JsonSerializer.Deserialize<Customer>(payload, Json);
}

public sealed record StoreInfo(int Id, string Name, string? CompanyIdentifier = null, List<CashRegister>? CashRegisters = null);
public sealed record PlatformInfo(string Name, string GatewayUrl, string Tenant, bool LoginRequired = false);
public sealed record CashRegister(int Id, string Name, bool IsEnabled = true, bool SignedTransactions = false);
public sealed record Operator(int UserId, string Name, string? Pin = null);
public sealed record Category(int Id, string DisplayName, string? SalesAccount = null, decimal? VatRate = null, string? VatAccount = null);
public sealed record Product(int Id, string Name, string? Identifier, int CategoryId, decimal? Price = null, decimal? CostPrice = null,
    List<string>? Barcodes = null, decimal? Stock = null, bool IsEnabled = true, int? UseSupplementsMode = null, List<int>? SupplementSetIds = null,
    List<Variant>? Variants = null, List<Part>? Parts = null, decimal? MinStock = null, decimal? MaxStock = null, bool? IsInstanceRequired = null);
/// <summary>A product's variant (ProductVariant) and a composed product's part (ComposedProductItem), as the Qualara server keeps them.</summary>
public sealed record Variant(int Id, string? Name, string? Identifier, List<string>? Barcodes = null);
public sealed record Part(int ProductId, int? VariantId, decimal Quantity, bool PrintNeeded = false);
/// <summary>A serial-numbered item as the Qualara server keeps it (ProductInstance), with its barcode (ProductBarCode).</summary>
public sealed record Instance(int Id, int ProductId, int? VariantId, string? SerialNumber, string? Identifier, string? RegistrationNumber, string? DisplayName,
    bool IsUsed, decimal? SalesPrice, Barcode? BarCode);
public sealed record Barcode(string Code);
public sealed record Customer(int? Id, string Name, int Kind = 1, string? Phone = null, string? Email = null, string? Address = null,
    string? PostalCode = null, string? City = null, decimal? Balance = null, int? LoyaltyPoints = null, string? Cvr = null);
public sealed record PaymentOption(string SystemName, string DisplayName, int Type, int Order = 0, bool QuickAccess = true, string? Shortcut = null,
    int? ForeignCurrencyId = null);
public sealed record ScreenButton(int Row, int Col, string Caption, int Command, string? PaymentOption = null, int RowSpan = 1, int ColSpan = 1,
    int? Background = null);
public sealed record Tab(int Id, string SystemName, string DisplayName, List<int> Products);
public sealed record Setting(string Category, string Name, string? String = null, int? Int = null, bool? Bool = null, decimal? Decimal = null);
public sealed record GiftCardType(int TypeId, string DisplayName, decimal? Amount = null, bool MultipleWithdraws = true, int? ProductId = null);

/// <summary>A gift card ("giftcard") or refund coupon ("refundcoupon"), as VoucherClient reads it.</summary>
public sealed record Voucher(string Kind, long Number, decimal Amount, decimal Remaining, int? IssuedInOu = null, bool IsSold = true,
    bool IsDiscarded = false, bool IsMultipleWithdrawsAllowed = true, bool HasWithdraws = false, string Description = "");

/// <summary>A supplement set as the Qualara server keeps it (ProductSupplementSet): each supplement a product, or its variant, with its quantities.</summary>
public sealed record SupplementSet(int Id, string? DisplayName, List<Supplement> Supplements);
public sealed record Supplement(int Id, int ProductId, int? VariantId, int MinQuantity, int MaxQuantity, int? DefaultQuantity, int Order, decimal? CustomSalesPrice);

/// <summary>A discount as the Qualara server keeps it (Discount): its kind and amount, when it runs, the products and categories it is for.</summary>
public sealed record Discount(int Id, string? SystemName, string? DisplayName, int Order, int Kind, int CalculationKind, DiscountAmount Amount, bool IsManual,
    bool IsAlwaysApplicable, bool IsApplicableForIntervalPrice, int? QuantityCondition, int? PaymentQuantity, DateTimeOffset? FromDate, DateTimeOffset? ToDate,
    List<DiscountProduct>? Products, List<DiscountCategory>? ProductCategories);
public sealed record DiscountAmount(int Kind, decimal Value);
public sealed record DiscountProduct(int ProductId, int? VariantId);
public sealed record DiscountCategory(int ProductCategoryId);
