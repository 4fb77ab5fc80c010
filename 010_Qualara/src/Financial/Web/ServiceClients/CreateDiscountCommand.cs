/*
 * Command to create a discount on a level, returning an int. The amount, calculation kind,
 * discount kind, display name, system name and level id must all be set.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api.Commands;

using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;


#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CreateDiscountCommand :  ICommandWithResult<int>
    {
        public required PercentOrFixed Amount { get; set; }

        public required CalculationKind CalculationKind { get; set; }

        public required string DisplayName { get; set; }

        public required DiscountKind Kind { get; set; }

        public required int LevelId { get; set; }

        /// <summary>
        /// Starts empty, so a discount with no model updates still has a non-null list.
        /// </summary>
        public List<IModelUpdateContract<Discount>> ModelUpdates { get; set; } = new List<IModelUpdateContract<Discount>>();

        public required string SystemName { get; set; }
    }
}
