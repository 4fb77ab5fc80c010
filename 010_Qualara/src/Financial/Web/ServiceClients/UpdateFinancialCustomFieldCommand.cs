/*
 * Command that updates the financial custom field chosen by the required EntityId; its model
 * updates target the IDataField interface rather than a concrete class, and it returns Unit.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public class UpdateFinancialCustomFieldCommand : ICommandWithResult<Unit>
    {
        public required int EntityId { get; set; }

        public List<IModelUpdateContract<IDataField>> ModelUpdates { get; set; }

        /// <summary>
        /// ModelUpdates starts as an empty list.
        /// </summary>
        public UpdateFinancialCustomFieldCommand() : base()
        {
            ModelUpdates = new List<IModelUpdateContract<IDataField>>();
        }
    }
}
