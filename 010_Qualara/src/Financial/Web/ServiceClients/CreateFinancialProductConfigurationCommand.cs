/*
 * Command to create a financial product configuration for a required product id, returning a
 * CreateResult.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api.Commands;

using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;


#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CreateFinancialProductConfigurationCommand :  ICommandWithResult<CreateResult>
    {
        /// <summary>
        /// Starts empty, so model updates can be added without creating the list.
        /// </summary>
        public List<IModelUpdateContract<FinancialProductConfiguration>> ModelUpdates { get; set; } = new List<IModelUpdateContract<FinancialProductConfiguration>>();

        public required int ProductId { get; set; }
    }
}
