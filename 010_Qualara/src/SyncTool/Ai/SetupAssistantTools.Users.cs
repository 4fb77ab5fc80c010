/*
 * Checks a list of requested new users against the current users, groups and organisational units,
 * and turns each accepted one into a planned change whose deferred write creates the user and then
 * adds its group memberships. CreateUsers loads the three lists once under the active session's
 * token and checks each requested user in a fixed order. It collects a rejection text for each
 * problem and hands the planned changes and rejections to ApplyFinanceFix together with dryRun. A
 * user stops at its first problem, except an unknown group, which is reported while the user is
 * still planned. The file also holds static tables for message templates, action codes and DMR
 * fields, plus helpers for a store's name and clipped text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Tokens;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Common;
using MembershipOperation = Qualara.Security.Web.ServiceClients.MembershipOperation;
using MembershipOperationType = Qualara.Security.Web.ServiceClients.MembershipOperationType;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// The tools through which the setup assistant changes the customer's setup. A write runs only when
/// <c>dryRun</c> is <c>false</c>.
/// </summary>
public sealed partial class SetupAssistantTools : ISetupAssistantTools
{
    /// <inheritdoc />
    public FinanceFixResult CreateUsers(IReadOnlyList<NewUser> users, bool dryRun)
    {
        // The scope is disposed only when the method returns, so the lookups below and any planned
        // writes that ApplyFinanceFix runs during its call all carry the active session's token.
        using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);

        // Deleted users and the user with Id -1 are left out, so they neither block a new login or
        // name nor show up in the dry-run list.
        var existing = _modelController.Resolve<IUserApiServiceClient>()
            .GetAllUsers(new GetAllUsersRequest()).UnwrapValue()
            .Where(it => !it.IsDeleted && it.Id != -1).ToList();
        // Deleted groups are dropped, so a request can't match them; system groups stay matchable
        // here and are hidden only in the dry-run list.
        var groups = _modelController.Resolve<IGroupApiServiceClient>()
            .GetGroups(new GetGroupsRequest()).UnwrapValue()
            .Where(it => !it.IsDeleted).ToList();
        // Units are not filtered, so every returned unit can be matched by name.
        var units = _modelController.Resolve<IOrganizationalUnitApiServiceClient>()
            .GetOrganizationalUnits(new GetOrganizationalUnitsRequest()).UnwrapValue().ToList();

        var rejections = new List<string>();
        var changes = new List<PlannedChange>();
        // Case-insensitive, so "Ole" and "ole" in the same request count as one login.
        var claimed = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);

        foreach (var user in users)
        {
            // Login and name are trimmed before any check, so surrounding spaces neither fail the
            // pattern nor defeat the clash checks.
            var login = user.Login.Trim();
            var name = user.DisplayName.Trim();
            // An empty or whitespace-only email becomes null, which skips the email check and
            // creates the user without an email.
            var email = string.IsNullOrWhiteSpace(user.Email) ? null : user.Email.Trim();

            // The pattern is checked before the name, so this rejection can show an empty name.
            if (!SaperaLogin.IsMatch(login))
            {
                rejections.Add($"{name}: login '{login}' må kun have bogstaver (a-z uden æøå), tal, '_' og '-', 2–50 tegn.");
                continue;
            }
            if (name.Length == 0)
            {
                rejections.Add($"{login}: mangler et navn.");
                continue;
            }
            // The login is claimed before the clash checks below, so a repeat of a login that is
            // later rejected as existing is still reported as a repeat, not as existing.
            if (!claimed.Add(login))
            {
                rejections.Add($"{login}: står flere gange på listen.");
                continue;
            }

            // Logins and display names must not clash with an existing user.
            var sameLogin = existing.FirstOrDefault(it => string.Equals(it.Name, login, System.StringComparison.OrdinalIgnoreCase));
            // An existing user's Name holds its login, so this match is case-insensitive too.
            if (sameLogin is not null)
            {
                rejections.Add($"{login}: findes allerede ({sameLogin.DisplayName}).");
                continue;
            }
            // Existing display names are trimmed before comparing, and one that is null never
            // matches, because name is known to be non-empty here.
            var sameName = existing.FirstOrDefault(it => string.Equals(it.DisplayName?.Trim(), name, System.StringComparison.OrdinalIgnoreCase));
            if (sameName is not null)
            {
                rejections.Add($"{name}: der findes allerede en bruger med det navn (login {sameName.Name}).");
                continue;
            }
            // The only email check is the presence of '@': "ole" is rejected, while "a@b" passes.
            if (email is not null && !email.Contains('@'))
            {
                rejections.Add($"{name}: e-mailen '{email}' er ikke en e-mailadresse.");
                continue;
            }

            // Where no unit is given, the new user is put in the unit of the person doing the setup.
            var unitId = _modelController.ActiveSessionInfo.OrganizationalUnitId;
            var unitLabel = _modelController.ActiveSessionInfo.OrganizationalUnit;
            if (!string.IsNullOrWhiteSpace(user.Unit))
            {
                // Exactly one unit must match. With zero or several matches, the whole user is
                // rejected rather than falling back to the session's unit.
                var candidates = units.Where(it => Matches(user.Unit, it.DisplayName)).ToList();
                if (candidates.Count != 1)
                {
                    rejections.Add(candidates.Count == 0
                        ? $"{name}: afdelingen '{user.Unit}' findes ikke."
                        : $"{name}: afdelingen '{user.Unit}' er tvetydig ({candidates.Count} med det navn).");
                    continue;
                }
                unitId = candidates[0].Id;
                unitLabel = candidates[0].DisplayName;
            }

            // A group that does not exist is reported; the user is still created without it.
            var groupIds = new List<int>();
            var groupNames = new List<string>();
            // A null group list counts as empty. Entries are trimmed, blanks dropped and repeats
            // merged case-insensitively, so "Salg" and " salg " lead to a single lookup and a
            // single membership.
            foreach (var wanted in (user.Groups ?? System.Array.Empty<string>()).Select(it => it.Trim()).Where(it => it.Length > 0).Distinct(System.StringComparer.OrdinalIgnoreCase))
            {
                // Unlike units, several matching groups are not rejected: the first one in the
                // fetched order is taken, matched on either its display name or its name.
                var group = groups.FirstOrDefault(it => Matches(wanted, it.DisplayName, it.Name));
                if (group is null)
                {
                    // This adds to rejections while the user is still planned, so the rejection
                    // list can name users that do get created.
                    rejections.Add($"{name}: gruppen '{wanted}' findes ikke, så brugeren kommer ikke i den.");
                    continue;
                }
                groupIds.Add(group.Id);
                groupNames.Add(group.DisplayName);
            }

            // The pieces become the human-readable line of the change, for example "Ny bruger Ole
            // Hansen (login ohansen) i Butik 1, gruppe Salg, uden e-mail".
            var groupsText = groupNames.Count == 0 ? "" : ", gruppe " + string.Join(", ", groupNames);
            var emailText = email is null ? ", uden e-mail" : $", e-mail {email}";
            // Nothing is written here. The lambda captures this iteration's login, name, email,
            // unitId and groupIds, so each planned write later creates its own user with its own
            // values.
            changes.Add(new PlannedChange(
                $"Ny bruger {name} (login {login}) i {unitLabel}{groupsText}{emailText}",
                () => CreateUser(login, name, email, unitId, groupIds)));
        }

        // Changes and rejections go together to ApplyFinanceFix, which receives dryRun and builds
        // the result whose message is extended below.
        var result = ApplyFinanceFix("Nye brugere", changes, rejections, dryRun);
        if (!dryRun)
        {
            // Outside a dry run, only the password note is added to the message.
            return result with { Message = result.Message + " " + InitialPasswordNote };
        }

        // On a dry run, the message also lists the remaining existing users, as "display name
        // (login)" or just the login when there is no display name, so the requester can see what
        // is already there.
        var existingList = string.Join(", ", existing.Select(it => string.IsNullOrWhiteSpace(it.DisplayName) ? it.Name : $"{it.DisplayName} ({it.Name})"));
        // Only non-system groups are listed, although system groups could still be matched above.
        var groupList = string.Join(", ", groups.Where(it => !it.IsSystem).Select(it => it.DisplayName));
        return result with { Message = $"{result.Message} {InitialPasswordNote} Brugere i Sapera: {existingList}. Grupper: {groupList}." };
    }

    /// <summary>
    /// Tells the customer how the new users come by a password.
    /// </summary>
    private const string InitialPasswordNote = "Brugerne får en tilfældig adgangskode, som ingen kender. Med en e-mail kan de selv vælge en med 'Glemt adgangskode' på Saperas login; ellers sætter en administrator den i Sapera.";

    /// <summary>
    /// Creates one user and then adds its group memberships. The membership call needs created.Id,
    /// so it can only follow the creation; if the creation fails, UnwrapValue lets no membership
    /// call happen.
    /// </summary>
    private void CreateUser(string login, string name, string? email, int unitId, IReadOnlyList<int> groupIds)
    {
        // The email is not a field of the command: it is applied through a model update, and it is
        // left out when null.
        var updates = new List<IModelUpdateContract<User>>();
        if (email is not null)
        {
            updates.Add(new SetEmailUserModelUpdate { EMail = email });
        }

        var created = _modelController.Resolve<IUserApiServiceClient>().CreateUser(new CreateUserCommand
        {
            Name = login,
            DisplayName = name,
            Password = RandomPassword(),
            IsPasswordCaseInvensitive = Optional.New(false),
            OrganizationalUnitId = unitId,
            ModelUpdates = updates,
        }).UnwrapValue();

        // With no groups, no membership call is made at all.
        if (groupIds.Count == 0)
        {
            return;
        }

        // All memberships go in one command with one Add operation per group id, and EnsureSuccess
        // is called on its response.
        _modelController.Resolve<IMembershipApiServiceClient>().UpdateMembership(new UpdateMembershipCommand
        {
            Operations = groupIds.Select(it => new MembershipOperation
            {
                Operation = MembershipOperationType.Add,
                Trustee = new TrusteeReference { Id = created.Id },
                GroupId = it,
            }).ToList(),
        }).EnsureSuccess();
    }

    /// <summary>
    /// A random password that nobody knows.
    /// </summary>
    private static string RandomPassword()
    {
        // 24 random bytes encode to exactly 32 Base64 characters with no '=' padding, because 24
        // is a multiple of 3.
        var body = System.Convert.ToBase64String(System.Security.Cryptography.RandomNumberGenerator.GetBytes(24));
        // Swapping '+' and '/' leaves only letters and digits, and the "Aa1" prefix always gives
        // an upper-case letter, a lower-case letter and a digit: 3 + 32 = 35 characters in all.
        return "Aa1" + body.Replace('+', 'x').Replace('/', 'y');
    }

    /// <summary>
    /// The message and print templates the setup copy is written for, each with a Danish heading.
    /// </summary>
    private static readonly (string Category, string System, string Kind)[] TemplateSettings =
    {
        ("ReportsCategory", "InvoiceReportSubjectTemplate", "Fakturamail, emne"),
        ("ReportsCategory", "InvoiceReportBodyTemplate", "Fakturamail, tekst"),
        ("ReportsCategory", "SalesOrderReportSubjectTemplate", "Ordrebekræftelse, emne"),
        ("ReportsCategory", "SalesOrderReportBodyTemplate", "Ordrebekræftelse, tekst"),
        ("ReportsCategory", "SalesOrderQuoteReportSubjectTemplate", "Tilbudsmail, emne"),
        ("ReportsCategory", "SalesOrderQuoteReportBodyTemplate", "Tilbudsmail, tekst"),
        ("PosReportCategory", "SaleReportSubjectTemplate", "Kassesalg pr. mail, emne"),
        ("PosReportCategory", "SaleReportBodyTemplate", "Kassesalg pr. mail, tekst"),
        ("PosReportCategory", "PosSenderDisplayName", "Kassesalg pr. mail, afsendernavn"),
        ("Settlement", "SettlementReportEmailBody", "Kasserapport pr. mail"),
        ("Settlement", "CashDifferenceEmailSubjectTemplate", "Kassedifference-mail, emne"),
        ("Settlement", "CashDifferenceEmailBodyTemplate", "Kassedifference-mail, tekst"),
        ("PosReceiptPrinter", "PosPrtShopInfoPre", "Bon, top"),
        ("PosReceiptPrinter", "PosPrtShopInfoPost", "Bon, bund"),
        ("PosReceiptPrinter", "PosPrtGiftCardText", "Gavekort, tekst"),
        ("PosReceiptPrinter", "PosPrtRefundCouponText", "Tilgodeseddel, tekst"),
        ("PosReceiptPrinter", "PosSaleReceiptTemplate", "Bonskabelon"),
        ("PosExchangeLabel", "ExchangeLabelDirectPrint.Template", "Ombytningsetiket"),
        ("Labels", "inventory.label.direct.print.template", "Produktetiket"),
        ("SignatureInvitationCategory", "SignatureInvitationEmailBody", "Underskrift, invitationsmail"),
        ("SignatureInvitationCategory", "SignatureInvitationSmsText", "Underskrift, invitations-SMS"),
        ("SignatureInvitationCategory", "SignatureInvitationConfirmationEmailBody", "Underskrift, bekræftelsesmail"),
        ("SignatureInvitationCategory", "SignatureInvitationReceiptEmailBody", "Underskrift, kvitteringsmail"),
        ("AppointmentCategory", "AppointmentEmailBody", "Tidsbestilling, mail"),
    };

    /// <summary>
    /// Words that say the emailed text is still English.
    /// </summary>
    private static readonly Regex EnglishText = new(
        @"\b(Dear|Please|Thank you|has been|Reply to)\b",
        RegexOptions.Compiled);

    /// <summary>
    /// Placeholders the Danish templates were written for.
    /// </summary>
    private static readonly string[] TemplatePlaceholders = { "Kundenavn", "XXXXXXXX" };

    /// <summary>
    /// The action codes a customer can tell apart, with the account the money is booked on.
    /// </summary>
    private static readonly IReadOnlyDictionary<string, ActionCodeAccountMode> ActionCodeKinds =
        new Dictionary<string, ActionCodeAccountMode>(System.StringComparer.OrdinalIgnoreCase)
        {
            ["claim"] = ActionCodeAccountMode.Claim,
            ["part_sale"] = ActionCodeAccountMode.PartSaleSelectedInstance,
            ["cost_related_machine"] = ActionCodeAccountMode.CostRelatedInstance,
            ["cost_selected_machine"] = ActionCodeAccountMode.CostSelectedInstance,
            ["account"] = ActionCodeAccountMode.UseSelectedAccount,
            ["item_manufacturer"] = ActionCodeAccountMode.UseItemManufacturerAccount,
            ["instance_manufacturer"] = ActionCodeAccountMode.UseInstanceManufacturerAccount,
        };

    /// <summary>
    /// The DMR attributes, with the product attribute a value lands in.
    /// </summary>
    private static readonly IReadOnlyList<DmrFieldSpec> DmrFields = new[]
    {
        new DmrFieldSpec(DmrFieldKind.RegistrationNumber, "Registreringsnummer", DmrValueType.Text, false, null, null),
        new DmrFieldSpec(DmrFieldKind.Vin, "Stelnummer", DmrValueType.Text, false, null, null),
        new DmrFieldSpec(DmrFieldKind.MakeName, "Mærke", DmrValueType.Text, true, "Maerke", ProductAttributeKind.String),
        new DmrFieldSpec(DmrFieldKind.ModelName, "Model", DmrValueType.Text, true, "Model", ProductAttributeKind.String),
        new DmrFieldSpec(DmrFieldKind.VariantName, "Variant", DmrValueType.Text, true, "Variant", ProductAttributeKind.String),
        new DmrFieldSpec(DmrFieldKind.TypeName, "Type", DmrValueType.Text, false, null, null),
        new DmrFieldSpec(DmrFieldKind.ModelYear, "Modelår", DmrValueType.Number, true, "Aargang", ProductAttributeKind.Int),
        new DmrFieldSpec(DmrFieldKind.FirstRegistrationDate, "Første registreringsdato", DmrValueType.Date, true, "FoersteRegDato", ProductAttributeKind.Date),
        new DmrFieldSpec(DmrFieldKind.Status, "Status", DmrValueType.Text, false, null, null),
        new DmrFieldSpec(DmrFieldKind.VehicleKindName, "Køretøjsart", DmrValueType.Text, false, null, null),
        new DmrFieldSpec(DmrFieldKind.UsageName, "Anvendelse", DmrValueType.Text, false, null, null),
        new DmrFieldSpec(DmrFieldKind.TotalWeight, "Totalvægt", DmrValueType.Number, false, null, null),
        new DmrFieldSpec(DmrFieldKind.FuelTypeName, "Drivkraft", DmrValueType.Text, true, "Drivkraft", ProductAttributeKind.String),
        new DmrFieldSpec(DmrFieldKind.EngineDisplacement, "Slagvolumen", DmrValueType.Number, false, null, null),
        new DmrFieldSpec(DmrFieldKind.EnginePower, "Største effekt", DmrValueType.Number, false, null, null),
        new DmrFieldSpec(DmrFieldKind.KmPerLiter, "Km/liter", DmrValueType.Number, false, null, null),
        new DmrFieldSpec(DmrFieldKind.CO2Emission, "CO2-udledning", DmrValueType.Number, false, null, null),
        new DmrFieldSpec(DmrFieldKind.MaxSpeed, "Tophastighed", DmrValueType.Number, false, null, null),
        new DmrFieldSpec(DmrFieldKind.DoorCount, "Antal døre", DmrValueType.Number, false, null, null),
        new DmrFieldSpec(DmrFieldKind.SeatsMin, "Sæder (min)", DmrValueType.Number, false, null, null),
        new DmrFieldSpec(DmrFieldKind.SeatsMax, "Sæder (maks)", DmrValueType.Number, false, null, null),
        new DmrFieldSpec(DmrFieldKind.CylinderCount, "Antal cylindre", DmrValueType.Number, false, null, null),
        new DmrFieldSpec(DmrFieldKind.Mileage, "Kilometerstand (DMR's, fra seneste syn)", DmrValueType.Number, false, null, null),
        new DmrFieldSpec(DmrFieldKind.EmissionNorm, "Euronorm", DmrValueType.Text, false, null, null),
        new DmrFieldSpec(DmrFieldKind.RegistrationStatus, "Registreringsstatus", DmrValueType.Text, false, null, null),
        new DmrFieldSpec(DmrFieldKind.TypeApprovalNumber, "Typegodkendelsesnummer", DmrValueType.Text, false, null, null),
        new DmrFieldSpec(DmrFieldKind.TowingCapable, "Kan trække", DmrValueType.Boolean, false, null, null),
        new DmrFieldSpec(DmrFieldKind.TowingWeightWithBrakes, "Trækvægt med bremser", DmrValueType.Number, false, null, null),
        new DmrFieldSpec(DmrFieldKind.TowingWeightWithoutBrakes, "Trækvægt uden bremser", DmrValueType.Number, false, null, null),
        new DmrFieldSpec(DmrFieldKind.AxleCount, "Antal aksler", DmrValueType.Number, false, null, null),
        new DmrFieldSpec(DmrFieldKind.ReadyWeightMin, "Køreklar vægt (min)", DmrValueType.Number, false, null, null),
        new DmrFieldSpec(DmrFieldKind.TechnicalTotalWeight, "Teknisk totalvægt", DmrValueType.Number, false, null, null),
    };

    /// <summary>
    /// Only ASCII letters, digits, '_' and '-' with 2 to 50 characters, anchored at both ends:
    /// "ohansen" passes, while "o.hansen", "x" and names with æ, ø or å fail.
    /// </summary>
    private static readonly Regex SaperaLogin = new(@"^[A-Za-z0-9_-]{2,50}$");
    /// <summary>
    /// Uses the organisation name when it is non-blank, otherwise the actor text, and the literal
    /// "Butik" when both are blank.
    /// </summary>
    internal static string StoreName(Actor store)
        => string.IsNullOrWhiteSpace(store.OrganizationFieldset?.OrganizationName)
            ? (string.IsNullOrWhiteSpace(store.ActorText) ? "Butik" : store.ActorText)
            : store.OrganizationFieldset!.OrganizationName;
    /// <summary>
    /// Null or empty text gives "". Text over 80 characters is cut to its first 80 plus "…": a
    /// 100-character text becomes 81 characters, while an 80-character text is returned unchanged.
    /// </summary>
    internal static string Clip(string? text)
        => string.IsNullOrEmpty(text) ? "" : text.Length > 80 ? text[..80] + "…" : text;

    private sealed partial record PlannedChange(string Text, System.Action Write);
}
