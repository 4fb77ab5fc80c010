/*
 * Contract for five core postal fields of an address, implemented by Address, which adds further
 * optional fields.
 */
namespace Qualara.Core.Contract.Api.Addresses;

public interface IAddress
{
    string AddressLine1 { get; set; }
    string AddressLine2 { get; set; }
    string PostalCode { get; set; }
    string PostalDistrict { get; set; }
    string Country { get; set; }
}
