namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Code as a result of MediaItem export as an AccountingAppendixAttachment to E-conomic.
    /// </summary>
    public enum ExportMediaItemAsAppendixAttachmentToEconomicResultCode
    {
        /// <summary>
        /// Success is 1. The remaining values name the step at which the export stopped.
        /// </summary>
        Success = 1,
        MediaItemNotExists,
        AppendixNotExists,
        AppendixNotExported,
        ExportNotSupportedBySettings,
        FileExtensionNotSupported,
        EconomicIntegrationError
    }
}
