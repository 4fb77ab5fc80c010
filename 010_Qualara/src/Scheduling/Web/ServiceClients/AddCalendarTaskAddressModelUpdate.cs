/*
 * Model update that carries a new address for a calendar task and is declared for both
 * IEntityWithAddress and CalendarTaskEntity.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Addresses;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Scheduling.Web.ServiceClients;

public class AddCalendarTaskAddressModelUpdate : IModelUpdateContract<IEntityWithAddress>,
    IModelUpdateContract<CalendarTaskEntity>
{
    /// <summary>
    /// The four Optional fields may stay unset, while the required ones must be given at
    /// initialization.
    /// </summary>
    public Optional<string> AdditionalDetails { get; set; }
    public required string AddressLine1 { get; set; }
    public Optional<string> AddressLine2 { get; set; }
    public required int AddressTypeId { get; set; }

    public Optional<string> Country { get; set; }
    public required string PostalCode { get; set; }
    public Optional<string> PostalDistrict { get; set; }
    public Optional<string> Region { get; set; }
}
