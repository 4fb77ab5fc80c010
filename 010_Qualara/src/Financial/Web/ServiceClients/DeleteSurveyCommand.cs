/*
 * Request to delete one survey, identified only by its id.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class DeleteSurveyCommand : ICommand
{
    public required int SurveyId { get; set; }
}
