/*
 * Report setting names and template placeholders. Each placeholder is wrapped in percent signs,
 * and SaleTotal builds its own with nameof, which gives "%SaleTotal%".
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public static class PosReportCategoryConstants
	{
		public const string CategoryName = "PosReportCategory";
		/// <summary>
		/// nameof makes this value the full member name, unlike the shorter literal setting names
		/// below it.
		/// </summary>
		public const string CopyRecipientEmailSettingSystemName = nameof(CopyRecipientEmailSettingSystemName);
		public const string CustomerIdentifierPlaceHolder = "%CustomerIdentifier%";
		public const string CustomerNamePlaceHolder = "%CustomerName%";
		public const string PosSenderDisplayNameSettingSystemName = "PosSenderDisplayName";
		public const string PosSenderEmailSettingSystemName = "PosSenderEmail";
		public const string SaleIdentifierPlaceHolder = "%SaleIdentifier%";
		public const string SaleReportBodyTemplateSettingSystemName = "SaleReportBodyTemplate";
		public const string SaleReportSubjectTemplateSettingSystemName = "SaleReportSubjectTemplate";
		public const string SaleTotal = $"%{nameof(SaleTotal)}%";
	}
}
