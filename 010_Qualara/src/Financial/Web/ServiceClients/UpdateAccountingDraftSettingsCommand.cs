/*
 * Command for one accounting draft, given by required id, with an optional alternative appendix
 * number series system name; it returns Unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public class UpdateAccountingDraftSettingsCommand : ICommandWithResult<Unit>
    {
        public required int AccountingDraftId { get; set; }
        public Optional<string> AlternativeAppendixNumberSeriesSystemName { get; set; }
    }
}
