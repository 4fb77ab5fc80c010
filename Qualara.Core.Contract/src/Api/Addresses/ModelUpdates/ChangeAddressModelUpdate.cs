/*
 * Carries a partial change to an existing address: each text field is Optional, so a change can
 * set only the fields it touches, while AddressTypeId is always present.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Core.Contract.Api.Addresses.ModelUpdates;

public class ChangeAddressModelUpdate : IChangeAddressModelUpdate, IModelUpdateContract<IEntityWithAddress>
{
    public int AddressTypeId { get; set; }

    /// <summary>
    /// Unlike the add update, AddressLine1 and PostalCode are Optional here, so they need not be
    /// sent.
    /// </summary>
    public Optional<string> AddressLine1 { get; set; }

    public Optional<string> AddressLine2 { get; set; }

    public Optional<string> PostalCode { get; set; }
    
    public Optional<string> PostalDistrict { get; set; }
    
    public Optional<string> Country { get; set; }

    public Optional<string> Region { get; set; }

    public Optional<string> AdditionalDetails { get; set; }
}
