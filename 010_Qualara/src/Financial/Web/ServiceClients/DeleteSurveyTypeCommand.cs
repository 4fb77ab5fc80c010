/*
 * Request to delete a survey type by id, alongside a result type that holds a mark-as-deleted
 * outcome code.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class DeleteSurveyTypeCommand : ICommand
{
    public required int SurveyTypeId { get; set; }
}

public class DeleteSurveyTypeResult
{
    public MarkAsDeletedResultCode ResultCode { get; set; }
}
