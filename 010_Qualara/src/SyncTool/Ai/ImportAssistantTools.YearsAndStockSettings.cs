/*
 * These methods let the import assistant read and change tenant setup in the remote accounting and
 * inventory services: financial years, two boolean settings and a machine's serial number. Each
 * one opens a token scope from SessionToken() for its remote calls, resolves the client it needs
 * from _modelController and reads the current state first. Every method that writes asks Confirmed
 * with a Danish prompt first, and a decline returns a failed result with no write. Results come
 * back as ConversionSetupResult (success flag plus English message), while a missing year, root
 * unit or machine throws instead.
 */
using System.Globalization;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response.Result;
using static Qualara.Core.Contract.Api.Response.Result.Extensions;
using Qualara.Core.Contract.Tokens;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Common;
using static Qualara.Core.Contract.Api.Optional;

namespace Qualara.SyncTool.Ai;

public sealed partial class ImportAssistantTools : IImportAssistantTools
{
    /// <summary>
    /// The year is matched on the date part of both start and end, so any time of day in the
    /// arguments is ignored, and a pair with no match throws ArgumentException before any prompt is
    /// shown.
    /// </summary>
    public ConversionSetupResult DeleteFinancialYear(DateTime start, DateTime end)
    {
        // The using block disposes the scope on every exit path, including the early return after
        // a decline and the throw for an unknown year.
        using (TokenContext.BeginScope(SessionToken()))
        {
            var client = _modelController.Resolve<IFinancialPeriodApiServiceClient>();
            // If two periods had identical dates, FirstOrDefault would pick the first one
            // returned.
            var year = client.GetFinancialPeriods(new GetFinancialPeriodsRequest()).UnwrapValues()
                           .FirstOrDefault(it => it.StartDate.Date == start.Date && it.EndDate.Date == end.Date)
                       ?? throw new ArgumentException($"No financial year {start:dd-MM-yyyy} – {end:dd-MM-yyyy}.");

            var confirmed = Confirmed(
                $"Slet regnskabsåret {start:dd-MM-yyyy} – {end:dd-MM-yyyy}? Sapera nægter, hvis der er posteringer i det.");
            if (!confirmed)
                return new ConversionSetupResult(false, "Not confirmed: nothing deleted.");

            var result = client.DeleteFinancialPeriod(
                new DeleteFinancialPeriodCommand { FinancialPeriodId = year.Id }).UnwrapValue();

            // Any DeleteResultCode other than Success counts as not deleted, and a null UsageKinds
            // joins to an empty list in the message.
            var deleted = result.DeleteResultCode == DeleteResultCode.Success;
            return new ConversionSetupResult(deleted, deleted
                ? $"Financial year {start:dd-MM-yyyy} – {end:dd-MM-yyyy} deleted."
                : $"Sapera didn't delete it ({result.DeleteResultCode}): it is used by {
                    string.Join(", ", result.UsageKinds ?? [])}.");
        }
    }

    /// <summary>
    /// Years are sorted by start and dates formatted as yyyy-MM-dd with the invariant culture, so
    /// the output does not vary with machine culture. A year with 12 parts, 3 of them closed,
    /// yields 12 and 3, and null Parts yields 0 and 0.
    /// </summary>
    public IReadOnlyList<FinancialYearInfo> GetFinancialYears()
    {
        using (TokenContext.BeginScope(SessionToken()))
            return _modelController.Resolve<IFinancialPeriodApiServiceClient>()
                .GetFinancialPeriods(new GetFinancialPeriodsRequest()).UnwrapValues()
                .OrderBy(it => it.StartDate)
                .Select(it => new FinancialYearInfo(
                    it.StartDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                    it.EndDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                    it.Kind.ToString(),
                    it.Parts?.Count ?? 0,
                    it.Parts?.Count(part => part.IsClosed) ?? 0))
                .ToList();
    }

    /// <summary>
    /// Only the start date identifies the target year; its end date is taken from the matched
    /// period, not from the caller.
    /// </summary>
    public ConversionSetupResult SetCurrentFinancialYear(DateTime start)
    {
        using (TokenContext.BeginScope(SessionToken()))
        {
            var client = _modelController.Resolve<IFinancialPeriodApiServiceClient>();
            var years = client.GetFinancialPeriods(new GetFinancialPeriodsRequest()).UnwrapValues();
            var target = years.FirstOrDefault(it => it.StartDate.Date == start.Date)
                         ?? throw new ArgumentException($"No financial year starts {start:dd-MM-yyyy}.");

            // A year that is current already returns success with no prompt and no write.
            if (target.Kind == FinancialPeriodKind.Current)
                return new ConversionSetupResult(true,
                    $"{target.StartDate:dd-MM-yyyy} – {target.EndDate:dd-MM-yyyy} is the current year already.");

            // There may be no current year, and then the prompt leaves out its second sentence.
            var currentYear = years.FirstOrDefault(it => it.Kind == FinancialPeriodKind.Current);

            var confirmed = Confirmed(
                $"Gør regnskabsåret {target.StartDate:dd-MM-yyyy} – {target.EndDate:dd-MM-yyyy} til det aktuelle år?" +
                (currentYear is null ? "" : $" I dag er det {currentYear.StartDate:dd-MM-yyyy} – {currentYear.EndDate:dd-MM-yyyy}."));
            if (!confirmed)
                return new ConversionSetupResult(false, "Not confirmed: nothing changed.");

            var result = client.MakePeriodCurrent(
                new MakePeriodCurrentCommand { FinancialPeriodId = target.Id });
            // A refusal comes back as a failed result, not an exception; its message is empty when
            // the error is null.
            if (result.IsFailed)
                return new ConversionSetupResult(false, $"Sapera refused it: {result.ErrorOrValue.Error?.Message}");

            return new ConversionSetupResult(true,
                $"{target.StartDate:dd-MM-yyyy} – {target.EndDate:dd-MM-yyyy} is the current financial year now.");
        }
    }

