/*
 * Pairs a SurveyItemPosition with a question Guid; an object initializer must set both.
 */
using System;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SurveyLayoutQuestionPositionSource
    {
        public required SurveyItemPosition Position { get; set; }
        public required Guid QuestionUuid { get; set; }
    }
}
