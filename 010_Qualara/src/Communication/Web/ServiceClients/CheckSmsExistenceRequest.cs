/*
 * Request checking SMS existence for one actor and a required entity relation.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class CheckSmsExistenceRequest : IRequest
{
	public required int ActorId { get; set; }

	public required SmsEntityRelation EntityRelation { get; set; }
}
