/*
 * Push message type names, sorted alphabetically. Most values come from nameof and so equal their
 * member names, which means that renaming such a member changes its message text. Three members,
 * SaleCompleted, SaleMobilePayOperationCreated and UpdateAvailable, hold literals that differ from
 * their names.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public static class PushMessageTypes
	{
		/// <summary>
		/// The Agent entries cover app status, connection state, log upload, popup notices and
		/// profile changes.
		/// </summary>
		public const string AgentAppStatusCleared = nameof(AgentAppStatusCleared);
		public const string AgentAppStatusSat = nameof(AgentAppStatusSat);
		public const string AgentConnectionStateChanged = nameof(AgentConnectionStateChanged);
		public const string AgentLogUploaded = nameof(AgentLogUploaded);
		public const string AgentPopupNotification = nameof(AgentPopupNotification);
		public const string AgentProfileChanged = nameof(AgentProfileChanged);
		public const string AgentProfileConntected = nameof(AgentProfileConntected);
		public const string AgentProfileDisconnected = nameof(AgentProfileDisconnected);
		/// <summary>
		/// BarcodeScan is a general scan value. The many members further down that end in Scanned
		/// are separate values.
		/// </summary>
		public const string BarcodeScan = nameof(BarcodeScan);
		public const string CancelLatestCardTransaction = nameof(CancelLatestCardTransaction);
		/// <summary>
		/// Card reader operation messages share the CardReaderOperation stem. Abort and cancel each
		/// have a Requested member and a member for the outcome.
		/// </summary>
		public const string CardReaderOperationAbortConfirmed = nameof(CardReaderOperationAbortConfirmed);
		public const string CardReaderOperationAbortRequested = nameof(CardReaderOperationAbortRequested);
		public const string CardReaderOperationCancelled = nameof(CardReaderOperationCancelled);
		public const string CardReaderOperationCancelRequested = nameof(CardReaderOperationCancelRequested);
		public const string CardReaderOperationCompleted = nameof(CardReaderOperationCompleted);
		public const string CardReaderOperationFailed = nameof(CardReaderOperationFailed);
		/// <summary>
		/// StartSale and StartSaleRefund are the two start messages in this group.
		/// </summary>
		public const string CardReaderOperationStartSale = nameof(CardReaderOperationStartSale);
		public const string CardReaderOperationStartSaleRefund = nameof(CardReaderOperationStartSaleRefund);
		public const string CardReaderOperationStatusUpdated = nameof(CardReaderOperationStatusUpdated);
		/// <summary>
		/// Card signature approval and its check request form a pair of values.
		/// </summary>
		public const string CardSignatureApproved = nameof(CardSignatureApproved);
		public const string CardSignatureCheckRequest = nameof(CardSignatureCheckRequest);
		public const string CashRegisterOperationRequest = nameof(CashRegisterOperationRequest);
		public const string ClientToAgentConnected = nameof(ClientToAgentConnected);
		public const string CprCardScan = nameof(CprCardScan);
		public const string DirectPrintExchangeLabelsMessage = nameof(DirectPrintExchangeLabelsMessage);
		public const string DirectPrintLabelDraftMessage = nameof(DirectPrintLabelDraftMessage);
		/// <summary>
		/// The two inventory bar code values differ only by the Disabled prefix.
		/// </summary>
		public const string DisabledInventoryBarCodeScanned = nameof(DisabledInventoryBarCodeScanned);
		public const string DownloadOutgoingPaymentMessage = nameof(DownloadOutgoingPaymentMessage);
		public const string DownloadReportMessage = nameof(DownloadReportMessage);
		/// <summary>
		/// The Emulate members are distinct from the real scan and payment messages.
		/// </summary>
		public const string EmulateBarCodeScanning = nameof(EmulateBarCodeScanning);
		public const string EmulatePayingLastCardReaderOperation = nameof(EmulatePayingLastCardReaderOperation);
		public const string ExchangeLabelScanned = nameof(ExchangeLabelScanned);
		public const string GiftCarBarcodeScanned = nameof(GiftCarBarcodeScanned);
		public const string InventoryBarCodeScanned = nameof(InventoryBarCodeScanned);
		public const string InvoiceBarcodeScanned = nameof(InvoiceBarcodeScanned);
		public const string LocalAgentConnectAvaliable = nameof(LocalAgentConnectAvaliable);
		public const string LocalAgentToServerConnectionChanged = nameof(LocalAgentToServerConnectionChanged);
		public const string LoginOnBehalf = nameof(LoginOnBehalf);
		public const string OkCommandBarcodeScanned = nameof(OkCommandBarcodeScanned);
		public const string OpenFileOnAgentRequest = nameof(OpenFileOnAgentRequest);
		public const string OpenMediaItemMessage = nameof(OpenMediaItemMessage);
		public const string OutgoingExpenseCreated = nameof(OutgoingExpenseCreated);
		public const string OutgoingPaymentFileNotSaved = nameof(OutgoingPaymentFileNotSaved);
		public const string PaymentOptionBarcodeScanned = nameof(PaymentOptionBarcodeScanned);
		public const string PosSaleBarcodeScanned = nameof(PosSaleBarcodeScanned);
		/// <summary>
		/// Most print messages end in Message, while PrintOutgoingExpenseReceiptRequest ends in
		/// Request.
		/// </summary>
		public const string PrintInvoiceReceiptMessage = nameof(PrintInvoiceReceiptMessage);
		public const string PrintLabelDraftMessage = nameof(PrintLabelDraftMessage);
		public const string PrintLastReceiptMessage = nameof(PrintLastReceiptMessage);
		public const string PrintMediaItemMessage = nameof(PrintMediaItemMessage);
		public const string PrintOutgoingExpenseReceiptRequest = nameof(PrintOutgoingExpenseReceiptRequest);
		public const string PrintReportsMessage = nameof(PrintReportsMessage);
		public const string PrintShipmentLabelMessage = nameof(PrintShipmentLabelMessage);
		public const string ProductLocationScanned = nameof(ProductLocationScanned);
		public const string RefundCouponBarcodeScanned = nameof(RefundCouponBarcodeScanned);
		/// <summary>
		/// The Reprint values all end in Request and cover card reader receipts, invoices, sale
		/// documents, receipts, refunds and settlement status entries.
		/// </summary>
		public const string ReprintCardReaderOperationReceiptRequest = nameof(ReprintCardReaderOperationReceiptRequest);
		public const string ReprintSaleAsInvoiceRequest = nameof(ReprintSaleAsInvoiceRequest);
		public const string ReprintSaleDocumentRequest = nameof(ReprintSaleDocumentRequest);
		public const string ReprintSaleReceiptRequest = nameof(ReprintSaleReceiptRequest);
		public const string ReprintSaleRefundReceiptRequest = nameof(ReprintSaleRefundReceiptRequest);
		public const string ReprintSettlementCardReaderStatusEntriesRequest = nameof(ReprintSettlementCardReaderStatusEntriesRequest);
		public const string RequestUploadLogFile = nameof(RequestUploadLogFile);
		/// <summary>
		/// The literal text is "SaleCompletedOperationStart", so renaming the member keeps the
		/// message text. When tracing it, search for the literal, not the member name.
		/// </summary>
		public const string SaleCompleted = "SaleCompletedOperationStart";
		public const string SaleItemUpdated = nameof(SaleItemUpdated);
		public const string SaleLentOut = nameof(SaleLentOut);
		/// <summary>
		/// The literal "SaleMobilePayOperationUpdatedCreated" differs from the member name and
		/// contains the text of SaleMobilePayOperationUpdated, so a prefix or contains test on that
		/// value matches both.
		/// </summary>
		public const string SaleMobilePayOperationCreated = "SaleMobilePayOperationUpdatedCreated";
		public const string SaleMobilePayOperationUpdated = nameof(SaleMobilePayOperationUpdated);
		public const string SaleMovedToComposition = nameof(SaleMovedToComposition);
		public const string SaleRefundCompleted = nameof(SaleRefundCompleted);
		public const string SaleReserved = nameof(SaleReserved);
		public const string SalesOrderBarcodeScanned = nameof(SalesOrderBarcodeScanned);
		public const string SaleUpdatedFromClient = nameof(SaleUpdatedFromClient);
		/// <summary>
		/// A settlement card reader flow has Completed and Failed values, and status updates are a
		/// third value.
		/// </summary>
		public const string SettlementCardReaderFlowCompleted = nameof(SettlementCardReaderFlowCompleted);
		public const string SettlementCardReaderFlowFailed = nameof(SettlementCardReaderFlowFailed);
		public const string SettlementCardReaderStatusUpdated = nameof(SettlementCardReaderStatusUpdated);
		public const string SettlementPerformed = nameof(SettlementPerformed);
		public const string TimeTrackingCommandBarcodeScanned = nameof(TimeTrackingCommandBarcodeScanned);
		public const string UnknownBarCodeScanned = nameof(UnknownBarCodeScanned);
		/// <summary>
		/// The literal "UpdateAvailableMessage" is longer than the member name.
		/// </summary>
		public const string UpdateAvailable = "UpdateAvailableMessage";
		public const string VippsMerchantQrScanned = nameof(VippsMerchantQrScanned);
	}
}
