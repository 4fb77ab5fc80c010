/*
 * Request for one localizable caption by its required Id.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetLocalizableCaptionRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
