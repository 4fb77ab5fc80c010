using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetGeneratedDemoReceiptResult
    {
        /// <summary>
        /// ErrorMessage holds the error text; read it together with GenerationResultKind.
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// GenerationResultKind tells whether ReceiptText holds a usable receipt.
        /// </summary>
        public GenerationResultKind GenerationResultKind{ get; set; }

        public string ReceiptText { get; set; }

        /// <summary>
        /// For fixed receipt printer settings. Width in number of char positions.
        /// </summary>
        public int WidthInChars { get; set; }
    }
}
