/*
 * Immutable records that carry online sales data: attributes still to be collected from the user,
 * EAN and CVR details with an optional other payer, resolved invoice lines and an invoice email.
 * Being records, they compare by value and can be copied with changes through with-expressions.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online
{
    /// <summary>Represents a missing attribute that needs to be collected from user</summary>
    public sealed record MissingAttributes(
        MissingAttributesOwner Owner,
        int Id,
        string Name,
        IReadOnlyList<AttributeRow> Fields);

    /// <summary>Encapsulates EAN and CVR data for sales transaction customers</summary>
    public sealed record EanRequisites(
        string? CustomerEan,
        string? CustomerCvr,
        bool HasOtherPayer,
        string? OtherPayerEan,
        string? OtherPayerCvr);

    /// <summary>Represents a resolved invoice line.</summary>
    public sealed record InvoiceLine(string Name, decimal Quantity, decimal Price, decimal Discount, decimal Amount, decimal Vat)
    {
        /// <summary>
        /// Defaults to true, so a line counts as paid by the customer unless an initializer sets
        /// false.
        /// </summary>
        public bool IsPaidByCustomer { get; init; } = true;
        public int Id { get; init; }
        public string? PublicNote { get; init; }
        public string? InternalNote { get; init; }
        public int? ProductId { get; init; }
        public int? InstanceId { get; init; }
        public int? ActionCodeId { get; init; }
        public int? CostInstanceId { get; init; }
        public string? CostInstanceText { get; init; }
        public decimal? CostPrice { get; init; }
        public Financial.Web.ServiceClients.SalesItemInventoryData? Inventory { get; init; }
        /// <summary>
        /// Left as Guid.Empty when no initializer assigns it.
        /// </summary>
        public Guid Uuid { get; init; }
        public int? FixedGroup { get; init; }
        public int? VariantId { get; init; }
        public int? LocationId { get; init; }
        public string? LocationName { get; init; }
        public decimal? Db { get; init; }
        /// <summary>
        /// Stored separately rather than computed from Amount and Vat, so it stays 0 unless set.
        /// </summary>
        public decimal AmountWithoutVat { get; init; }
    }

    /// <summary>Represents an invoice email.</summary>
    public sealed record InvoiceEmail(string To, string Subject, string Body);
}
