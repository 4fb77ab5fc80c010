using System.Linq;

using Qualara.Actors.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.CustomerContactPersonsImportAction;

/// <summary>What the WEB version already holds for one person, reduced to what the import compares and writes.</summary>
public sealed record ExistingContactPerson(
  int ActorId,
  string Identifier,
  string FirstName,
  string LastName,
  IReadOnlyList<string> Emails,
  IReadOnlyList<string> Phones)
{
  public string FullName => $"{FirstName} {LastName}".Trim();

  /// <summary>Taken from the actor as the service returns it.</summary>
  /// <param name="actor">The actor to reduce; must not be null.</param>
  /// <param name="identifierFieldId">The person-identifier field; null uses the system name.</param>
  /// <param name="identifierFieldSystemName">The system name comparison falls back to when the field id does not match.</param>
  public static ExistingContactPerson FromActor(Actor actor, int? identifierFieldId, string identifierFieldSystemName)
  {
    static string Phone(ActorPhone it) => it.Phone?.Number;
    static string Email(ActorEmail it) => it.Email?.Address;

    // The first EAV value that matches either the field id or the system name wins; when
    // identifierFieldId is null, only the system-name test can succeed.
    var identifier = (actor.EavFields ?? [])
      .Select(it => it.EavFieldValue)
      .FirstOrDefault(it => it is not null
        && (it.FieldId == identifierFieldId
          || string.Equals(it.Field?.SystemName, identifierFieldSystemName, StringComparison.OrdinalIgnoreCase)))
      ?.StringValue;
    // A blank stored identifier becomes null, the same way ContactPersonRow treats a blank one.
    return new ExistingContactPerson(
      actor.Id,
      string.IsNullOrWhiteSpace(identifier) ? null : identifier.Trim(),
      actor.PersonFieldset?.FirstName,
      actor.PersonFieldset?.LastName,
      (actor.Emails ?? []).Select(Email).OfType<string>().ToList(),
      (actor.Phones ?? []).Select(Phone).OfType<string>().ToList());
  }

  public bool HasEmail(string email) =>
    Emails.Any(it => string.Equals(it.Trim(), email, StringComparison.OrdinalIgnoreCase));

  /// <summary>
  /// Matching goes through SamePhone, so the spelling rules of the import apply to stored numbers
  /// too.
  /// </summary>
  public bool HasPhone(string phone) => Phones.Any(it => ContactPersonRow.SamePhone(it, phone));

  public override string ToString()
  {
    return Identifier is not null ? $"{FullName} ({Identifier})" : FullName;
  }
}
