/*
 * Request asking whether communication data exists for one required related entity id, with an
 * Optional array of existence kinds to check.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class CheckCommunicationDataExistenceRequest : IRequest
{
	public Optional<CommunicationDataExistenceKind[]> RelatedEntitiesToCheck { get; set; }

	public required int RelatedEntityId { get; set; }
}
