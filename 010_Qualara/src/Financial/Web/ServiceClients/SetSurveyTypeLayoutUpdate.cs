/*
 * Model update for a SurveyType layout. It requires the list of question positions, while
 * RichTextPositions is an Optional whose inner list may itself be null.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SetSurveyTypeLayoutUpdate : IModelUpdateContract<SurveyType>
    {
        public required IList<SurveyLayoutQuestionPositionSource> QuestionPositions { get; set; }
        public Optional<IList<SurveyLayoutRichTextPositionSource>?> RichTextPositions { get; set; }
    }
}
