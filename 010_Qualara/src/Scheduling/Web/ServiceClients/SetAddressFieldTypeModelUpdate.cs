/*
 * Model update on IDataField that carries the required id of an address type.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.EavFields.Entities;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class SetAddressFieldTypeModelUpdate : IModelUpdateContract<IDataField>
    {
        public required int AddressTypeId { get; set; }
    }
}
