/*
 * Turns one imported contact row into a normalised record, builds the command that creates it as
 * an actor, and compares it with people that already exist. FromRow cleans spacing and splits a
 * combined name when needed. It keeps only a plausible e-mail address and phone values, and it
 * records the text it rejected so that it can be reported. ToCreateCommand and the comparison
 * members read the cleaned fields, so rows should come from FromRow.
 */
using System.Linq;
using System.Text.RegularExpressions;

using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.EavFields.ModelUpdates;

namespace Qualara.SyncTool.Actions.CustomerContactPersonsImportAction;

public sealed record ContactPersonRow(
  string Identifier,
  string FirstName,
  string LastName,
  string Email,
  string Phone,
  string Mobile
)
{
  /// <summary>
  /// Holds the cleaned raw e-mail text when no part of it passed ValidEmail, and null otherwise.
  /// </summary>
  public string RejectedEmail { get; init; }

  /// <summary>
  /// Holds the cleaned phone and mobile texts that contained no digit, joined with ", ", or null
  /// when there were none.
  /// </summary>
  public string RejectedPhone { get; init; }

  public string FullName => LastName is null ? FirstName : $"{FirstName} {LastName}";

  /// <summary>An invalid/unusable value becomes null and is reported rather than written as garbage.</summary>
  public static ContactPersonRow FromRow(
    string identifier,
    string firstName,
    string lastName,
    string name,
    string email,
    string phone,
    string mobile)
  {
    var first = Clean(firstName);
    var last = Clean(lastName);
    // Only when both name columns are blank is the combined name split at its last space, so "Anna
    // van Berg" gives first name "Anna van" and last name "Berg", and a single word becomes the
    // first name.
    if (first is null && last is null)
    {
      var parts = Clean(name);
      if (parts is not null)
      {
        var space = parts.LastIndexOf(' ');
        first = space < 0 ? parts : parts[..space];
        last = space < 0 ? null : parts[(space + 1)..];
      }
    }

    // A lone last name moves into FirstName, so FirstName is the field that is always set.
    if (first is null)
    {
      first = last;
      last = null;
    }

    if (first is null)
    {
      // A row with no usable name yields null, which callers must handle.
      return null;
    }

    var validEmail = ValidEmail(email);
    var validPhone = PhoneNumber(phone);
    var validMobile = PhoneNumber(mobile);
    // Blank input adds nothing here, so only non-blank values that lack a digit are reported.
    var rejectedPhones = new[] { validPhone is null ? Clean(phone) : null, validMobile is null ? Clean(mobile) : null }
      .OfType<string>().ToList();
    return new ContactPersonRow(Clean(identifier), first, last, validEmail, validPhone, validMobile)
    {
      RejectedEmail = validEmail is null ? Clean(email) : null,
      RejectedPhone = rejectedPhones.Count == 0 ? null : string.Join(", ", rejectedPhones)
    };
  }

  public static string PhoneNumber(string value)
  {
    var cleaned = Clean(value);
    // Any digit is enough: "n/a" is rejected and "ext. 12" is kept.
    return cleaned is not null && cleaned.Any(char.IsDigit) ? cleaned : null;
  }

  /// <summary>
  /// Takes the first of a “;” or “,” or “ ” separated list that looks like an e-mail address, so the
  /// one recipient actually meant is imported, and nothing is imported where there is none.
  /// </summary>
  public static string ValidEmail(string value)
  {
    if (value is null)
    {
      return null;
    }
    return value
      .Split([';', ',', ' '], StringSplitOptions.RemoveEmptyEntries)
      .Select(it => it.Trim())
      .FirstOrDefault(it => it.Length <= MaxEmailLength && EmailRule.IsMatch(it));
  }

  public CreateActorCommand ToCreateCommand(IList<string> roleNames, string identifierFieldSystemName)
  {
    var command = new CreateActorCommand { RoleNames = roleNames };
    command.ModelUpdates.Add(new ChangePersonFieldsetUpdate
    {
      FirstName = FirstName.ToOptional(),
      LastName = LastName.ToOptional()
    });
    if (Email is not null)
    {
      // The e-mail address becomes the primary address.
      command.ModelUpdates.Add(new AddEmailUpdate { Address = Email, MakePrimary = true });
    }
    command.ModelUpdates.AddRange(PhonesOf().Select(it => new AddPhoneModelUpdate
    {
      PhoneKind = it.Kind,
      PhoneNumber = it.Number
    }));

    // The identifier is written only when the row has one and a field system name is given.
    if (Identifier is not null && identifierFieldSystemName is not null)
    {
      command.ModelUpdates.Add(new SetStringEavValueModelUpdate
      {
        FieldSystemName = identifierFieldSystemName,
        Value = Identifier
      });
    }

    return command;
  }

  /// <summary>
  /// The landline is the phone, and the mobile is kept as the second phone only when it really is a
  /// different number; an identical mobile is not recorded twice.
  /// </summary>
  public IEnumerable<(Qualara.Actors.Web.ServiceClients.PhoneKind Kind, string Number)> PhonesOf()
  {
    if (Phone is not null)
    {
      yield return (Qualara.Actors.Web.ServiceClients.PhoneKind.Office, Phone);
    }
    // A null Phone has no digits, so SamePhone returns false and the mobile is kept.
    if (Mobile is not null && !SamePhone(Mobile, Phone))
    {
      yield return (Qualara.Actors.Web.ServiceClients.PhoneKind.Sms, Mobile);
    }
  }

  /// <summary>
  /// A row without an identifier never matches.
  /// </summary>
  public bool IsSameIdentifier(string identifier) =>
    Identifier is not null && string.Equals(Identifier, Clean(identifier), StringComparison.OrdinalIgnoreCase);

  /// <summary>
  /// NameKey collapses spaces, so ("Anna", null) and ("Anna ", "") both give "Anna".
  /// </summary>
  public bool IsSameName(string firstName, string lastName) =>
    string.Equals(
      NameKey(FirstName, LastName),
      NameKey(firstName, lastName),
      StringComparison.OrdinalIgnoreCase);

  /// <summary>
  /// E-mail rules out a match only when both sides have e-mail addresses and the existing person
  /// lacks this one.
  /// </summary>
  public bool IsSamePersonAs(ExistingContactPerson existing) =>
    IsSameName(existing.FirstName, existing.LastName)
    && (Email is null || existing.Emails.Count == 0 || existing.HasEmail(Email));

  public string DuplicateKey => Identifier?.ToUpperInvariant()
    ?? $"{NameKey(FirstName, LastName).ToUpperInvariant()}|{Email?.ToUpperInvariant()}";

  /// <summary>Phone numbers match by their digits, so the spelling and spacing of the customer does not matter.</summary>
  public static bool SamePhone(string x, string y)
  {
    var left = Digits(x);
    var right = Digits(y);
    if (left.Length == 0 || right.Length == 0)
    {
      return false;
    }

    // When both numbers have at least 8 digits, only the last 8 are compared, so "+49 30 12345678"
    // equals "030 12345678"; shorter numbers need identical digits.
    return left.Length >= SignificantPhoneDigits && right.Length >= SignificantPhoneDigits
      ? left[^SignificantPhoneDigits..] == right[^SignificantPhoneDigits..]
      : left == right;
  }

  /// <summary>
  /// Only the identifier is trimmed and upper-cased, with the current culture; a null identifier
  /// gives "C1@" for customer "C1".
  /// </summary>
  public static string RowKey(string customerIdentifier, string identifier) =>
    $"{customerIdentifier}@{identifier?.Trim().ToUpper()}";

  public override string ToString()
  {
    return Identifier is not null ? $"{FullName} ({Identifier})" : FullName;
  }

  /// <summary>
  /// The rule requires a single @ and, after it, a dot that is followed by at least two characters.
  /// </summary>
  private static readonly Regex EmailRule = new(@"^[^@]+@[^@]+\.[^@]{2,}$", RegexOptions.Compiled);
  private const int MaxEmailLength = 50;
  private const int SignificantPhoneDigits = 8;

  private static string NameKey(string firstName, string lastName) =>
    string.Join(" ", (firstName + " " + lastName).Split(' ', StringSplitOptions.RemoveEmptyEntries));

  private static string Digits(string value) => new((value ?? "").Where(char.IsDigit).ToArray());

  /// <summary>
  /// Only spaces are collapsed, so tabs and line breaks inside a value remain.
  /// </summary>
  private static string Clean(string value)
  {
    return string.IsNullOrWhiteSpace(value)
      ? null
      : string.Join(" ", value.Split(' ', StringSplitOptions.RemoveEmptyEntries));
  }
}
