/*
 * Records one customer's enrolment in a subscription, linking the subscription and customer
 * numbers with price and quantity factors, discounts, dates and invoice references. Unlike most
 * models here it does not derive from EconomicEntity, so it has no SelfUrl.
 */
using System;

namespace Qualara.EconomicClient.Models
{
    public class EconomicSubscriber
    {
        public int Number { get; set; }

        public int SubscriptionNumber { get; set; }

        public int CustomerNumber { get; set; }

        public string YourRef { get; set; }

        public string OtherRef { get; set; }

        public DateTimeOffset StartDate { get; set; }

        public DateTimeOffset EndDate { get; set; }

        public decimal SpecialPrice { get; set; }

        public decimal DiscountPercentage { get; set; }

        /// <summary>
        /// This is not nullable, so a date left unset reads as default(DateTimeOffset) rather than
        /// null, and the same holds for every other date here.
        /// </summary>
        public DateTimeOffset DiscountExpiryDate { get; set; }

        public decimal QuantityFactor { get; set; }

        public decimal PriceFactor { get; set; }

        public DateTimeOffset RegistrationDate { get; set; }

        public DateTimeOffset ExpiryDate { get; set; }

        public string ProjectNumber { get; set; }

        public string DepartmentNumber { get; set; }

        /// <summary>
        /// This is a plain int, so when unset it reads as zero rather than null.
        /// </summary>
        public int BookedInvoiceId { get; set; }

        public int DraftDocumentId { get; set; }

        public string ExtraTextForInvoice { get; set; }

        public string Comments { get; set; }

        public DateTimeOffset LastUpdated { get; set; }
    }
}
