/*
 * Builds an invoice extractor from a provider name. A blank name defaults to Claude; otherwise the
 * name is trimmed and "Claude" or "Anthropic" match in any case, and both give a chat-model
 * extractor tagged with ProviderClaude. Any other name throws NotSupportedException.
 */
namespace Qualara.SyncTool.Ai
{
    public static class AiInvoiceExtractorFactory
    {
        public const string ProviderClaude = "Claude";
        public const string DefaultClaudeModel = "claude-sonnet-4-6";

        /// <summary>
        /// One client shared by every extractor this factory creates, with a five-minute timeout
        /// for long responses.
        /// </summary>
        private static readonly HttpClient SharedHttpClient = new HttpClient
        {
            Timeout = TimeSpan.FromMinutes(5)
        };

        public static IAiInvoiceExtractor Create(string provider, string apiKey, string model, int maxTokens = 16000)
        {
            provider = string.IsNullOrWhiteSpace(provider) ? ProviderClaude : provider.Trim();
            switch (provider.ToUpperInvariant())
            {
                case "CLAUDE":
                case "ANTHROPIC":
                {
                    // A blank model falls back to DefaultClaudeModel, and maxTokens defaults to
                    // 16000.
                    var chatClient = new AnthropicChatClient(
                        SharedHttpClient,
                        apiKey,
                        string.IsNullOrWhiteSpace(model) ? DefaultClaudeModel : model,
                        maxTokens: maxTokens);
                    return new ChatModelInvoiceExtractor(chatClient, ProviderClaude);
                }
                default:
                    throw new NotSupportedException(
                        $"AI invoice provider '{provider}' is not supported. Supported: {ProviderClaude}.");
            }
        }
    }
}
