/*
 * Changes one question of a SurveyType, selected by the required Guid Uuid, with an Optional field
 * id and mandatory flag.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using System;

namespace Qualara.Financial.Web.ServiceClients
{
    public class ChangeSurveyQuestionUpdate : IModelUpdateContract<SurveyType>
    {
        public Optional<int> EavFieldId { get; set; }

        public Optional<bool> IsMandatory { get; set; }

        public required Guid Uuid { get; set; }
    }
}
