/*
 * Parameterless request for the actor message placeholders.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class GetActorMessagePlaceholdersRequest : IRequest
{
}