    /// <summary>
    /// A null unique only reports the current value. Both read and write use the root
    /// organizational unit's level, so the change applies to the whole tenant.
    /// </summary>
    public ConversionSetupResult SetSerialNumberUniqueGlobally(bool? unique, string? reason)
    {
        using (TokenContext.BeginScope(SessionToken()))
        {
            var settings = _modelController.Resolve<ISettingsApiServiceClient>();
            // The root is the first unit without a parent; if none exists the call throws before
            // any setting is read.
            var rootUnit = _modelController.Resolve<IOrganizationalUnitApiServiceClient>()
                               .GetOrganizationalUnits(new GetOrganizationalUnitsRequest())
                               .UnwrapValue()
                               .FirstOrDefault(it => it.Parent is null)
                           ?? throw new InvalidOperationException("No root organizational unit.");

            var rootUnitId = new LevelId { Id = rootUnit.Id, TypeSystemName = nameof(OrganizationalUnit) };

            // With no stored value (no row, or a null BoolValue) the setting is taken as false.
            var currentValue = settings.GetSettingValues(new GetSettingValuesRequest
            {
                CategorySystemName = InventoryProductSettings,
                SettingSystemNames = [SerialNumberUniqueGlobally],
                LevelId = rootUnitId
            }).UnwrapValue().FirstOrDefault()?.BoolValue ?? false;

            // Asking for the value already in place returns success without prompting, so
            // repeating the call is harmless.
            if (unique is null || unique.Value == currentValue)
                return new ConversionSetupResult(true, $"Serial numbers are {Describe(currentValue)}.");

            // The reason is appended as given; a null reason adds nothing after the question.
            var confirmed = Confirmed(
                $"Ændr indstillingen \"Er produktinstansens serienummer globalt unikt\" fra {(currentValue ? "ja" : "nej")} til {(unique.Value ? "ja" : "nej")} for hele lejeren? {reason}");
            if (!confirmed)
                return new ConversionSetupResult(false, $"Not confirmed: serial numbers stay {Describe(currentValue)}.");

            // The command carries a single bool update for this one setting at the root level.
            var result = settings.SetSettingValue(new SetSettingValueCommand
            {
                CategorySystemName = InventoryProductSettings,
                SettingSystemName = SerialNumberUniqueGlobally,
                LevelId = rootUnitId,
                ModelUpdates =
                [
                    new SetBoolSettingValueModelUpdate { Value = unique.Value }
                ]
            });
            if (result.IsFailed)
                return new ConversionSetupResult(false, $"Sapera refused it: {result.ErrorOrValue.Error?.Message}");

            return new ConversionSetupResult(true, $"Serial numbers are {Describe(unique.Value)} now.");

            // The same wording is used for the current, unchanged and new state messages.
            static string Describe(bool value) => value
                ? "globally unique (across all products)"
                : "unique per product";
        }
    }

