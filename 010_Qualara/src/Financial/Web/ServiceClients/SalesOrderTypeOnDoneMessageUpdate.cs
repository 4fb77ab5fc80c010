/*
 * Update contract for a sales order type's done message; its three Optional members match
 * SalesOrderTypeCommunicationSettings.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SalesOrderTypeOnDoneMessageUpdate : IModelUpdateContract<SalesOrderType>, IModelUpdate, IPolymorphicModel
    {
        public Optional<string?> EmailSubject { get; set; }

        public Optional<string?> Message { get; set; }

        public Optional<bool> ShouldShowCompleteDialog { get; set; }
    }
}
