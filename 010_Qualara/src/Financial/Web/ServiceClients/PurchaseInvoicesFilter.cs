/*
 * Holds the criteria for listing purchase invoices, each wrapped in Optional. The criteria include
 * state lists to include or exclude, and ranges for dates, totals, numeric identifier and
 * remaining amount. They also include id lists, text patterns, and single supplier, payer,
 * operator, order or delivery ids.
 */
namespace Qualara.Financial.Web.ServiceClients;

using System.Collections.Generic;
using Qualara.Core.Contract.Api;

public class PurchaseInvoicesFilter {
   public Optional<IList<PurchaseInvoiceApprovalState>> ApprovalStates { get; set; }
   /// <summary>
   /// Range bounds are nullable, so either end of a range can be left null.
   /// </summary>
   public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }
   /// <summary>
   /// Sits beside States; nothing in this class checks that the two lists do not overlap.
   /// </summary>
   public Optional<IList<PurchaseInvoiceState>> ExcludeStates { get; set; }
   /// <summary>
   /// There are two separate zero flags: this one pairs with ExpectedTotal, and ExcludeZeroTotal
   /// pairs with Total.
   /// </summary>
   public Optional<bool> ExcludeZeroExpectedTotal { get; set; }
   public Optional<bool> ExcludeZeroTotal { get; set; }
   public Optional<Range<decimal?>> ExpectedTotal { get; set; }
   /// <summary>
   /// Uses BoolFilterOptions rather than the plain bool used by ShowReadyForPaymentOnly.
   /// </summary>
   public Optional<BoolFilterOptions> HasAttachments { get; set; }
   public Optional<IList<int>> Ids { get; set; }
   /// <summary>
   /// Uses NullableDateRangeFilter, while CreatedAt and UpdatedAt use a Range of nullable
   /// DateTimeOffset.
   /// </summary>
   public Optional<NullableDateRangeFilter> InvoiceDate { get; set; }
   public Optional<Range<int?>> NumericIdentifier { get; set; }
   public Optional<int> OperatorUserId { get; set; }
   public Optional<IList<int>> OrganizationalUnitIds { get; set; }
   public Optional<int> OriginalInvoiceId { get; set; }
   public Optional<int> OtherPayerActorId { get; set; }
   public Optional<NullableDateRangeFilter> PaymentDate { get; set; }
   public Optional<IList<BankPaymentKind>> PaymentKinds { get; set; }
   public Optional<IList<int>> ProductIds { get; set; }
   public Optional<IList<int>> ProductInstanceIds { get; set; }
   public Optional<int> PurchaseDeliveryId { get; set; }
   public Optional<int> PurchaseOrderId { get; set; }
   public Optional<Range<decimal?>> RemainingFilter { get; set; }
   /// <summary>
   /// The three pattern fields are plain strings; this class does no matching on them itself.
   /// </summary>
   public Optional<string> SearchPattern { get; set; }
   public Optional<bool> ShowReadyForPaymentOnly { get; set; }
   public Optional<IList<PurchaseInvoiceState>> States { get; set; }
   public Optional<string> SubjectPattern { get; set; }
   public Optional<int> SupplierActorId { get; set; }
   public Optional<string> SupplierReferencePattern { get; set; }
   public Optional<Range<decimal?>> Total { get; set; }
   public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }
}
