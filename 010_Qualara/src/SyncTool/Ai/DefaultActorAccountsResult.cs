namespace Qualara.SyncTool.Ai;

/// <summary>
/// The default customer and supplier account numbers for an organizational unit,
/// with a flag telling whether the lookup failed.
/// </summary>
public sealed record DefaultActorAccountsResult(
    int? CustomerAccountNumber,
    int? SupplierAccountNumber,
    string OrganizationalUnit,
    bool LookupFailed);
