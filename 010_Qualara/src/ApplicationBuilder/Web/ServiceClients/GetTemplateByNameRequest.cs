/*
 * Looks up one template by its required Name string.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetTemplateByNameRequest : IRequest
    {
        public required string Name { get; set; }
    }
}
