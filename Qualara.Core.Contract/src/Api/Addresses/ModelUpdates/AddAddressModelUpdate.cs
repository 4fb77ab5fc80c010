/*
 * Carries the data for adding an address to an entity with addresses: AddressLine1 and PostalCode
 * must be set when the object is created, and the other text fields are Optional.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Core.Contract.Api.Addresses.ModelUpdates;

public class AddAddressModelUpdate : IAddAddressModelUpdate, IModelUpdateContract<IEntityWithAddress>
{
    /// <summary>
    /// A plain int rather than Optional, so if it is never assigned it reads as 0.
    /// </summary>
    public int AddressTypeId { get; set; }
    public required string AddressLine1 { get; set; }
    public Optional<string> AddressLine2 { get; set; }
    public required string PostalCode { get; set; }
    public Optional<string> PostalDistrict { get; set; }
    public Optional<string> Country { get; set; }
    public Optional<string> Region { get; set; }
    
    public Optional<string> AdditionalDetails { get; set; }
}
