/*
 * Pairs a SurveyItemPosition with rich text; an object initializer must set both.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class SurveyLayoutRichTextPositionSource
    {
        public required SurveyItemPosition Position { get; set; }
        public required string RichText { get; set; }
    }
}
