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
    /// Missing make or model leave no leading or trailing blanks because of Trim, though a double
    /// space can remain between parts. The year appears in parentheses only when present.
    /// </summary>
    public static string Caption(DmrVehicle vehicle) =>
        $"{vehicle.MakeName} {vehicle.ModelName}{(vehicle.ModelYear == null ? "" : $" ({vehicle.ModelYear})")}"
            .Trim();

    /// <summary>
    /// Værdien i det enkelte felt. Brændstoffet er det som er mærket primært,
    /// ellers det første.
    /// </summary>
    public static object? Value(DmrVehicle vehicle, DmrFieldKind kind) {
        // With two fuels where only the second has IsPrimary true, the second is used. If none is
        // marked primary, the first is used.
        var fuel = vehicle.Fuels?.FirstOrDefault(it => it.IsPrimary == true)
                   ?? vehicle.Fuels?.FirstOrDefault();

        // The number kinds map to names, not numbers. TaraWeight reads TechnicalTotalWeight and
        // ReadyWeight reads ReadyWeightMin. An unlisted kind gives null.
        return kind switch {
            DmrFieldKind.RegistrationNumber => vehicle.RegistrationNumber,
            DmrFieldKind.Vin                => vehicle.Vin,
            DmrFieldKind.MakeNumber         => vehicle.MakeName,
            DmrFieldKind.ModelNumber        => vehicle.ModelName,
            DmrFieldKind.Variant            => vehicle.VariantName,
            DmrFieldKind.Type               => vehicle.TypeName,
            DmrFieldKind.ConstructionYear   => vehicle.ModelYear,
            DmrFieldKind.FirstRegistration  => vehicle.FirstRegistrationDate?.LocalDateTime.Date,
            DmrFieldKind.VehicleState       => vehicle.Status,
            DmrFieldKind.VehicleKind        => vehicle.VehicleKindName,
            DmrFieldKind.Usage              => vehicle.UsageName,
            DmrFieldKind.TotalWeight        => vehicle.TotalWeight,
            DmrFieldKind.FuelType           => fuel?.FuelTypeName,
            DmrFieldKind.Displacement       => vehicle.Motor?.Displacement,
            DmrFieldKind.Power              => vehicle.Motor?.MaxPower,
            DmrFieldKind.Consumption        => fuel?.KmPerLiter,
            DmrFieldKind.Co2                => fuel?.CO2Emission,
            DmrFieldKind.MaxSpeed           => vehicle.MaxSpeed,
            DmrFieldKind.Doors              => vehicle.DoorCount,
            DmrFieldKind.SeatsMin           => vehicle.SeatsMin,
            DmrFieldKind.SeatsMax           => vehicle.SeatsMax,
            DmrFieldKind.Cylinders          => vehicle.Motor?.CylinderCount,
            DmrFieldKind.Odometer           => vehicle.Motor?.Mileage,
            DmrFieldKind.TypeApproval       => vehicle.NormName,
            DmrFieldKind.RegistrationStatus => vehicle.RegistrationStatus,
            DmrFieldKind.ApprovalNumber     => vehicle.TypeApprovalNumber,
            DmrFieldKind.TowingCapable      => vehicle.TowingCapable,
            DmrFieldKind.TowingLoaded       => vehicle.TowingWeightWithBrakes,
            DmrFieldKind.TowingUnloaded     => vehicle.TowingWeightWithoutBrakes,
            DmrFieldKind.AxleCount          => vehicle.AxleCount,
            DmrFieldKind.ReadyWeight        => vehicle.ReadyWeightMin,
            DmrFieldKind.TaraWeight         => vehicle.TechnicalTotalWeight,
            _ => null
        };
    }

    /// <summary>
    /// The order matters: string and DateTime are matched before IFormattable, which DateTime also
    /// implements. Booleans stay as "true" or "false" rather than being localized. Numbers use the
    /// current culture, so a decimal point may be a comma.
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
