/*
 * Request for one menu layout by its required Id.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetMenuLayoutRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
