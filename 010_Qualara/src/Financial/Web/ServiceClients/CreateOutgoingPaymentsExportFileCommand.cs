/*
 * Command, with no typed result, to create an export file of outgoing payments for a required
 * agent profile in a required mode.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    using System.Collections.Generic;
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Commands;

    #region source file itself
    public class CreateOutgoingPaymentsExportFileCommand : ICommand
    {
        public required int AgentProfileId
        {
            get;
            set;
        }

        public required CreateOutgoingPaymentsExportFileCommandMode CommandMode
        {
            get;
            set;
        }

        /// <summary>
        /// Optional and not required, so the command can be built without naming any payment ids.
        /// </summary>
        public Optional<List<int>> OutgoingPaymentIds
        {
            get;
            set;
        }
    }
    #endregion
}
