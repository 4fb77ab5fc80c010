/*
 * Loads a supplier actor through the register session and flattens it into a SupplierCardData. On
 * save, it compares the loaded card with the edited one and sends only the changed parts as a
 * single batch of actor model updates. Both directions read the same parts of the actor: the first
 * phone, the primary-or-first email, the first address and the payment info. SaveAsync fetches the
 * actor again so that the phone, email and address ids in its updates refer to the stored records.
 * Throughout, blank or whitespace-only text counts as absent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Addresses;
using Qualara.Core.Contract.Api.Addresses.ModelUpdates;
using Qualara.Core.Contract.Api.Emails;
using Qualara.Core.Contract.App;
using Qualara.Core.Container;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed class SupplierCards
{
    private readonly RegisterAccess registerAccess;

    /// <summary>
    /// Property flags sent with every actor fetch; each part read by LoadAsync and SaveAsync must
    /// be listed here, or it comes back unloaded.
    /// </summary>
    const ActorProperties Loaded = ActorProperties.FieldSet | ActorProperties.Phones | ActorProperties.Emails | ActorProperties.Addresses | ActorProperties.PaymentInfo;

    public SupplierCards(RegisterAccess access) { registerAccess = access; }

    public async Task<SupplierCardData> LoadAsync(int id)
    {
        var actor = await LoadActorAsync(id);
        Address first = actor.Addresses?.FirstOrDefault();
        PaymentInfo bank = actor.PaymentInfo;
        // The name falls back from the organization name to ActorText and then to an empty string,
        // so a loaded card never has a null Name.
        return new SupplierCardData(
            actor.Id,
            actor.OrganizationFieldset?.OrganizationName ?? actor.ActorText ?? "",
            actor.OrganizationFieldset?.OrganizationalIdentifier,
            actor.Phones?.FirstOrDefault()?.Phone?.Number,
            Primary(actor.Emails)?.Email?.Address,
            first?.AddressLine1,
            first?.PostalCode,
            first?.PostalDistrict,
            bank?.BankName,
            bank?.BankClearingNumber,
            bank?.BankAccountNumber,
            bank?.InternationalBankAccountNumber,
            bank?.BankIdentifierCode,
            bank?.FikCreditorNumber);
    }

    /// <summary>
    /// Changes are found by comparing edited against loaded, the card as LoadAsync returned it,
    /// rather than against the actor fetched here, which only supplies ids.
    /// </summary>
    public async Task SaveAsync(SupplierCardData loaded, SupplierCardData edited)
    {
        var actor = await LoadActorAsync(loaded.Id);
        var updates = new List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Actor>>();

        // Only the edited name is trimmed before comparing; the loaded name is used as it stands.
        if (edited.Name.Trim() != loaded.Name || Clean(edited.Cvr) != Clean(loaded.Cvr))
        {
            updates.Add(new ChangeOrganizationFieldsetUpdate
            {
                OrganizationName = edited.Name.Trim() != loaded.Name ? edited.Name.Trim().ToOptionalNullableRefType() : null,
                OrganizationalIdentifier = Clean(edited.Cvr) != Clean(loaded.Cvr) ? Clean(edited.Cvr).ToOptionalNullableRefType() : null
            });
        }
        // A cleared phone removes the first phone if one exists. A filled one changes that phone,
        // or adds an office phone when none exists.
        if (Clean(edited.Phone) != Clean(loaded.Phone))
        {
            ActorPhone phone = actor.Phones?.FirstOrDefault();
            string number = Clean(edited.Phone);
            if (number == null)
            {
                if (phone != null)
                    updates.Add(new RemovePhoneModelUpdate { ActorPhoneId = phone.Id });
            }
            else if (phone != null)
                updates.Add(new ChangePhoneModelUpdate { ActorPhoneId = phone.Id, PhoneNumber = number.ToOptional() });
            else
                updates.Add(new AddPhoneModelUpdate { PhoneKind = PhoneKind.Office, PhoneNumber = number });
        }
        if (Clean(edited.Email) != Clean(loaded.Email))
        {
            // Uses the same Primary ordering as LoadAsync, so the change targets the email that
            // was shown; a newly added email is made primary.
            ActorEmail email = Primary(actor.Emails);
            string address = Clean(edited.Email);
            if (address == null)
            {
                if (email != null)
                    updates.Add(new RemoveEmailUpdate { EmailId = email.Id });
            }
            else if (email != null)
                updates.Add(new ChangeEmailUpdate { EmailId = email.Id, Address = address.ToOptional() });
            else
                updates.Add(new AddEmailUpdate { Address = address, MakePrimary = true });
        }
        if (Clean(edited.Address) != Clean(loaded.Address) || Clean(edited.PostalCode) != Clean(loaded.PostalCode) || Clean(edited.City) != Clean(loaded.City))
        {
            string line = Clean(edited.Address), zip = Clean(edited.PostalCode);
            // An address update is sent only when both the line and the postal code are present,
            // so clearing either one leaves the stored address untouched.
            if (line != null && zip != null)
            {
                Address first = actor.Addresses?.FirstOrDefault();
                // The address type comes from the nested AddressType id if it is positive, else
                // from AddressTypeId if positive, else from the Business lookup; for example, a
                // null AddressType with AddressTypeId 0 triggers AddressTypeAsync.
                if (first != null)
                    updates.Add(new ChangeAddressModelUpdate
                    {
                        AddressTypeId = first.AddressType?.Id is > 0 and var typeId ? typeId : first.AddressTypeId > 0 ? first.AddressTypeId : await AddressTypeAsync(),
                        AddressLine1 = line.ToOptional(),
                        PostalCode = zip.ToOptional(),
                        PostalDistrict = Clean(edited.City).ToOptionalNullableRefType()
                    });
                else
                    updates.Add(new AddAddressModelUpdate
                    {
                        AddressTypeId = await AddressTypeAsync(),
                        AddressLine1 = line,
                        PostalCode = zip,
                        PostalDistrict = Clean(edited.City).ToOptionalNullableRefType()
                    });
            }
        }
        if (Clean(edited.BankName) != Clean(loaded.BankName) || Clean(edited.BankRegistrationNumber) != Clean(loaded.BankRegistrationNumber)
            || Clean(edited.BankAccountNumber) != Clean(loaded.BankAccountNumber) || Clean(edited.Iban) != Clean(loaded.Iban)
            || Clean(edited.Bic) != Clean(loaded.Bic) || Clean(edited.FikCreditorNumber) != Clean(loaded.FikCreditorNumber))
        {
            // Payment info is sent whole: a change in any one of the six fields sends all six
            // current values, with cleared fields as null.
            updates.Add(new ChangePaymentInfoModelUpdate
            {
                BankName = Clean(edited.BankName).ToOptionalNullableRefType(),
                BankClearingNumber = Clean(edited.BankRegistrationNumber).ToOptionalNullableRefType(),
                BankAccountNumber = Clean(edited.BankAccountNumber).ToOptionalNullableRefType(),
                InternationalBankAccountNumber = Clean(edited.Iban).ToOptionalNullableRefType(),
                BankIdentifierCode = Clean(edited.Bic).ToOptionalNullableRefType(),
                FikCreditorNumber = Clean(edited.FikCreditorNumber).ToOptionalNullableRefType()
            });
        }
        // With nothing changed, no server call is made.
        if (updates.Count == 0)
            return;
        // All collected updates go to the server in one UpdateActorCommand for the loaded id.
        await registerAccess.Session.CallAsync(async clients =>
        {
            (await clients.Resolve<IActorApiServiceAsyncClient>().UpdateActorAsync(new UpdateActorCommand { EntityId = loaded.Id, ModelUpdates = updates })).EnsureSuccess();
            return true;
        }, "SaveAsync");
    }

    /// <summary>
    /// Turns null, empty or whitespace into null and trims anything else; for example, " 12 34 "
    /// becomes "12 34", keeping the inner space.
    /// </summary>
    static string Clean(string value) => string.IsNullOrWhiteSpace(value) ? null : value.Trim();

    /// <summary>
    /// A stable OrderBy puts Primary-kind emails first and keeps the list order otherwise; a null
    /// or empty list yields null.
    /// </summary>
    static ActorEmail Primary(IList<ActorEmail> emails) => (emails ?? new List<ActorEmail>()).OrderBy(it => it.Kind == EmailKind.Primary ? 0 : 1).FirstOrDefault();

    private async Task<Actor> LoadActorAsync(int id)
    {
        return await registerAccess.Session.CallAsync(async clients =>
        {
            // The response is unwrapped twice to reach the Actor itself.
            var response = await clients.Resolve<IActorApiServiceAsyncClient>().GetActorAsync(new GetActorRequest { Id = id, PropertiesToLoad = Loaded.ToOptional() });
            return response.UnwrapValue().UnwrapValue();
        }, "LoadActorAsync");
    }

    private async Task<int> AddressTypeAsync()
    {
        return await registerAccess.Session.CallAsync(async clients =>
        {
            // Picks the first address type whose SystemName is "Business", passing over null
            // entries; the list is fetched on every call, not cached.
            var types = (await clients.Resolve<IActorAddressTypeApiServiceAsyncClient>().GetActorAddressTypesAsync(new GetActorAddressTypesRequest())).UnwrapValue()
                .Select(it => it.GetValueOrDefault()).FirstOrDefault(it => it?.SystemName == "Business");
            // When no such type exists, an InvalidOperationException is thrown, which fails the
            // whole save before anything is sent.
            return types?.Id ?? throw new System.InvalidOperationException("Sapera has no address type Business");
        }, "AddressTypeAsync");
    }
}
