/*
 * Request with no fields that asks for the count of new release notes.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetUserNewReleaseNotesCountRequest : IRequest
    {
    }
}
