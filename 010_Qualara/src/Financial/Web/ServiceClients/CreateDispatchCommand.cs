/*
 * Command to create a dispatch, returning a CreateDispatchResult. No member is marked required, so
 * an empty initializer compiles.
 */
using System;
using System.Collections.Generic;

using Qualara.Core.Contract.Api.Commands;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;


#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CreateDispatchCommand :  ICommandWithResult<CreateDispatchResult>
    {
        public Optional<int> InvoiceId { get; set; }

        /// <summary>
        /// Holds updates on Dispatch, such as CreateDispatchItemModelUpdate items, and starts as an
        /// empty list.
        /// </summary>
        public List<IModelUpdateContract<Dispatch>> ModelUpdates { get; set; } = new List<IModelUpdateContract<Dispatch>>();

        public Optional<OperatorDescriptor> Operator { get; set; }

        public Optional<int> OrganizationalUnitId { get; set; }

        public Optional<Guid> UniqueId { get; set; }
    }
}
