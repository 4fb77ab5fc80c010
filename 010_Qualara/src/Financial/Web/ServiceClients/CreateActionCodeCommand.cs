/*
 * Command to create an action code, returning a CreateResult. The display and system names,
 * account mode and number, VAT exemption and cost price use must all be set.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api.Commands;

using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;


#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CreateActionCodeCommand :  ICommandWithResult<CreateResult>
    {
        public required ActionCodeAccountMode AccountMode { get; set; }

        /// <summary>
        /// Required yet nullable, so the initializer must assign it, but null is accepted.
        /// </summary>
        public required int? AccountNumber { get; set; }

        public required string DisplayName { get; set; }

        public required bool ExemptVat { get; set; }

        /// <summary>
        /// Starts empty, so updates can be added without creating the list.
        /// </summary>
        public List<IModelUpdateContract<ActionCode>> ModelUpdates { get; set; } = new List<IModelUpdateContract<ActionCode>>();

        public required string SystemName { get; set; }

        public required bool UseCostPrice { get; set; }
    }
}
