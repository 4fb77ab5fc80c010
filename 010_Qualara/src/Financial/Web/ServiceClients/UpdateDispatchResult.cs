/*
 * Outcome of a dispatch update: a result code plus an optional duplicate-check result.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class UpdateDispatchResult
    {
        public CheckFinancialEntityDuplicatesResult? CheckDuplicatesResult { get; set; }

        public UpdateDispatchResultCode Code { get; set; }
    }
}
