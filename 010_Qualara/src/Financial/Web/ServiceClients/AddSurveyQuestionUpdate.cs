/*
 * SurveyType update adding a question by EAV field id; the mandatory flag and Uuid are wrapped in
 * Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddSurveyQuestionUpdate : IModelUpdateContract<SurveyType>
    {
        public required int EavFieldId { get; set; }
        public Optional<bool> IsMandatory { get; set; }
        public Optional<Guid> Uuid { get; set; }
    }
}
