/*
 * Loads a customer actor from the server into a flat CustomerCardData and writes edits back as one
 * batch of model updates. LoadAsync fetches the actor, its custom fields and the address-type
 * list. SaveAsync fetches the actor again, compares the loaded card with the edited card, and
 * sends every resulting role, fieldset, contact, address, field and communication update in a
 * single UpdateActorCommand. Both directions treat the first phone, the primary-first email and
 * the first address as the primary row; the other rows travel in OtherPhones, OtherEmails and
 * OtherAddresses, matched by id, where id 0 marks a new row. ChangeKindAsync switches a customer
 * between person and company, and MergeAsync leaves merging to the server.
 */
using System.Linq;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Addresses;
using Qualara.Core.Contract.Api.Addresses.ModelUpdates;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.App;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Keeps no per-customer state, so each call fetches the actor again. Every server call goes
/// through the session's CallAsync with a label string.
/// </summary>
public sealed class CustomerCards(RegisterAccess access)
{
    private RegisterAccess registerAccess = access;

    /// <summary>
    /// Sent as PropertiesToLoad on every actor fetch in LoadActorAsync, so LoadAsync, SaveAsync and
    /// ChangeKindAsync all work from the same loaded shape of the actor.
    /// </summary>
    private const ActorProperties Loaded = (ActorProperties)221;

    /// <summary>
    /// ChangeKindAsync adds or removes both names of a pair together when a customer changes kind.
    /// </summary>
    private static readonly string[] PersonRoles = ["CustomerPerson", "Person"];
    private static readonly string[] CompanyRoles = ["CustomerOrganization", "Organization"];

    /// <summary>
    /// When the actor has any roles, they alone decide the kind, and the organization fieldset is
    /// checked only for an actor with no roles. For example, roles [CustomerPerson] together with
    /// an organization fieldset count as a person.
    /// </summary>
    private static bool IsCompany(Actor actor)
        => (actor.Roles?.Count is > 0
            ? actor.Roles.Any(it => it.Role?.SystemName is "CustomerOrganization" or "Organization")
            : actor.OrganizationFieldset is not null);

    public async Task ChangeKindAsync(int id)
    {
        // Reads the current roles and fieldsets from the server rather than from a card, so the
        // switch works from server state.
        Actor actor = await LoadActorAsync(id);
        bool toCompany = !IsCompany(actor);

        // Looks up the numeric ids of all four role system names in one request, because role
        // updates are sent by id.
        IList<RoleInfo> roleInfos = await registerAccess.Session.CallAsync<IList<RoleInfo>>(
            async clients => (await clients.Resolve<IRoleInfoApiServiceAsyncClient>()
                .GetRoleInfosBySystemNamesAsync(new GetRoleInfosBySystemNamesRequest { RoleNames = [.. PersonRoles, .. CompanyRoles] })).UnwrapValue()!,
            "ChangeKindAsync");
        // A system name the server did not return is missing from this map, and ToDictionary
        // throws if two entries share a system name.
        Dictionary<string, int> roles = roleInfos.ToDictionary(it => it.SystemName, it => it.Id);

        (string[] to, string[] from) = toCompany ? (CompanyRoles, PersonRoles) : (PersonRoles, CompanyRoles);
        // Roles whose Role or SystemName is null are dropped, so they are never matched for
        // removal.
        HashSet<string> has = (actor.Roles ?? []).Select(it => it.Role?.SystemName).OfType<string>().ToHashSet();

        var updates = new List<IModelUpdateContract<Actor>>();
        // Only roles of the old kind that the actor actually holds are removed.
        updates.AddRange(from.Where(has.Contains)
            .Select(it => new RemoveRoleFromActorModelUpdate { RoleId = roles[it] }));
        // Only missing roles of the new kind are added, and only those the server resolved to an
        // id, so running the switch again adds no duplicates.
        updates.AddRange(to.Where(it => !has.Contains(it) && roles.ContainsKey(it))
            .Select(it => new AddRoleToActorModelUpdate { RoleId = roles[it] }));

        // The two identity fieldsets are kept in step: the new company carries
        // the old customer's name; the new customer drops the company name.
        if (toCompany)
        {
            // Concatenates the names and trims the result. First "Ann" with a null last name gives
            // "Ann " and then "Ann". Two null names give " " and then "".
            string name = ((actor.PersonFieldset?.FirstName + " " + actor.PersonFieldset?.LastName)).Trim();
            updates.Add(new ChangeOrganizationFieldsetUpdate { OrganizationName = name.ToOptionalNullableRefType() });
            updates.Add(new ChangePersonFieldsetUpdate { FirstName = "".ToOptionalNullableRefType(), LastName = "".ToOptionalNullableRefType() });
        }
        else
        {
            // The whole company name goes into FirstName. LastName is not part of this update, so
            // it keeps whatever it held.
            updates.Add(new ChangePersonFieldsetUpdate { FirstName = (actor.OrganizationFieldset?.OrganizationName ?? "").ToOptionalNullableRefType() });
            updates.Add(new ChangeOrganizationFieldsetUpdate { OrganizationName = "".ToOptionalNullableRefType() });
        }

        // Role and fieldset changes travel in one command, so the server receives them together
        // rather than as separate calls.
        await registerAccess.Session.CallAsync<Qualara.Core.Contract.Api.Response.Result.Unit>(
            async clients => (await clients.Resolve<IActorApiServiceAsyncClient>()
                .UpdateActorAsync(new UpdateActorCommand
                {
                    EntityId = id,
                    ModelUpdates = updates,
                })).UnwrapValue()!,
            "ChangeKindAsync");
    }

