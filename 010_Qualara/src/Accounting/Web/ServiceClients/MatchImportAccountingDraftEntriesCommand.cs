/*
 * Command to match import accounting draft entries for one entity; it returns Unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;


namespace Qualara.Accounting.Web.ServiceClients
{
    public class MatchImportAccountingDraftEntriesCommand : ICommandWithResult<Core.Contract.Api.Response.Result.Unit>
    {
        /// <summary>
        /// AccountNumber and ThresholdInDays are Optional, so they can be left unset; only EntityId
        /// must be given.
        /// </summary>
        public Optional<int> AccountNumber { get; set; }
        public required int EntityId { get; set; }
        public Optional<int> ThresholdInDays { get; set; }
    }
}
