/*
 * Request for one template by its required numeric Id.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetTemplateRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
