/*
 * Request for creating a survey type. ModelUpdates is required here and has no default list, so
 * callers must supply one.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial class CreateSurveyTypeCommand : ICommand
    {
        public required string DisplayName { get; set; }

        public required IList<IModelUpdateContract<SurveyType>> ModelUpdates { get; set; }

        public required string SystemName { get; set; }
    }
}
