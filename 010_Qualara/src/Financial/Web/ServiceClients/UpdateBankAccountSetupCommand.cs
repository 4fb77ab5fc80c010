/*
 * Command that updates the bank account setup chosen by the required EntityId by applying a list
 * of model updates, returning Unit.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public class UpdateBankAccountSetupCommand : ICommandWithResult<Unit>
    {
        public required int EntityId { get; set; }

        public List<IModelUpdateContract<BankAccountSetup>> ModelUpdates { get; set; }

        /// <summary>
        /// Starts ModelUpdates empty, so updates can be added directly after construction.
        /// </summary>
        public UpdateBankAccountSetupCommand() : base()
        {
            ModelUpdates = new List<IModelUpdateContract<BankAccountSetup>>();
        }
    }
}
