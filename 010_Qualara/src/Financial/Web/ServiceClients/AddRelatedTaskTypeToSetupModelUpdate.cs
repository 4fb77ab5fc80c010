/*
 * SalesOrderTaskTypeSetup update carrying one required related task type id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddRelatedTaskTypeToSetupModelUpdate : IModelUpdateContract<SalesOrderTaskTypeSetup>
    {
        public required int RelatedTaskTypeId { get; set; }
    }
}
