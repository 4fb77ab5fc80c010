/*
 * Request for the defined text snippet levels; it carries no fields.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class GetTextSnippetDefinedLevelsRequest : IRequest
{
}
