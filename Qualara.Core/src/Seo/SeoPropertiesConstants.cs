/*
 * Exposes shared length limits of 400 each for SEO keywords, description and title as static
 * read-only fields.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Seo
{
    [PublicModel]
    public static class SeoPropertiesConstants
    {
        public static readonly int KeywordsMaxLength = 400;
        public static readonly int DescriptionMaxLength = 400;
        public static readonly int TitleMaxLength = 400;
    }
}
