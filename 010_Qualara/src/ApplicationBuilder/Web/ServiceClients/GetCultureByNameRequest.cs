/*
 * Looks up one culture by its required CultureName string.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetCultureByNameRequest : IRequest
    {
        public required string CultureName { get; set; }
    }
}
