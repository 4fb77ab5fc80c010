/*
 * Carries a required Guid as an update contract for the SurveyType model.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class RemoveSurveyQuestionUpdate : IModelUpdateContract<SurveyType>
{
    public required Guid Uuid { get; set; }
}