    /// <summary>
    /// Merges the customer into another one.
    /// </summary>
    public async Task<bool> MergeAsync(int fromId, int toId)
    {
        // The server does the whole merge; nothing is changed locally.
        ActorMergeResult result = await registerAccess.Session.CallAsync<ActorMergeResult>(
            async clients => (await clients.Resolve<IActorApiServiceAsyncClient>()
                .MergeActorAsync(new MergeActorCommand { FromId = fromId, ToId = toId })).UnwrapValue()!,
            "MergeAsync");

        // Any result code other than Success gives false. A failing call is not turned into false
        // here.
        return result.ResultCode == CustomerMergeCode.Success;
    }

    public async Task<CustomerCardData> LoadAsync(int id)
    {
        Actor actor = await LoadActorAsync(id);
        // Custom fields are loaded through the same session, using the actor fetched just before.
        IReadOnlyList<CustomerField> fields = await registerAccess.Session.CallAsync<IReadOnlyList<CustomerField>>(
            clients => CustomerFields.LoadAsync(clients, actor), "LoadAsync");
        // The full type list goes onto the card so the screen can offer every address type.
        IReadOnlyList<AddressTypeOption> addressTypes = await AddressTypesAsync();

        // The first address is the primary row. SaveAsync and OtherAddresses (which skips it) use
        // the same rule.
        Address? primary = actor.Addresses?.FirstOrDefault();

        // CompanyName falls back to ActorText when there is no organization name, so a person card
        // can show text here as well. Consent counts as received if any preference records it.
        return new CustomerCardData(
            Id: actor.Id,
            IsCompany: IsCompany(actor),
            FirstName: actor.PersonFieldset?.FirstName ?? "",
            LastName: actor.PersonFieldset?.LastName ?? "",
            CompanyName: actor.OrganizationFieldset?.OrganizationName ?? actor.ActorText ?? "",
            Phone: actor.Phones?.FirstOrDefault()?.Phone?.Number,
            Email: PrimaryFirst(actor.Emails).FirstOrDefault()?.Email?.Address,
            Address: primary?.AddressLine1,
            PostalCode: primary?.PostalCode,
            City: primary?.PostalDistrict,
            IsConsentReceived: actor.CommunicationPreferences?.Any(it => it.IsConsentReceived) ?? false)
        {
            PreferredContact = actor.CommunicationPreferences?.FirstOrDefault()?.PreferredCommunicationKind ?? default,
            Cvr = actor.OrganizationFieldset?.OrganizationalIdentifier,
            Reference = actor.CustomerFieldset?.CustomerReferenceNumber,
            Fields = fields,
            PhoneKind = actor.Phones?.FirstOrDefault()?.Kind,
            AddressTypeId = primary is null ? null : TypeId(primary),
            OtherAddresses = [.. (actor.Addresses ?? []).Skip(1).Select(it => new ContactAddress(it.Id, TypeId(it), it.AddressLine1 ?? "", it.PostalCode ?? "", it.PostalDistrict))],
            AddressTypes = addressTypes,
            OtherPhones = [.. (actor.Phones ?? []).Skip(1).Where(it => !string.IsNullOrWhiteSpace(it.Phone?.Number)).Select(it => new ContactPhone(it.Id, it.Phone.Number, it.Kind))],
            OtherEmails = [.. PrimaryFirst(actor.Emails).Skip(1).Where(it => !string.IsNullOrWhiteSpace(it.Email?.Address)).Select(it => new ContactEmail(it.Id, it.Email.Address, it.Kind == Qualara.Core.Contract.Api.Emails.EmailKind.Invoice))],
        };
    }

