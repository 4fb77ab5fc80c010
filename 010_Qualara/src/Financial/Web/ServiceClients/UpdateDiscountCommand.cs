/*
 * Command that updates the discount chosen by the required EntityId; an UpdateDiscountModelUpdate
 * can be one entry of ModelUpdates.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public class UpdateDiscountCommand : ICommandWithResult<Unit>
    {
        public required int EntityId { get; set; }
        public List<IModelUpdateContract<Discount>> ModelUpdates { get; set; }

        /// <summary>
        /// ModelUpdates starts as an empty list.
        /// </summary>
        public UpdateDiscountCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<Discount>>();
        }
    }
}
