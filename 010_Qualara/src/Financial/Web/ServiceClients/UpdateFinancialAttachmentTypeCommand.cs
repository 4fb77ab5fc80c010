/*
 * Command that updates the financial attachment type chosen by the required EntityId by applying a
 * list of model updates, returning Unit.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public class UpdateFinancialAttachmentTypeCommand : ICommandWithResult<Unit>
    {
        public required int EntityId { get; set; }

        public List<IModelUpdateContract<FinancialAttachmentType>> ModelUpdates { get; set; }

        /// <summary>
        /// ModelUpdates starts empty, so a command built without updates still carries a list.
        /// </summary>
        public UpdateFinancialAttachmentTypeCommand() : base()
        {
            ModelUpdates = new List<IModelUpdateContract<FinancialAttachmentType>>();
        }
    }
}