    /// <summary>
    /// Reads the actor again to get the current ids of the primary phone, email and address. Fields
    /// that are equal in loaded and edited produce no update.
    /// </summary>
    public async Task SaveAsync(CustomerCardData loaded, CustomerCardData edited)
    {
        Actor actor = await LoadActorAsync(loaded.Id);
        var updates = new List<IModelUpdateContract<Actor>>();

        // Only company cards write the organization fieldset. The name is compared as typed, while
        // the identifier is compared after Clean.
        if (edited.IsCompany && (edited.CompanyName != loaded.CompanyName || Clean(edited.Cvr) != Clean(loaded.Cvr)))
        {
            // A null member means unchanged, so only the part that differs is sent.
            updates.Add(new ChangeOrganizationFieldsetUpdate
            {
                OrganizationName = edited.CompanyName != loaded.CompanyName ? edited.CompanyName.Trim().ToOptionalNullableRefType() : null,
                OrganizationalIdentifier = Clean(edited.Cvr) != Clean(loaded.Cvr) ? Clean(edited.Cvr).ToOptionalNullableRefType() : null,
            });
        }
        // The reference is compared and written for both kinds of customer.
        if (Clean(edited.Reference) != Clean(loaded.Reference))
        {
            updates.Add(new ChangeCustomerFieldsetUpdate { CustomerReferenceNumber = Clean(edited.Reference).ToOptionalNullableRefType() });
        }
        // When either name differs, both are sent. A blank last name is sent as null rather than
        // as an empty string.
        if (!edited.IsCompany && (edited.FirstName != loaded.FirstName || edited.LastName != loaded.LastName))
        {
            updates.Add(new ChangePersonFieldsetUpdate
            {
                FirstName = edited.FirstName.Trim().ToOptionalNullableRefType(),
                LastName = (string.IsNullOrWhiteSpace(edited.LastName) ? null : edited.LastName.Trim()).ToOptionalNullableRefType(),
            });
        }

        // Phone + email: the first row of each is the primary row - the same
        // rule Load reads with. Editing that row is a Change; emptying it is a
        // Remove; filling an empty one is an Add.
        if (Clean(edited.Phone) != Clean(loaded.Phone))
        {
            // Uses the same first-phone rule as LoadAsync, so the row shown on the card is the row
            // changed here.
            ActorPhone? primaryPhone = actor.Phones?.FirstOrDefault();
            string? newNumber = Clean(edited.Phone);
            if (newNumber is null)
            {
                if (primaryPhone is not null)
                {
                    updates.Add(new RemovePhoneModelUpdate { ActorPhoneId = primaryPhone.Id });
                }
            }
            else if (primaryPhone is not null)
            {
                updates.Add(new ChangePhoneModelUpdate
                {
                    ActorPhoneId = primaryPhone.Id,
                    PhoneNumber = newNumber.ToOptional(),
                });
            }
            else
            {
                // A new primary phone always gets the Home kind, because the card's primary number
                // carries no kind to send.
                updates.Add(new AddPhoneModelUpdate
                {
                    PhoneKind = PhoneKind.Home,
                    PhoneNumber = newNumber,
                });
            }
        }
        if (Clean(edited.Email) != Clean(loaded.Email))
        {
            // PrimaryFirst matches the order LoadAsync used for the Email field.
            ActorEmail? primaryEmail = PrimaryFirst(actor.Emails).FirstOrDefault();
            string? newEmail = Clean(edited.Email);
            if (newEmail is null)
            {
                if (primaryEmail is not null)
                {
                    updates.Add(new RemoveEmailUpdate { EmailId = primaryEmail.Id });
                }
            }
            else if (primaryEmail is not null)
            {
                updates.Add(new ChangeEmailUpdate
                {
                    EmailId = primaryEmail.Id,
                    Address = newEmail.ToOptional(),
                });
            }
            else
            {
                // MakePrimary keeps the new address first on the next load.
                updates.Add(new AddEmailUpdate { Address = newEmail, MakePrimary = true });
            }
        }

        // The primary address is touched only when its line, postcode or city changes after Clean.
        if (Clean(edited.Address) != Clean(loaded.Address) || Clean(edited.PostalCode) != Clean(loaded.PostalCode) || Clean(edited.City) != Clean(loaded.City))
        {
            // The saved type survives; only an address without one gets this screen's guess.
            Address? primary = actor.Addresses?.FirstOrDefault();
            // An update is sent only when both line and postcode are non-blank. Blanking either
            // one leaves the saved address unchanged rather than removing it.
            if (Clean(edited.Address) is string line && Clean(edited.PostalCode) is string postalCode)
            {
                if (primary is not null)
                {
                    // Uses the nested type id, then the flat id, and looks up Business or Home
                    // only when neither is above zero.
                    updates.Add(new ChangeAddressModelUpdate
                    {
                        AddressTypeId = primary.AddressType?.Id > 0 ? primary.AddressType.Id : primary.AddressTypeId > 0 ? primary.AddressTypeId : await AddressTypeAsync(edited.IsCompany ? "Business" : "Home"),
                        AddressLine1 = line.ToOptional(),
                        PostalCode = postalCode.ToOptional(),
                        PostalDistrict = Clean(edited.City).ToOptionalNullableRefType(),
                    });
                }
                else
                {
                    // Looking up the type here can throw, which aborts the save before any update
                    // is sent.
                    updates.Add(new AddAddressModelUpdate
                    {
                        AddressTypeId = await AddressTypeAsync(edited.IsCompany ? "Business" : "Home"),
                        AddressLine1 = line,
                        PostalCode = postalCode,
                        PostalDistrict = Clean(edited.City).ToOptionalNullableRefType(),
                    });
                }
            }
        }

        // Custom-field, secondary-contact and secondary-address updates are appended after the
        // primary-row updates, in this order.
        updates.AddRange(CustomerFields.Updates(loaded.Fields, edited.Fields));
        updates.AddRange(ContactUpdates(loaded, edited));
        updates.AddRange(AddressUpdates(loaded, edited));

        if (edited.IsConsentReceived != loaded.IsConsentReceived || edited.PreferredContact != loaded.PreferredContact)
        {
            // Again, null means unchanged for each of the two members.
            updates.Add(new ChangePreferredCommunicationUpdate
            {
                IsConsentReceived = edited.IsConsentReceived != loaded.IsConsentReceived ? edited.IsConsentReceived.ToOptional() : null,
                PreferredCommunicationKind = edited.PreferredContact != loaded.PreferredContact ? edited.PreferredContact.ToOptional() : null,
            });
        }

        // When nothing changed, no request is made.
        if (updates.Count == 0)
        {
            return;
        }

        // EnsureSuccess raises an error on a failed update. The returned true only gives CallAsync
        // a result type.
        await registerAccess.Session.CallAsync<bool>(
            async clients =>
            {
                (await clients.Resolve<IActorApiServiceAsyncClient>().UpdateActorAsync(new UpdateActorCommand
                {
                    EntityId = loaded.Id,
                    ModelUpdates = updates,
                })).EnsureSuccess();
                return true;
            }, "SaveAsync");
    }

