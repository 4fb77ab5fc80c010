/*
 * Builds a help-center article link by joining a fixed base address, the language code and the
 * article id as path segments.
 */
namespace Qualara.Core.Help
{
    public class HelpArticleUrlBuilder
    {
        private const string BaseUrl = "https://support.helpcenter.example";

        public string Build(int docId, string languageCode) =>
            $"{BaseUrl}/{languageCode}/articles/{docId}";
    }
}
