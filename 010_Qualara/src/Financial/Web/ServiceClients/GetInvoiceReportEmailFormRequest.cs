/*
 * Request that carries a required SourceEntityId and an Optional LevelId, a type taken from the
 * ApplicationBuilder service clients namespace.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetInvoiceReportEmailFormRequest : IRequest
    {
        /// <summary>
        /// Optional, so it can be left unset while SourceEntityId is mandatory.
        /// </summary>
        public Optional<LevelId> LevelId { get; set; }
        public required int SourceEntityId { get; set; }
    }
}