    /// <summary>
    /// The response is unwrapped twice, first the call result and then the actor value inside it.
    /// </summary>
    private async Task<Actor> LoadActorAsync(int id)
        => await registerAccess.Session.CallAsync(
            async clients => (await clients.Resolve<IActorApiServiceAsyncClient>()
                .GetActorAsync(new GetActorRequest { Id = id, PropertiesToLoad = Loaded.ToOptional() })).UnwrapValue()!.UnwrapValue()!,
            "LoadActorAsync");

    // The Id of a Sapera address type by SystemName.
    private async Task<int> AddressTypeAsync(string systemName)
        => await registerAccess.Session.CallAsync<int>(async clients =>
        {
            // Fetches the full type list on every call. SaveAsync may call this at most once per
            // save.
            var types = await clients.Resolve<IActorAddressTypeApiServiceAsyncClient>()
                .GetActorAddressTypesAsync(new GetActorAddressTypesRequest());
            // Matches the system name exactly and throws InvalidOperationException when no type
            // has it.
            return (types.UnwrapValue()!.Select(it => it.GetValueOrDefault())
                .FirstOrDefault(it => it?.SystemName == systemName) ?? throw new InvalidOperationException($"Sapera has no address type {systemName}")).Id;
        }, "AddressTypeAsync");

