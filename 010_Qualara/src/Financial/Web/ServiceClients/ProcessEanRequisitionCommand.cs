using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Financial.Web.ServiceClients
{

    /// <summary>
    /// Command that processes EAN requisition.
    /// </summary>
    public class ProcessEanRequisitionCommand
        : ICommandWithResult<ProcessEanRequisitionResult>
    {

        /// <summary>
        /// Requisition identifier.
        /// </summary>
        public required int RequisitionId { get; set; }

    }

}
