using Qualara.Core.Contract.Api.Attributes;
using Newtonsoft.Json;

namespace Qualara.Core.Contract.Api.Addresses;

[PublicModel]
public class Address : IDomainEntity, IAddress
{
    // We call the property "Id" because the Refit generated code expects that on complex route params.
    // So GetAddressRequest { AddressId.Id = 42 } will use the path fragment {Id} instead of {AddressId} because of that.
    public int Id { get; set; }
    public string AddressLine1 { get; set; }
    public string? AddressLine2 { get; set; }
    public string PostalCode { get; set; }
    public string? PostalDistrict { get; set; }
    public string? Region { get; set; }
    public string? AdditionalDetails { get; set; }
    public string? Country { get; set; }

    /// <summary>
    /// Kept out of JSON. Clients see the type through AddressType instead of the raw foreign key.
    /// </summary>
    [JsonIgnore]
    public int AddressTypeId { get; set; }

    public AddressType AddressType { get; set; }
    
    /// <summary>
    /// The owner link is server-side only and is never serialized to API clients.
    /// </summary>
    [JsonIgnore]
    public virtual int OwnerId { get; set; }
    
    [JsonIgnore]
    public IEntityWithAddress? Owner { get; set; }

    /// <summary>
    /// Coordinates are set only inside this class and are excluded from the JSON contract.
    /// </summary>
    [JsonIgnore]
    public double? Latitude { get; private set; }

    [JsonIgnore]
    public double? Longitude { get; private set; }
}
