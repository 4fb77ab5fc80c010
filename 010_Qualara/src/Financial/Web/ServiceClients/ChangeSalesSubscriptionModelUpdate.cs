/*
 * Updates the main settings of a SalesSubscription: action codes, allocation kind, display name,
 * organizational unit, period and its alignment, first-run period count and start time. Nested
 * invoice and sales order settings travel as separate update types. Flags such as the
 * ShouldAddLineWithXxx set and ShouldGroupPerCustomer are declared alongside them. No member is
 * required.
 */
using System;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class ChangeSalesSubscriptionModelUpdate : IModelUpdateContract<SalesSubscription>
    {
        public Optional<int?> ActionCodeForNewItemsId { get; set; }

        public Optional<int?> ActionCodeId { get; set; }

        /// <summary>
        /// AccountingAllocationKind comes from Qualara.Accounting.Web.ServiceClients, and its
        /// nullable payload allows null to be sent.
        /// </summary>
        public Optional<AccountingAllocationKind?> AllocationKind { get; set; }

        public Optional<string> DisplayName { get; set; }

        public Optional<SalesSubscriptionInvoiceSettingsUpdate> InvoiceSettings { get; set; }

        public Optional<int> OrganizationalUnitId { get; set; }

        public Optional<SalesSubscriptionPeriodKind> Period { get; set; }

        public Optional<SalesSubscriptionPeriodAlignmentKind> PeriodAlignmentKind { get; set; }

        public Optional<int?> PeriodsCountToRunFirstTime { get; set; }

        public Optional<SalesSubscriptionSalesOrderSettingsUpdate> SalesOrderSettings { get; set; }

        public Optional<bool> ShouldAddLineWithDisplayName { get; set; }

        public Optional<bool> ShouldAddLineWithInstance { get; set; }

        public Optional<bool> ShouldAddLineWithPeriod { get; set; }

        public Optional<bool> ShouldAddLineWithSubject { get; set; }

        public Optional<bool> ShouldGroupPerCustomer { get; set; }

        public Optional<bool> ShouldIntegrateWithBillwerk { get; set; }

        /// <summary>
        /// StartAt carries a nullable DateTimeOffset, so it keeps an offset and can also be sent as
        /// null.
        /// </summary>
        public Optional<DateTimeOffset?> StartAt { get; set; }
    }
}
