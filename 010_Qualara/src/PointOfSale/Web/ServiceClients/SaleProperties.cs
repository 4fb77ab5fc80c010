/*
 * Bit flags for the parts of a sale, plus named combinations of them.
 */
using System;

namespace Qualara.PointOfSale.Web.ServiceClients
{
	[Flags]
	public enum SaleProperties
	{
		/// <summary>
		/// Basic is 0, so HasFlag(Basic) is true for any value.
		/// </summary>
		Basic = 0,
		Items = 1,
		ReturnItems = 2,
		RegularPayments = 4,
		CardReaderOperations = 8,
		Receipt = 16,
		RefundCouponReference = 32,
		ConversionSources = 64,
		ConvertTarget = 128,
		SpecificPayments = 256,
		/// <summary>
		/// 2 | 4 | 256 gives 262.
		/// </summary>
		RelatedToAutomaticPaymentCreation = ReturnItems | RegularPayments | SpecificPayments,
		RegularPaymentDetails = 512,
		/// <summary>
		/// This combines every bit from 1 through 512, which gives 1023, and EditWithReceiptCopies
		/// adds 1024 to make 2047.
		/// </summary>
		MinimalForEdit = Basic | RegularPayments | RegularPaymentDetails | RefundCouponReference | Receipt | Items | SpecificPayments | ReturnItems | CardReaderOperations | ConversionSources | ConvertTarget,
		ReceiptCopies = 1024,
		EditWithReceiptCopies = MinimalForEdit | ReceiptCopies
	}
}
