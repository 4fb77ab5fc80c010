/*
 * Describes a partial address change, one Optional member per address part. Implementing both
 * contracts lets it go in the CalendarTaskEntity ModelUpdates lists of CreateTaskCommand and
 * CloneTaskCommand.
 */
using Qualara.Core.Contract.Api.Addresses;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api;

namespace Qualara.Scheduling.Web.ServiceClients;

public class ChangeCalendarTaskAddressModelUpdate
    : IModelUpdateContract<IEntityWithAddress>, IModelUpdateContract<CalendarTaskEntity>
{
    public Optional<string> AdditionalDetails { get; set; }

    public Optional<string> AddressLine1 { get; set; }

    public Optional<string> AddressLine2 { get; set; }

    /// <summary>
    /// This is the only required member that is not Optional, so every object initializer must give
    /// an address type.
    /// </summary>
    public required int AddressTypeId { get; set; }

    public Optional<string> Country { get; set; }

    public Optional<string> PostalCode { get; set; }

    public Optional<string> PostalDistrict { get; set; }

    public Optional<string> Region { get; set; }
}
