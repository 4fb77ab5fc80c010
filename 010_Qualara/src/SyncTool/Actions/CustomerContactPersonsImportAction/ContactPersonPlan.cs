namespace Qualara.SyncTool.Actions.CustomerContactPersonsImportAction;

using System.Collections.Generic;
using System.Linq;

using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api.EavFields.ModelUpdates;

/// <summary>One update of a contact person: the missing e-mail, phones and identifier.</summary>
public sealed record ContactPersonUpdate(
    ExistingContactPerson Existing,
    ContactPersonRow Row,
    string EmailToAdd,
    IReadOnlyList<(PhoneKind Kind, string Number)> PhonesToAdd,
    string IdentifierToSet)
{
    /// <summary>
    /// The update of an existing contact person from a row of the file: fill what the contact person
    /// lacks, keep what it has, and give it the file's identifier when it has none.
    /// </summary>
    public static ContactPersonUpdate For(ExistingContactPerson existing, ContactPersonRow row) =>
        new ContactPersonUpdate(
            Existing: existing,
            Row: row,
            EmailToAdd: row.Email is not null && !existing.HasEmail(row.Email) ? row.Email : null,
            PhonesToAdd: row.PhonesOf().Where(it => !existing.HasPhone(it.Number)).ToList(),
            IdentifierToSet: existing.Identifier is null ? row.Identifier : null);

    /// <summary>Whether there is something to set.</summary>
    public bool HasChanges => this.EmailToAdd is not null || this.PhonesToAdd.Count > 0 || this.IdentifierToSet is not null;

    /// <summary>The update command — additive only, so an existing value is never overwritten.</summary>
    public UpdateActorCommand ToCommand(string identifierFieldSystemName)
    {
        // Each model update below is additive, so the command only ever adds values and never
        // removes or overwrites them.
        var command = new UpdateActorCommand { EntityId = this.Existing.ActorId };

        if (this.EmailToAdd is not null)
        {
            // The new e-mail is made primary only when the person has no e-mail yet, so an
            // existing primary address stays primary.
            command.ModelUpdates.Add(new AddEmailUpdate
            {
                Address = this.EmailToAdd,
                MakePrimary = this.Existing.Emails.Count == 0
            });
        }

        command.ModelUpdates.AddRange(this.PhonesToAdd.Select(it => new AddPhoneModelUpdate
        {
            PhoneKind = it.Kind,
            PhoneNumber = it.Number
        }));

        // Without the field's system name the identifier cannot be set, so it is silently left out
        // even though HasChanges counted it.
        if (this.IdentifierToSet is not null && identifierFieldSystemName is not null)
        {
            command.ModelUpdates.Add(new SetStringEavValueModelUpdate
            {
                FieldSystemName = identifierFieldSystemName,
                Value = this.IdentifierToSet
            });
        }

        return command;
    }

    public override string ToString()
    {
        var parts = new List<string>();
        if (this.EmailToAdd is not null) parts.Add(this.EmailToAdd);
        parts.AddRange(this.PhonesToAdd.Select(it => it.Number));
        if (this.IdentifierToSet is not null) parts.Add("no. " + this.IdentifierToSet);

        return this.Existing.FullName + ": " + string.Join(", ", parts);
    }
}

/// <summary>
/// The contact persons to create, to update and those already up to date. The existing ones are
/// each claimed only once: the first matching row in file order claims it.
/// </summary>
public sealed record ContactPersonPlan(
    IReadOnlyList<ContactPersonRow> ToCreate,
    IReadOnlyList<ContactPersonUpdate> ToUpdate,
    IReadOnlyList<ContactPersonRow> AlreadyThere)
{
    /// <summary>Whether the plan has anything to do.</summary>
    public bool HasChanges => this.ToCreate.Count > 0 || this.ToUpdate.Count > 0;

    /// <summary>The plan for <paramref name="fromFile" /> against the persons already in the system.</summary>
    public static ContactPersonPlan For(IEnumerable<ContactPersonRow> fromFile, IEnumerable<ExistingContactPerson> existing)
    {
        // Only the first row per duplicate key is kept, so later duplicates in the file neither
        // create nor update anything.
        var rows = fromFile
            .GroupBy(it => it.DuplicateKey)
            .Select(it => it.First())
            .ToList();
        // Each matched person is removed from this list, so two rows can never claim the same
        // existing person.
        var unclaimed = existing.ToList();
        var matches = new Dictionary<ContactPersonRow, ExistingContactPerson>();

        // Identifier matches run over all rows before any e-mail match, so a later row's
        // identifier match wins over an earlier row's e-mail match.
        foreach (ContactPersonRow row in rows.Where(it => it.Identifier is not null))
        {
            ExistingContactPerson person = unclaimed.FirstOrDefault(it => row.IsSameIdentifier(it.Identifier));
            if (person is not null)
            {
                matches[row] = person;
                unclaimed.Remove(person);
            }
        }

        // Only rows still unmatched by identifier fall back to matching by person, in file order.
        foreach (ContactPersonRow row in rows.Where(it => !matches.ContainsKey(it)))
        {
            ExistingContactPerson person = unclaimed.FirstOrDefault(row.IsSamePersonAs);
            if (person is not null)
            {
                matches[row] = person;
                unclaimed.Remove(person);
            }
        }

        // Dictionary enumeration order is unspecified, so the update order need not follow the
        // file.
        List<ContactPersonUpdate> updates = matches
            .Select(it => ContactPersonUpdate.For(it.Value, it.Key))
            .ToList();

        // A matched row with nothing to add counts as already there; unmatched rows are created.
        return new ContactPersonPlan(
            ToCreate: rows.Where(it => !matches.ContainsKey(it)).ToList(),
            ToUpdate: updates.Where(it => it.HasChanges).ToList(),
            AlreadyThere: updates.Where(it => !it.HasChanges).Select(it => it.Row).ToList());
    }
}
