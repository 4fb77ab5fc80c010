using System.Threading;

namespace Qualara.SyncTool.Ai
{
    /// <summary>
    /// Extracts invoice data from a PDF document.
    /// </summary>
    public interface IAiInvoiceExtractor
    {
        /// <summary>
        /// Check IsConfigured before calling Extract.
        /// </summary>
        bool IsConfigured { get; }

        string ProviderName { get; }

        /// <summary>
        /// Takes the raw PDF bytes.
        /// </summary>
        AiInvoiceData Extract(byte[] pdfBytes, CancellationToken cancellationToken);
    }
}
