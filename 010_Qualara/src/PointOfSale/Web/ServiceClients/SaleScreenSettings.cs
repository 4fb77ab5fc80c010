/*
 * Configuration for the sale screen. It is mostly independent boolean switches for stock, touch
 * UI, printing, payments, product instances and display, plus a few numeric limits and a set of
 * required security code kinds. It has no constructor, so RequiredSecurityCodeKinds starts null
 * until something assigns it. The nullable ints let a setting be absent rather than zero.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SaleScreenSettings {
        public bool AllowNegativeStock { get; set; }
        public bool AlwaysShowRoundedAmountInSaleHeader { get; set; }
        public bool CheckAllItemsOnExchangeLabelCreation { get; set; }
        public bool CheckSaleItemsWithNegativeProfit { get; set; }
        public bool ConfigureSupplementsOnAddToBasket { get; set; }
        public bool FillEntireCashRegisterWidthByTouchUi { get; set; }
        public bool ForceOperatorSelectOnStartSaleScreen { get; set; }
        public bool IsCustomerRequiredOnSaleOrReturnProductInstance { get; set; }
        public bool IsMultipleAutomaticPaymentsAllowedForSale { get; set; }
        public bool IsPurchasingProductInstanceWithUsedVatSupported { get; set; }
        public bool IsReturningProductInstanceSupported { get; set; }
        public bool IsTouchKeyboardUsed { get; set; }
        public bool IsTouchUiEnabled { get; set; }
        /// <summary>
        /// Nullable, so an unset rate is distinct from a rate of zero.
        /// </summary>
        public int? LoyaltySettingDefaultAmountToPointsRate { get; set; }
        public bool OnlyFocusAlreadyAddedProductInTouchUi { get; set; }
        /// <summary>
        /// A non-nullable int, so its default is zero when nothing sets it.
        /// </summary>
        public int PosItemsToDisplay { get; set; }
        public bool PrintReceiptByDefault { get; set; }
        public bool PrintRelatedSaleInvoicesByDefault { get; set; }
        /// <summary>
        /// An optional width as a percentage, with no range enforced here.
        /// </summary>
        public int? ProductDashboardWidthInPercents { get; set; }
        public ProductLocationOutOfStockSelectionKind ProductLocationOutOfStockSelectionKind { get; set; }
        /// <summary>
        /// A HashSet, so each kind appears at most once. It is null until assigned.
        /// </summary>
        public HashSet<PosSecurityCodeKind> RequiredSecurityCodeKinds { get; set; }
        public bool SelectProductVariantOnProductDashboard { get; set; }
        public bool ShouldPrefillCashPayment { get; set; }
        public bool ShowAllPaymentOptionsButton { get; set; }
        public bool ShowCashRegisterContextButtons { get; set; }
        public bool ShowMoreButtonAfterPaymentButtons { get; set; }
        public bool ShowNewSaleDialog { get; set; }
        public bool ShowProductIdentifierInBasket { get; set; }
        public bool ShowPublicAndInternalNoteTabs { get; set; }
        public bool ShowSaleProfitInfo { get; set; }
        public bool ShowTouchInputBoxNearUserTap { get; set; }
        public bool SkipSaleItemDisplayNameOnTabNavigation { get; set; }
        /// <summary>
        /// Nullable, so no timeout can be told apart from a zero-second timeout.
        /// </summary>
        public int? StartSaleDialogTimeoutInSeconds { get; set; }
        public bool UseAdditionalDisplayNameSearch { get; set; }
        public bool UseStock { get; set; }
    }
}
