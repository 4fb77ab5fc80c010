/*
 * Tracks one payment operation for a sale, keyed by MobilePayPaymentId. It holds the amount and
 * status, lifecycle timestamps, tokens, merchant details, restrictions, poll info, and links to
 * the payment and the sale.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("SaleMobilePayOperation Id={Id}")]
public class SaleMobilePayOperation {
    public decimal Amount { get; set; }
    /// <summary>
    /// The lifecycle times are nullable DateTimeOffset values, and each stays null until that step
    /// has a time. For example, a null CapturedAt means no capture time is recorded.
    /// </summary>
    public DateTimeOffset? CancelledAt { get; set; }
    public DateTimeOffset? CapturedAt { get; set; }
    public ModificationInfo CreatedInfo { get; set; }
    public string? CustomerReceiptToken { get; set; }
    public string? CustomerToken { get; set; }
    public DateTimeOffset? ForceCancelPerformedAt { get; set; }
    public int Id { get; set; }
    public DateTimeOffset? InitiatedAt { get; set; }
    public string? LastErrorMessage { get; set; }
    public string? MerchantPaymentLabel { get; set; }
    public string? MerchantVatNumber { get; set; }
    public Guid MobilePayPaymentId { get; set; }
    public Guid MobilePayPosId { get; set; }
    public string? OrderId { get; set; }
    /// <summary>
    /// A nullable bool, so null is distinct from false for whether a partial capture is possible.
    /// </summary>
    public bool? PartialCapturePossible { get; set; }
    /// <summary>
    /// Payment and Sale are nullable objects, while PaymentId and SaleId are plain ints. An id can
    /// therefore be set while its object stays null.
    /// </summary>
    public RegularSalePayment? Payment { get; set; }
    public DateTimeOffset? PaymentExpiresAt { get; set; }
    public int PaymentId { get; set; }
    public MobilePayPaymentStatus PaymentStatus { get; set; }
    public MobilePayPlannedCaptureDelay? PlannedCaptureDelay { get; set; }
    public MobilePayPollInfo? PollInfo { get; set; }
    public int ProfileId { get; set; }
    public SaleMobilePayRestrictions? Restrictions { get; set; }
    public Sale? Sale { get; set; }
    public int SaleId { get; set; }
    public ModificationInfo UpdatedInfo { get; set; }

    public SaleMobilePayOperation() { }

}