    // Phones and emails carry their own ids, so one whose text changed is
    // EDITED, not removed and re-added.
    private static IEnumerable<IModelUpdateContract<Actor>> ContactUpdates(CustomerCardData loaded, CustomerCardData edited)
    {
        // A loaded phone whose id is no longer in the edited list is removed.
        foreach (ContactPhone phone in loaded.OtherPhones.Where(it => edited.OtherPhones.All(kept => kept.Id != it.Id)))
        {
            yield return new RemovePhoneModelUpdate { ActorPhoneId = phone.Id };
        }

        // Rows with a blank number are skipped. A kept row that was blanked is therefore neither
        // changed nor removed.
        foreach (ContactPhone phone in edited.OtherPhones.Where(it => Clean(it.Number) is not null))
        {
            // Id 0 marks a row added on the card.
            if (phone.Id == 0)
            {
                yield return new AddPhoneModelUpdate { PhoneKind = phone.Kind, PhoneNumber = Clean(phone.Number) };
                continue;
            }

            ContactPhone? loadedPhone = loaded.OtherPhones.FirstOrDefault(it => it.Id == phone.Id);
            // A row with an id that was never loaded is ignored, and so is a row where number and
            // kind are both unchanged.
            if (loadedPhone is null || Clean(loadedPhone.Number) == Clean(phone.Number) && loadedPhone.Kind == phone.Kind)
            {
                continue;
            }

            // Sends only the member that differs, either the number, the kind, or both.
            yield return new ChangePhoneModelUpdate
            {
                ActorPhoneId = phone.Id,
                PhoneNumber = Clean(loadedPhone.Number) != Clean(phone.Number) ? Clean(phone.Number).ToOptional() : null,
                PhoneKind = loadedPhone.Kind != phone.Kind ? phone.Kind.ToOptional() : null,
            };
        }

        foreach (ContactEmail email in loaded.OtherEmails)
        {
            // The kind is part of the data - an edited Invoice switch re-writes the row.
            ContactEmail? keptEmail = edited.OtherEmails.FirstOrDefault(it => it.Id == email.Id);
            // For example, switching the Invoice flag on a loaded row removes it here, and the
            // loop below adds it again with the new flag.
            if (keptEmail is null || keptEmail.IsInvoice != email.IsInvoice)
            {
                yield return new RemoveEmailUpdate { EmailId = email.Id };
            }
        }

        foreach (ContactEmail email in edited.OtherEmails.Where(it => Clean(it.Address) is not null))
        {
            ContactEmail? loadedEmail = loaded.OtherEmails.FirstOrDefault(it => it.Id == email.Id);
            // New rows, unknown ids and rows with a flipped Invoice flag are all added as new. The
            // invoice kind is set only when the flag is true.
            if (email.Id == 0 || loadedEmail is null || loadedEmail.IsInvoice != email.IsInvoice)
            {
                yield return new AddEmailUpdate
                {
                    Address = Clean(email.Address),
                    MakePrimary = false,
                    IsInvoice = email.IsInvoice ? true.ToOptional() : null,
                };
                continue;
            }

            // A kept row with the same Invoice flag is changed in place, and only when its address
            // text differs.
            if (Clean(loadedEmail.Address) != Clean(email.Address))
            {
                yield return new ChangeEmailUpdate { EmailId = email.Id, Address = Clean(email.Address).ToOptional() };
            }
        }
    }

