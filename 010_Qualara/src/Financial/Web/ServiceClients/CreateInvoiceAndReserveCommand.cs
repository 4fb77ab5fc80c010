/*
 * Command to create an invoice, returning an int. It has the same members as CreateInvoiceCommand
 * plus an optional MarkHistorical flag. No member is marked required. Changes go in ModelUpdates,
 * typed as updates on an InvoiceModificationContext.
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
    public class CreateInvoiceAndReserveCommand :  ICommandWithResult<int>
    {
        public Optional<FinancialEntityConvertSourceModel> ConvertSource { get; set; }

        public Optional<string> ExternalCreatedBy { get; set; }

        public Optional<bool> MarkHistorical { get; set; }

        /// <summary>
        /// Starts as an empty list, so a command with no updates still has a non-null list.
        /// </summary>
        public List<IModelUpdateContract<InvoiceModificationContext>> ModelUpdates { get; set; } = new List<IModelUpdateContract<InvoiceModificationContext>>();

        public Optional<int> NumericIdentifier { get; set; }

        public Optional<OperatorDescriptor> Operator { get; set; }

        public Optional<int> OrganizationalUnitId { get; set; }

        /// <summary>
        /// Wraps a nullable id, so null is a value it can carry.
        /// </summary>
        public Optional<int?> OriginalInvoiceId { get; set; }

        public Optional<bool> SkipAutomaticDispatching { get; set; }

        public Optional<Guid> UniqueId { get; set; }

        public Optional<bool> UseOriginalAppendix { get; set; }
    }
}
