using System;

#nullable enable

namespace Qualara.PointOfSale.Web.ServiceClients
{
    /// <remarks>All properties must be set.</remarks>
    public class ExchangeLabelDirectPrintModel
    {
        /// <summary>
        /// Amount is carried as given; together with Quantity it feeds the printed label and is not
        /// recomputed here.
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// This property is nullable only to support mocking in NUnit tests.
        /// </summary>
        public string? Identifier { get; set; }

        /// <remarks>Must be equal to the underlying number of the identifier</remarks>
        public int NumericIdentifier { get; set; }

        /// <summary>
        /// ProductDisplayName may stay null, unlike the identifiers marked as nullable only for
        /// tests.
        /// </summary>
        public string? ProductDisplayName { get; set; }

        /// <summary>
        /// This property is nullable only to support mocking in NUnit tests.
        /// </summary>
        public string? ProductIdentifier { get; set; }

        /// <summary>
        /// Quantity is a decimal, so fractional quantities can pass through unchanged.
        /// </summary>
        public decimal Quantity { get; set; }

        /// <inheritdoc cref="BusinessSpecificApi.SaleBase.CreatedAt" />
        public DateTimeOffset SaleCreatedAt { get; set; }

        /// <remarks>Must be equal to formatted <see cref="SaleNumber"/>.</remarks>
        /// <seealso cref="Qualara.PointOfSale.Web.Commands.ExchangeLabelScanned.ScannedIdentifierBase.SaleIdentifier"/>
        public string? SaleIdentifier { get; set; }

        /// <remarks>Must be set for customer discount gift cards.</remarks>
        /// <remarks>MUST be equal to <see cref="SaleCreatedAt"/> + <see cref="CustomerDiscountExchangeLabel.ValidityTimeSpan"/> or null dates must match.</remarks>
        public DateTimeOffset? ValidToDate { get; set; }
    }
}
