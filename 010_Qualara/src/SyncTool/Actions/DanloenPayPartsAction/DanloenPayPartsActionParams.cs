namespace Qualara.SyncTool.Actions.DanloenPayPartsAction;

public static class DanloenPayPartsSettingNames
{
    public const string DanloenEnvironment = nameof(DanloenEnvironment);
    public const string DanloenClientId = nameof(DanloenClientId);
    public const string DanloenClientSecret = nameof(DanloenClientSecret);
    public const string DanloenRedirectPort = nameof(DanloenRedirectPort);
    public const string DanloenReconnect = nameof(DanloenReconnect);
    public const string DanloenPeriodFrom = nameof(DanloenPeriodFrom);
    public const string DanloenPeriodTo = nameof(DanloenPeriodTo);
    public const string DanloenPayPartMapping = nameof(DanloenPayPartMapping);
    public const string DanloenSearchTagType = nameof(DanloenSearchTagType);
    public const string DanloenDefaultPayPartCode = nameof(DanloenDefaultPayPartCode);
    public const string DanloenEmployeeMapping = nameof(DanloenEmployeeMapping);
    public const string DanloenOnlyApproved = nameof(DanloenOnlyApproved);
    public const string DanloenCorrectionDays = nameof(DanloenCorrectionDays);
    public const string DanloenUnitsScale = nameof(DanloenUnitsScale);
    public const string DanloenDryRun = nameof(DanloenDryRun);
}

/// <summary>
/// The kinds of problems the step can report.
/// </summary>
public enum DanloenProblemKind
{
    // A salary transaction has no mapped QUALARA employee
    NoEmployee,
    // ... or the employee is no longer active
    InactiveEmployee,
    // ... or it is for a type/pay part that has no QUALARA pay part mapped
    NoPayPartCode,
    // ... or the employee has several wage types with the same search tag
    SeveralSearchTags,
    // ... or the mapping points at a QUALARA pay part that does not exist
    UnknownPayPartCode,
    // ... or a cased-units type has no units
    PayPartCodeNoUnits
}
