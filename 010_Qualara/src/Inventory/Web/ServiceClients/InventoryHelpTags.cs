/*
 * Holds string constants named after reports, screens, dialogs and setting categories. Report
 * members insert "Inventory" after the "Report" prefix in their values, Screen and SettingCategory
 * members mostly equal their names, and two dialog members take values built from the stock draft
 * entry list screen name. Because each is const, callers compile in the literal, so an edited
 * value reaches only rebuilt assemblies.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public static class InventoryHelpTags
{
    /// <summary>
    /// The value is the stock draft entry list screen name plus an add-products dialog suffix, not
    /// the member name.
    /// </summary>
    public const string AddProductsToLabelDraftDialog = "ScreenStockDraftEntryListAddProductsDialog";
    /// <summary>
    /// Every Report member follows one rule: the value is "ReportInventory" plus the member name
    /// without "Report", so ReportSales becomes "ReportInventorySales".
    /// </summary>
    public const string ReportLabels5230 = "ReportInventoryLabels5230";
    public const string ReportOrderSuggestion = "ReportInventoryOrderSuggestion";
    public const string ReportProductClaims = "ReportInventoryProductClaims";
    public const string ReportProductHourlySales = "ReportInventoryProductHourlySales";
    public const string ReportProductInstanceEdit = "ReportInventoryProductInstanceEdit";
    public const string ReportProductInstances = "ReportInventoryProductInstances";
    public const string ReportProductLocationBarcode = "ReportInventoryProductLocationBarcode";
    public const string ReportProductSalesHistory = "ReportInventoryProductSalesHistory";
    public const string ReportPurchase = "ReportInventoryPurchase";
    public const string ReportQuickBarCodes = "ReportInventoryQuickBarCodes";
    public const string ReportReservation = "ReportInventoryReservation";
    public const string ReportReservations = "ReportInventoryReservations";
    public const string ReportRevenueDetails = "ReportInventoryRevenueDetails";
    public const string ReportSales = "ReportInventorySales";
    public const string ReportSalesPrices = "ReportInventorySalesPrices";
    public const string ReportServiceCard = "ReportInventoryServiceCard";
    public const string ReportSpecification = "ReportInventorySpecification";
    public const string ReportStock = "ReportInventoryStock";
    public const string ReportStockedVsBooked = "ReportInventoryStockedVsBooked";
    public const string ReportStockJournal = "ReportInventoryStockJournal";
    public const string ReportStockProductInstances = "ReportInventoryStockProductInstances";
    public const string ScreenCommunicationWorkflowList = "ScreenCommunicationWorkflowList";
    public const string ScreenCommunicationWorkflowTypeEdit = "ScreenCommunicationWorkflowTypeEdit";
    public const string ScreenCommunicationWorkflowTypeList = "ScreenCommunicationWorkflowTypeList";
    public const string ScreenInventoryEntriesList = "ScreenInventoryEntriesList";
    /// <summary>
    /// The only Screen member whose value differs from its name: the value extends
    /// ScreenStockDraftEntryList with a reservations dialog suffix.
    /// </summary>
    public const string ScreenInventoryReservationsList = "ScreenStockDraftEntryListAddReservationsDialog";
    public const string ScreenLabelDraftEdit = "ScreenLabelDraftEdit";
    public const string ScreenLabelDraftList = "ScreenLabelDraftList";
    public const string ScreenLoyaltyProgramEdit = "ScreenLoyaltyProgramEdit";
    public const string ScreenLoyaltyProgramList = "ScreenLoyaltyProgramList";
    public const string ScreenProductCategoryEdit = "ScreenProductCategoryEdit";
    public const string ScreenProductCategoryList = "ScreenProductCategoryList";
    public const string ScreenProductEdit = "ScreenProductEdit";
    public const string ScreenProductInstanceEdit = "ScreenProductInstanceEdit";
    public const string ScreenProductInstanceList = "ScreenProductInstanceList";
    public const string ScreenProductList = "ScreenProductList";
    public const string ScreenProductSalesPriceTypeEdit = "ScreenProductSalesPriceTypeEdit";
    public const string ScreenProductSalesPriceTypeList = "ScreenProductSalesPriceTypeList";
    public const string ScreenProductSettings = "ScreenProductSettings";
    public const string ScreenStockAppendixWithReservationsList = "ScreenStockAppendixWithReservationsList";
    public const string ScreenStockDraftEdit = "ScreenStockDraftEdit";
    public const string ScreenStockDraftEntryList = "ScreenStockDraftEntryList";
    public const string ScreenStockDraftList = "ScreenStockDraftList";
    public const string ScreenStockTransferDraftEdit = "ScreenStockTransferDraftEdit";
    public const string ScreenStockTransferDraftList = "ScreenStockTransferDraftList";
    public const string ScreenStockTransferOperationsList = "ScreenStockTransferOperationsList";

    /// <summary>
    /// The SettingCategory values match their member names exactly; the blank line only separates
    /// them from the screen tags.
    /// </summary>
    public const string SettingCategoryInventoryLabels = "SettingCategoryInventoryLabels";
    public const string SettingCategoryInventoryProduct = "SettingCategoryInventoryProduct";
    public const string SettingCategoryInventoryRoot = "SettingCategoryInventoryRoot";
    public const string SettingCategoryInventoryStock = "SettingCategoryInventoryStock";
    public const string SettingCategoryInventoryWorkflowSettings = "SettingCategoryInventoryWorkflowSettings";
}
