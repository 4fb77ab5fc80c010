/*
 * Asks for the display model of one application notes item, given its required id.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetApplicationNotesDisplayModelRequest : IRequest
    {
        public required int ApplicationNotesId { get; set; }
    }
}
