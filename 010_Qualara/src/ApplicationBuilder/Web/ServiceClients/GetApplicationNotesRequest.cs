/*
 * Request for one application notes item by its required Id.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetApplicationNotesRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
