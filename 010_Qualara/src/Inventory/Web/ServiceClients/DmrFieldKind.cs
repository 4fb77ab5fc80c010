/*
 * Field identifiers for vehicle data such as registration number, make, model, weights, engine and
 * towing figures, numbered 1 to 32 without gaps. Each value is set explicitly, so any number
 * already stored or sent keeps its meaning only while existing members keep their numbers. A new
 * field would take 33 rather than shift the others.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public enum DmrFieldKind
    {
        RegistrationNumber = 1,

        Vin = 2,

        MakeName = 3,

        ModelName = 4,

        VariantName = 5,

        TypeName = 6,

        ModelYear = 7,

        FirstRegistrationDate = 8,

        Status = 9,

        VehicleKindName = 10,

        UsageName = 11,

        TotalWeight = 12,

        FuelTypeName = 13,

        EngineDisplacement = 14,

        EnginePower = 15,

        KmPerLiter = 16,

        CO2Emission = 17,

        MaxSpeed = 18,

        DoorCount = 19,

        SeatsMin = 20,

        SeatsMax = 21,

        CylinderCount = 22,

        Mileage = 23,

        EmissionNorm = 24,

        RegistrationStatus = 25,

        TypeApprovalNumber = 26,

        TowingCapable = 27,

        TowingWeightWithBrakes = 28,

        TowingWeightWithoutBrakes = 29,

        AxleCount = 30,

        ReadyWeightMin = 31,

        TechnicalTotalWeight = 32,
    }
}
