using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Addresses;
using Qualara.Core.Contract.Api.Addresses.ModelUpdates;
using Qualara.Financial.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.CustomerDeliveryAddressesImportAction;

/// <summary>
/// One delivery address row of an import.
/// </summary>
public sealed record DeliveryAddress(
    string? Code,
    string? Name,
    string AddressLine1,
    string? AddressLine2,
    string? ZipCode,
    string? City,
    string? Country
)
{
    // Used when a row has no postal code.
    public const string MissingPostalCode = "0000";

    /// <summary>
    /// Both the delivery detail text and the financial display name are cut to this length.
    /// </summary>
    public const int MaxAdditionalDetailsLength = 70;

    /// <summary>
    /// Turns a row into an address, or null when it has no address line. The second address line moves up
    /// when the first one is empty.
    /// </summary>
    public static DeliveryAddress? FromRow(
        string? code, string? name, string? addressLine1, string? addressLine2,
        string? zipCode, string? city, string? country)
    {
        var firstLine = Clean(addressLine1);
        var secondLine = Clean(addressLine2);

        // With no first line, the second line becomes the first, so an address never starts with
        // an empty line.
        if (firstLine is null)
        {
            firstLine = secondLine;
            secondLine = null;
        }

        if (firstLine is null)
        {
            // Rows with no address line in either field yield no address at all.
            return null;
        }

        return new DeliveryAddress(Clean(code), Clean(name), firstLine, secondLine, Clean(zipCode) ?? MissingPostalCode, Clean(city),
            Clean(country));
    }

    /// <summary>
    /// The name and the code, cut to <see cref="MaxAdditionalDetailsLength" />.
    /// </summary>
    public string? AdditionalDetails
    {
        get
        {
            // Name "Main" and code "A2" give "Main (A2)"; with only one of them, that one alone;
            // with neither, null.
            var details = Name is not null && Code is not null ? $"{Name} ({Code})" : Name ?? Code;

            // Cut from the start, so a long name can push the code out of the 70 characters.
            return details is { Length: > MaxAdditionalDetailsLength } ? details[..MaxAdditionalDetailsLength] : details;
        }
    }

    public AddAddressModelUpdate ToModelUpdate(int deliveryAddressTypeId) => new()
    {
        AddressTypeId = deliveryAddressTypeId,
        AddressLine1 = AddressLine1,
        AddressLine2 = AddressLine2.ToOptional(),
        PostalCode = ZipCode!,
        PostalDistrict = City.ToOptional(),
        Country = Country.ToOptional(),
        AdditionalDetails = AdditionalDetails.ToOptional()
    };

    public CreateActorFinancialAddressCommand ToFinancialAddressCommand(int actorId)
    {
        var command = new CreateActorFinancialAddressCommand
        {
            ActorId = actorId,
            AddressLine1 = AddressLine1,
            AddressLine2 = AddressLine2.ToOptional(),
            PostalCode = ZipCode!,
            PostalDistrict = City.ToOptional(),
            Country = Country.ToOptional()
        };

        // The display name is only set through a model update, and only when there is one.
        if (AdditionalDetails is not null)
        {
            command.ModelUpdates.Add(new ChangeActorFinancialAddressModelUpdate
            {
                DisplayName = AdditionalDetails.ToOptional()
            });
        }

        return command;
    }

    public override string ToString() => string.Join(", ",
        new[] { AddressLine1, AddressLine2, $"{ZipCode} {City}".Trim(), Country }.Where(it => !string.IsNullOrEmpty(it)));

    /// <summary>
    /// Whether the existing address has the same address lines, postal code and country.
    /// </summary>
    public bool IsSameAs(Qualara.Core.Contract.Api.Addresses.Address address) =>
        IsSameAs(address.AddressLine1, address.AddressLine2, address.PostalCode, address.Country);

    /// <summary>
    /// Whether the financial address has the same address lines, postal code and country.
    /// </summary>
    public bool IsSameAs(ActorFinancialAddress address) =>
        IsSameAs(address.AddressLine1, address.AddressLine2, address.PostalCode, address.Country);

    /// <summary>
    /// Whether the other address is the same as this one, regardless of the code.
    /// </summary>
    public bool IsSameAs(DeliveryAddress other) =>
        IsSameAs(other.AddressLine1, other.AddressLine2, other.ZipCode, other.Country);

    /// <summary>
    /// All fields compare trimmed and case-insensitively, blank equal to null; a country missing on
    /// either side matches any country.
    /// </summary>
    private bool IsSameAs(string? addressLine1, string? addressLine2, string? postalCode, string? country) =>
        SameText(AddressLine1, addressLine1) && SameText(AddressLine2, addressLine2) && SameText(ZipCode, postalCode) &&
        (Clean(Country) is null || Clean(country) is null || SameText(Country, country));

    public static bool IsDelivery(Qualara.Core.Contract.Api.Addresses.Address address) =>
        string.Equals(address.AddressType?.SystemName, "Delivery", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// The customer identifier combined with the row code (see
    /// <see cref="CustomerDeliveryAddressesImportAction.GetUiIdentifierFormatted(System.Data.DataRow)" />).
    /// </summary>
    public static string RowKey(string customerIdentifier, string? code) => $"{customerIdentifier}@{code?.Trim().ToUpper()}";

    private static bool SameText(string? x, string? y) =>
        string.Equals(Clean(x) ?? "", Clean(y) ?? "", StringComparison.OrdinalIgnoreCase);

    private static string? Clean(string? value) => string.IsNullOrWhiteSpace(value) ? null : value.Trim();
}
