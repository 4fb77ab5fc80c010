using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Financial.Web.ServiceClients
{

    /// <summary>
    /// Command that processes incoming EAN requisition.
    /// </summary>
    public class ProcessIncomingEanRequisitionCommand
        : ICommandWithResult<ProcessIncomingEanRequisitionResult>
    {

        /// <summary>
        /// Requisition identifier.
        /// </summary>
        public required int RequisitionId { get; set; }

    }

}