    /// <summary>
    /// Same flow as the serial-number setting, applied to the stock category's setting for the
    /// default location.
    /// </summary>
    public ConversionSetupResult SetForceDefaultStockLocation(bool? force, string? reason)
    {
        using (TokenContext.BeginScope(SessionToken()))
        {
            var settings = _modelController.Resolve<ISettingsApiServiceClient>();
            var rootUnit = _modelController.Resolve<IOrganizationalUnitApiServiceClient>()
                               .GetOrganizationalUnits(new GetOrganizationalUnitsRequest())
                               .UnwrapValue()
                               .FirstOrDefault(it => it.Parent is null)
                           ?? throw new InvalidOperationException("No root organizational unit.");

            var rootUnitId = new LevelId { Id = rootUnit.Id, TypeSystemName = nameof(OrganizationalUnit) };

            // Unlike the serial-number setting, a missing value defaults to true here, so on a
            // tenant with nothing stored, asking for true changes nothing.
            var current = settings.GetSettingValues(new GetSettingValuesRequest
            {
                CategorySystemName = StockSettings,
                SettingSystemNames = [ForceUseDefaultLocation],
                LevelId = rootUnitId
            }).UnwrapValue().FirstOrDefault()?.BoolValue ?? true;

            // Null force or an unchanged value returns success with no prompt and no write.
            if (force is null || force.Value == current)
                return new ConversionSetupResult(true, $"'Tving brug af standardlokation' is {Describe(current)}.");

            var confirmed = Confirmed(
                $"Ændr indstillingen \"Tving brug af standardlokation\" fra {(current ? "ja" : "nej")} til {(force.Value ? "ja" : "nej")} for hele lejeren? {reason}");
            if (!confirmed)
                return new ConversionSetupResult(false, $"Not confirmed: it stays {Describe(current)}.");

            var result = settings.SetSettingValue(new SetSettingValueCommand
            {
                CategorySystemName = StockSettings,
                SettingSystemName = ForceUseDefaultLocation,
                LevelId = rootUnitId,
                ModelUpdates =
                [
                    new SetBoolSettingValueModelUpdate { Value = force.Value }
                ]
            });
            if (result.IsFailed)
                return new ConversionSetupResult(false, $"Sapera refused it: {result.ErrorOrValue.Error?.Message}");

            return new ConversionSetupResult(true, $"'Tving brug af standardlokation' is {Describe(force.Value)} now.");

            // Each text states where stock is booked in that state, so the caller sees the effect,
            // not just on or off.
            static string Describe(bool value) => value
                ? "on: stock is booked on the unit's default location, the product's location is information only"
                : "off: stock is booked on the line's location (a new line takes the product's own location)";
        }
    }

    /// <summary>
    /// The machine is looked up by its identifier, and the first result with a Success code is
    /// used; when none succeeds the method throws ArgumentException.
    /// </summary>
    public ConversionSetupResult RenameProductInstanceSerialNumber(string identifier, string serialNumber, string reason)
    {
        using (TokenContext.BeginScope(SessionToken()))
        {
            var client = _modelController.Resolve<IProductInstanceApiServiceClient>();
            var instance = client.GetProductInstancesByIdentifiers(
                               new GetProductInstancesByIdentifiersRequest { Identifiers = [identifier] })
                               .UnwrapValue()
                               .FirstOrDefault(it => it.ResultCode == GetResultCode.Success)?.UnwrapValue()
                           ?? throw new ArgumentException($"No machine with identifier '{identifier}'.");

            // The comparison is exact and case-sensitive, so a serial that differs only in letter
            // case still goes through the prompt and update.
            if (instance.SerialNumber == serialNumber)
                return new ConversionSetupResult(true,
                    $"Machine {identifier} has serial number {serialNumber} already.");

            // instance.SerialNumber, read before the update, serves as the old value in the
            // prompt, the note and the final message.
            var confirmed = Confirmed(
                $"Skift serienummer på maskine {identifier} ({instance.Product?.Identifier} {instance.Product?.DisplayName}) fra \"{instance.SerialNumber}\" til \"{serialNumber}\"? {reason}");
            if (!confirmed)
                return new ConversionSetupResult(false, "Not confirmed: nothing changed.");

            // The update sets only the serial number, wrapped with New from Optional, on the
            // entity found above.
            var result = client.UpdateProductInstance(new UpdateProductInstanceCommand
            {
                EntityId = instance.Id,
                ModelUpdates =
                [
                    new ChangeProductInstanceModelUpdate { SerialNumber = New(serialNumber) }
                ]
            });
            if (result.IsFailed)
                return new ConversionSetupResult(false, $"Sapera refused it: {result.ErrorOrValue.Error?.Message}");

            // The note is written only after the rename succeeded, and a failure to write it never
            // undoes the rename.
            var notedIn = "";
            try
            {
                // The first argument is null and the category is "Serienumre"; the returned
                // DecisionsFile is named in the message so the user knows where the entry went.
                notedIn = " Noted in " + NoteDeviation(null,
                        "Serienumre",
                        $"Maskine {identifier} ({instance.Product?.Identifier} {instance.Product?.DisplayName}) har fået serienummer \"{serialNumber}\" i Sapera (i BC \"{
                            instance.SerialNumber}\"). {reason}")
                    .DecisionsFile + " for the report.";
            }
            catch (Exception ex) when (ex is IOException or InvalidOperationException or UnauthorizedAccessException)
            {
                // Only IO, invalid-operation and access errors are caught here; any other
                // exception propagates even though the rename has already been applied.
                notedIn = $" NOT noted for the report ({ex.Message}): note it with note_deviation.";
            }

            // The final message reports both the new and the previous serial number and appends
            // whichever noting outcome applied.
            return new ConversionSetupResult(true,
                $"Machine {identifier} has serial number \"{serialNumber}\" now (was \"{instance.SerialNumber}\").{
                    notedIn}");
        }
    }
}
