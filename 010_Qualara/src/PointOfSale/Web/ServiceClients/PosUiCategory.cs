/*
 * Names of UI settings and images under the category "PosUiCategory".
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public static class PosUiCategory
	{
		public const string AppSpinnerImage = "AppSpinnerImage";
		/// <summary>
		/// This value is a sentence with spaces, not a compact identifier like the values around
		/// it.
		/// </summary>
		public const string FillEntireCashRegisterWidthByTouchUi = "Fill entire Cash Register width by touch UI";
		public const string Name = "PosUiCategory";
		public const string NewQuoteLogoImage = "NewQuoteLogoImage";
		public const string NewSalesOrderLogoImage = "NewSalesOrderLogoImage";
		/// <summary>
		/// The values here drop the Setting suffix of the member names; for example,
		/// TouchUiEnabledSetting maps to "PosTouchUi".
		/// </summary>
		public const string OnlyFocusAlreadyAddedProductInTouchUiModeSetting = "OnlyFocusAlreadyAddedProductInTouchUiMode";
		public const string SalesOrderLogoImage = "SalesOrderLogoImage";
		public const string ShowSidebarMenuOnDemand = "ShowSidebarMenuOnDemand";
		public const string TouchUiEnabledSetting = "PosTouchUi";
	}
}
