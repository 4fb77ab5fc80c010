/*
 * Turns a DMR vehicle into display data. Caption builds a heading from make, model and an optional
 * model year. Value maps a field kind to the matching vehicle property, with fuel fields read from
 * one selected fuel entry. Text then formats any such value as a string in the current culture.
 */
using Qualara.Dmr.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// DMR-køretøjer: overskrift og værdien i de enkelte felter på en vare
/// meldt til DMR.
/// </summary>
public static class DmrVehicles
{
    /// <summary>
    /// The parts are joined with spaces and then trimmed, so a missing make or model leaves no
    /// stray space. For example, make "A", model "B" and year 2019 give "A B (2019)", and with no
    /// make the result is "B (2019)".
    /// </summary>
    public static string Caption(DmrVehicle vehicle) =>
        $"{vehicle.MakeName} {vehicle.ModelName}{(vehicle.ModelYear == null ? "" : $" ({vehicle.ModelYear})")}"
            .Trim();

    /// <summary>
    /// Værdien i det enkelte felt. Brændstoffet er det som er mærket primært,
    /// ellers det første.
    /// </summary>
    public static object? Value(DmrVehicle vehicle, DmrFieldKind kind) {
        // The comparison `== true` treats a null IsPrimary as not primary. The result is null when
        // Fuels is null or empty. It is computed once before the switch, even for kinds that read
        // no fuel field.
        var fuel = vehicle.Fuels?.FirstOrDefault(it => it.IsPrimary == true)
                   ?? vehicle.Fuels?.FirstOrDefault();

        // Kinds not listed here give null, as do null Motor or fuel parents. The first
        // registration date is taken in local time, and its time part is dropped so that Text
        // shows a short date.
        return kind switch {
            DmrFieldKind.RegistrationNumber => vehicle.RegistrationNumber,
            DmrFieldKind.Vin                => vehicle.Vin,
            DmrFieldKind.MakeName           => vehicle.MakeName,
            DmrFieldKind.ModelName          => vehicle.ModelName,
            DmrFieldKind.VariantName        => vehicle.VariantName,
            DmrFieldKind.TypeName           => vehicle.TypeName,
            DmrFieldKind.ModelYear          => vehicle.ModelYear,
            DmrFieldKind.FirstRegistrationDate => vehicle.FirstRegistrationDate?.LocalDateTime.Date,
            DmrFieldKind.Status             => vehicle.Status,
            DmrFieldKind.VehicleKindName       => vehicle.VehicleKindName,
            DmrFieldKind.UsageName             => vehicle.UsageName,
            DmrFieldKind.TotalWeight        => vehicle.TotalWeight,
            DmrFieldKind.FuelTypeName          => fuel?.FuelTypeName,
            DmrFieldKind.EngineDisplacement       => vehicle.Motor?.Displacement,
            DmrFieldKind.EnginePower             => vehicle.Motor?.MaxPower,
            DmrFieldKind.KmPerLiter         => fuel?.KmPerLiter,
            DmrFieldKind.CO2Emission               => fuel?.CO2Emission,
            DmrFieldKind.MaxSpeed           => vehicle.MaxSpeed,
            DmrFieldKind.DoorCount             => vehicle.DoorCount,
            DmrFieldKind.SeatsMin           => vehicle.SeatsMin,
            DmrFieldKind.SeatsMax           => vehicle.SeatsMax,
            DmrFieldKind.CylinderCount         => vehicle.Motor?.CylinderCount,
            DmrFieldKind.Mileage            => vehicle.Motor?.Mileage,
            DmrFieldKind.EmissionNorm      => vehicle.NormName,
            DmrFieldKind.RegistrationStatus => vehicle.RegistrationStatus,
            DmrFieldKind.TypeApprovalNumber     => vehicle.TypeApprovalNumber,
            DmrFieldKind.TowingCapable      => vehicle.TowingCapable,
            DmrFieldKind.TowingWeightWithBrakes      => vehicle.TowingWeightWithBrakes,
            DmrFieldKind.TowingWeightWithoutBrakes    => vehicle.TowingWeightWithoutBrakes,
            DmrFieldKind.AxleCount          => vehicle.AxleCount,
            DmrFieldKind.ReadyWeightMin       => vehicle.ReadyWeightMin,
            DmrFieldKind.TechnicalTotalWeight        => vehicle.TechnicalTotalWeight,
            _ => null
        };
    }

    /// <summary>
    /// The order of cases matters. Strings, DateTime and bool are matched before IFormattable, so
    /// dates get the short "d" pattern and booleans give lowercase "true"/"false" regardless of
    /// culture. Other numbers use current-culture formatting, so 1.5 becomes "1,5" under a
    /// comma-decimal culture.
    /// </summary>
    public static string? Text(object? value) =>
        value switch {
            null     => null,
            string s => s,
            DateTime date => date.ToString("d", System.Globalization.CultureInfo.CurrentCulture),
            bool flag => flag ? "true" : "false",
            IFormattable number => number.ToString(null, System.Globalization.CultureInfo.CurrentCulture),
            _ => value.ToString()
        };
}
