/*
 * Update contract for a sales order's on-done message: email subject, message text and a skip
 * flag, each wrapped in Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SalesOrderOnDoneMessageUpdate : IModelUpdateContract<SalesOrder>, IModelUpdate, IPolymorphicModel
    {
        public Optional<string?> EmailSubject { get; set; }

        public Optional<string?> Message { get; set; }

        public Optional<bool> Skip { get; set; }
    }
}
