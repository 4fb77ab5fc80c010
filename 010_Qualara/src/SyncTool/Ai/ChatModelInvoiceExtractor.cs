/*
 * Sends an invoice PDF to a chat model and turns the reply into invoice data. Extract
 * base64-encodes the PDF into a document block, places a fixed instruction after it in one user
 * message and blocks on the client call. It then hands the reply's joined text to Parse. Parse
 * cuts out the JSON object and deserializes it with lenient options.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;

namespace Qualara.SyncTool.Ai
{
    /// <summary>
    /// Reads an invoice PDF with a chat model: the PDF goes as a document block, the model answers
    /// with one JSON object in the shape of <see cref="AiInvoiceData"/>, which is parsed here.
    /// </summary>
    public sealed class ChatModelInvoiceExtractor : IAiInvoiceExtractor
    {
        /// <summary>
        /// These are lenient settings so a slightly loose model answer still parses. Property names
        /// match regardless of case, numbers quoted as strings such as "12.50" are read as numbers,
        /// and comments and trailing commas are tolerated.
        /// </summary>
        private static readonly JsonSerializerOptions JsonOptions = new()
        {
            PropertyNameCaseInsensitive = true,
            NumberHandling = JsonNumberHandling.AllowReadingFromString,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
        };

        /// <summary>
        /// A value only lands in the result when the name listed here matches a property of
        /// AiInvoiceData, so renaming one side alone leaves that field unset.
        /// </summary>
        internal const string SystemPrompt =
            "You read supplier invoices. Answer with exactly one JSON object and nothing else, with these properties " +
            "(omit or set null what the document does not state; amounts are plain numbers with '.' as decimal separator; " +
            "dates as yyyy-MM-dd):\n" +
            "DocumentType (one of: invoice, credit_note, reminder, statement, other), SupplierInvoiceNumber, Subject, Currency " +
            "(ISO code), CreditMode, PaymentTerms, PaymentMethod, PaymentIdentifier (FIK / OCR / bank reference), ForwardInvoiceTo, " +
            "ForwardCustomerReference, InvoiceDate, PaymentDueDate, DeliveryDate, ExpectedTotalBeforeVat, VatAmount, ExpectedTotal, " +
            "Discount, ShippingCost, ShippingCostQuantity, ShippingCostText, MarketingCost, MarketingCostQuantity, MarketingCostText, " +
            "EnvironmentalFee, EnvironmentalFeeQuantity, EnvironmentalFeeText, ExpressFee, ExpressFeeQuantity, ExpressFeeText, " +
            "AdditionalFee, Lines (array of objects with Identifier, GlobalTradeNumber, Description, Quantity, UnitPrice, NetPrice, " +
            "ItemAmount, SerialNumber). Fees are not lines.";

        private readonly IChatModelClient _client;

        public ChatModelInvoiceExtractor(IChatModelClient client, string providerName)
        {
            _client = client ?? throw new ArgumentNullException(nameof(client));
            ProviderName = providerName;
        }

        public bool IsConfigured => _client.IsConfigured;

        public string ProviderName { get; }

        public AiInvoiceData Extract(byte[] pdfBytes, CancellationToken cancellationToken)
        {
            // Null or zero-length input is rejected before any request is made.
            if (pdfBytes == null || pdfBytes.Length == 0)
            {
                throw new ArgumentException("The PDF is empty.", nameof(pdfBytes));
            }

            // The document is not marked for prompt caching. The instruction text follows it in
            // the same user message.
            var message = ChatMessage.FromBlocks(ChatRole.User,
            [
                ChatContentBlock.Document(Convert.ToBase64String(pdfBytes), "application/pdf", "invoice.pdf", false),
                ChatContentBlock.TextBlock("Extract the invoice as the JSON object described."),
            ]);
            // The call passes no tools and a single message. GetAwaiter().GetResult() blocks the
            // calling thread and rethrows a failure as itself rather than wrapped in an
            // AggregateException.
            var response = _client.CreateMessageAsync(SystemPrompt, [message], [], cancellationToken).GetAwaiter().GetResult();
            return Parse(response.JoinedText());
        }

        /// <summary>
        /// The JSON object in <paramref name="text"/> (a code fence or words around it are skipped) as invoice data;
        /// <see cref="AiInvoiceData.RawJson"/> keeps the object as received.
        /// </summary>
        public static AiInvoiceData Parse(string text)
        {
            // The object runs from the first '{' to the last '}'. For "```json\n{...}\n```" the
            // start is index 8, so the fence is dropped. A null text gives -1 for both ends and
            // throws.
            var start = text?.IndexOf('{') ?? -1;
            var end = text?.LastIndexOf('}') ?? -1;
            if (start < 0 || end <= start)
            {
                throw new InvalidOperationException("The AI invoice extractor answered without a JSON object.");
            }
            // The length end - start + 1 keeps both braces.
            var json = text.Substring(start, end - start + 1);
            // Text between the braces that is not valid JSON makes the deserializer throw a
            // JsonException, not the InvalidOperationException above.
            var data = JsonSerializer.Deserialize<AiInvoiceData>(json, JsonOptions) ?? new AiInvoiceData();
            // Callers can rely on Lines never being null.
            data.Lines ??= new();
            data.RawJson = json;
            return data;
        }
    }
}
