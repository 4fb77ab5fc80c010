/*
 * Reads, edits and deletes a customer's stored postal addresses through the financial address
 * service client. Each operation runs inside the register session's CallAsync, resolving the
 * client from the supplied container and passing the method's name to the call. Responses are
 * unwrapped with UnwrapValue, and service records are mapped to and from the CustomerAddress
 * record.
 */
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Financial.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>A postal address the system stores against a customer.</summary>
public sealed record CustomerAddress(
    int Id,
    string Name,
    string Line1,
    string? Line2,
    string PostalCode,
    string? District,
    string? Country);

/// <summary>
/// The system's postal-address registry: list a customer's addresses, edit one in place, delete one.
/// </summary>
public sealed class CustomerAddresses
{
    // ListAsync's cap on the number of addresses fetched for one customer.
    private const int MaxListed = 100;

    private readonly RegisterAccess _access;

    public CustomerAddresses(RegisterAccess access) => _access = access;

    /// <summary>
    /// Fetches only the first page of up to MaxListed addresses for the one customer id, so any
    /// addresses beyond that are not returned.
    /// </summary>
    public async Task<IReadOnlyList<CustomerAddress>> ListAsync(int customerId) => await _access.Session.CallAsync(async clients =>
    {
        var response = await clients.Resolve<IActorFinancialAddressApiServiceAsyncClient>().GetActorFinancialAddressPageAsync(
            new GetActorFinancialAddressPageRequest
            {
                ActorIds = Optional.ToOptional(new[] { customerId }),
                Offset = 0,
                Count = MaxListed,
            });
        // A missing first line or postal code becomes an empty string, while the second line,
        // district and country stay null.
        return response.UnwrapValue().Entries.Select(it => new CustomerAddress(
            it.Id,
            it.DisplayName, it.AddressLine1 ?? "", it.AddressLine2, it.PostalCode ?? "", it.PostalDistrict, it.Country)).ToList();
    }, nameof(ListAsync));

    public Task UpdateAsync(CustomerAddress address) => _access.Session.CallAsync(async clients =>
    {
        // Every field is sent on every call; a blank optional field is sent as empty.
        var result = await clients.Resolve<IActorFinancialAddressApiServiceAsyncClient>().UpdateActorFinancialAddressAsync(
            new UpdateActorFinancialAddressCommand
            {
                EntityId = address.Id,
                ModelUpdates =
                [
                    new ChangeActorFinancialAddressModelUpdate
                    {
                        // The name and the optional fields pass through Blank, so a
                        // whitespace-only value goes out as null, while Line1 and PostalCode are
                        // only trimmed.
                        DisplayName = Optional.ToOptional(Blank(address.Name)),
                        AddressLine1 = Optional.ToOptional(address.Line1.Trim()),
                        AddressLine2 = Optional.ToOptional(Blank(address.Line2)),
                        PostalCode = Optional.ToOptional(address.PostalCode.Trim()),
                        PostalDistrict = Optional.ToOptional(Blank(address.District)),
                        Country = Optional.ToOptional(Blank(address.Country)),
                    },
                ],
            });
        return result.UnwrapValue();
    }, nameof(UpdateAsync));

    /// <summary>
    /// Returns true only when the service's result code is DeleteResultCode.Success; any other code
    /// yields false.
    /// </summary>
    public async Task<bool> DeleteAsync(int addressId) => await _access.Session.CallAsync(async clients =>
    {
        var result = await clients.Resolve<IActorFinancialAddressApiServiceAsyncClient>().DeleteActorFinancialAddressAsync(
            new DeleteActorFinancialAddressCommand { AddressId = addressId });
        return result.UnwrapValue();
    }, nameof(DeleteAsync)) is DeleteResultCode.Success;

    /// <summary>
    /// Trims the value, so "  Lyon " gives "Lyon", while "   " or null gives null.
    /// </summary>
    private static string? Blank(string? value) => string.IsNullOrWhiteSpace(value) ? null : value.Trim();
}