    // Addresses work like phones and emails - a saved row is EDITED (line,
    // postcode, district); a changed type removes and re-adds it. Only a row
    // with both a line and a postcode is saved.
    private static IEnumerable<IModelUpdateContract<Actor>> AddressUpdates(CustomerCardData loaded, CustomerCardData edited)
    {
        foreach (ContactAddress address in loaded.OtherAddresses)
        {
            ContactAddress? keptAddress = edited.OtherAddresses.FirstOrDefault(it => it.Id == address.Id);
            // A row that is gone, or whose type changed, is removed. The second loop adds it again
            // under its new type.
            if (keptAddress is null || keptAddress.TypeId != address.TypeId)
            {
                yield return new RemoveAddressModelUpdate { AddressId = address.Id };
            }
        }

        // Rows without both a line and a postcode are skipped, so a blanked kept row stays on the
        // server unchanged.
        foreach (ContactAddress address in edited.OtherAddresses.Where(it => Clean(it.Line1) is not null && Clean(it.PostalCode) is not null))
        {
            ContactAddress? loadedAddress = loaded.OtherAddresses.FirstOrDefault(it => it.Id == address.Id);
            // Same id and same type means the row is edited in place. Everything else falls
            // through to Add.
            if (address.Id != 0 && loadedAddress is not null && loadedAddress.TypeId == address.TypeId)
            {
                if (Clean(loadedAddress.Line1) != Clean(address.Line1) || Clean(loadedAddress.PostalCode) != Clean(address.PostalCode) || Clean(loadedAddress.City) != Clean(address.City))
                {
                    yield return new ChangeAddressModelUpdate
                    {
                        AddressTypeId = address.TypeId,
                        AddressLine1 = Clean(address.Line1).ToOptional(),
                        PostalCode = Clean(address.PostalCode).ToOptional(),
                        PostalDistrict = Clean(address.City).ToOptionalNullableRefType(),
                    };
                }
                // An unchanged kept row produces no update.
                continue;
            }

            yield return new AddAddressModelUpdate
            {
                AddressTypeId = address.TypeId,
                AddressLine1 = Clean(address.Line1),
                PostalCode = Clean(address.PostalCode),
                PostalDistrict = Clean(address.City).ToOptionalNullableRefType(),
            };
        }
    }

    /// <summary>
    /// Prefers the nested type's id when it is above zero, and otherwise uses the flat
    /// AddressTypeId, which may itself be zero.
    /// </summary>
    private static int TypeId(Address address)
        => address.AddressType?.Id is > 0 ? address.AddressType.Id : address.AddressTypeId;

    private async Task<IReadOnlyList<AddressTypeOption>> AddressTypesAsync()
        => await registerAccess.Session.CallAsync<List<AddressTypeOption>>(
            async clients =>
            {
                var types = await clients.Resolve<IActorAddressTypeApiServiceAsyncClient>().GetActorAddressTypesAsync(new GetActorAddressTypesRequest());
                // Null entries are dropped. A blank display name falls back to the system name.
                return [.. types.UnwrapValue()!
                    .Select(it => it.GetValueOrDefault())
                    .OfType<AddressType>()
                    .Select(it => new AddressTypeOption(it.Id, it.SystemName, string.IsNullOrWhiteSpace(it.DisplayName) ? it.SystemName : it.DisplayName))];
            }, "AddressTypesAsync");

    /// <summary>
    /// OrderBy is stable, so primary emails come first and every group keeps its server order.
    /// </summary>
    private static IEnumerable<ActorEmail> PrimaryFirst(IList<ActorEmail>? emails)
        => (emails ?? []).OrderBy(it => it.Kind == Qualara.Core.Contract.Api.Emails.EmailKind.Primary ? 0 : 1);

    /// <summary>
    /// Whitespace-only text becomes null and other text is trimmed, so "  " gives null and " a "
    /// gives "a". Comparing cleaned values ignores changes that are only padding.
    /// </summary>
    private static string? Clean(string? value)
        => string.IsNullOrWhiteSpace(value) ? null : value.Trim();
}
