/*
 * Count request with two Optional-wrapped filters: a published-state option and a list of notes
 * kinds.
 */
#nullable enable
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetApplicationNotesCountRequest : IRequest
    {
        public Optional<BoolFilterOptions> IsPublishedOptions { get; set; }

        public Optional<List<ApplicationNotesKind>> Kinds { get; set; }
    }
}
