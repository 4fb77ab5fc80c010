/*
 * Plural form of the report email form request: it takes a required read-only list of entity ids
 * and an Optional LevelId.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetInvoiceReportEmailFormsRequest : IRequest
    {
        /// <summary>
        /// IReadOnlyList, so the request exposes no members for changing the list through this
        /// property.
        /// </summary>
        public required IReadOnlyList<int> EntityIds { get; set; }

        public Optional<LevelId> LevelId { get; set; }
    }
}
