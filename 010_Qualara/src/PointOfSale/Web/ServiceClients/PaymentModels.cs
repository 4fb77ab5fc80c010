/*
 * Three payment shapes that share amount, surcharge, display name, option system name, state,
 * type, voucher number and a cash drawer flag. RegularSalePayment adds nullable detail objects for
 * foreign currency, gift card, loyalty points, refund coupon, and Vipps e-payment and refund data.
 * The three share no base type, so a change to a common member must be made in each.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("RegularPayment Id={Id}")]
public class RegularPayment
{
	public decimal Amount { get; set; }

	public string DisplayName { get; set; } = null!;

	public int Id { get; set; }

	public bool IsOpenCashDrawerNeeded { get; set; }

	public string PaymentOptionSystemName { get; set; } = null!;

	public PaymentState State { get; set; }

	public decimal SurchargeAmount { get; set; }

	public PaymentType Type { get; set; }

	public string? VoucherNumber { get; set; }
}

[DebuggerDisplay("RegularSalePayment Id={Id}")]
public class RegularSalePayment
{
	public decimal Amount { get; set; }

	public string DisplayName { get; set; } = null!;

	/// <summary>
	/// Each detail object is nullable, and this type does not enforce which ones are set, so
	/// readers must check each for null.
	/// </summary>
	public SalePaymentForeignCurrencyData? ForeignCurrencyData { get; set; }

	public SalePaymentGiftCardData? GiftCardData { get; set; }

	public int Id { get; set; }

	public bool IsOpenCashDrawerNeeded { get; set; }

	public SalePaymentLoyaltyPointsData? LoyaltyPointsData { get; set; }

	public string PaymentOptionSystemName { get; set; } = null!;

	public SalePaymentRefundCouponData? RefundCouponData { get; set; }

	public PaymentState State { get; set; }

	public decimal SurchargeAmount { get; set; }

	public PaymentType Type { get; set; }

	public SaleVippsEPaymentData? VippsEPaymentData { get; set; }

	public SaleVippsEPaymentRefundData? VippsEPaymentRefundData { get; set; }

	public string? VoucherNumber { get; set; }
}

/// <summary>
/// Same members as RegularPayment, kept as a separate type for sale refunds.
/// </summary>
[DebuggerDisplay("RegularSaleRefundPayment Id={Id}")]
public class RegularSaleRefundPayment
{
	public decimal Amount { get; set; }

	public string DisplayName { get; set; } = null!;

	public int Id { get; set; }

	public bool IsOpenCashDrawerNeeded { get; set; }

	public string PaymentOptionSystemName { get; set; } = null!;

	public PaymentState State { get; set; }

	public decimal SurchargeAmount { get; set; }

	public PaymentType Type { get; set; }

	public string? VoucherNumber { get; set; }
}
