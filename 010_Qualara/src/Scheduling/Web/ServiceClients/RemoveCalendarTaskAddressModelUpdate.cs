/*
 * Model update carrying one required address id. It is declared as an IModelUpdateContract for
 * both IEntityWithAddress and CalendarTaskEntity.
 */
using Qualara.Core.Contract.Api.Addresses;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class RemoveCalendarTaskAddressModelUpdate : IModelUpdateContract<IEntityWithAddress>, IModelUpdateContract<CalendarTaskEntity>
    {
        public required int AddressId { get; set; }
    }
}
