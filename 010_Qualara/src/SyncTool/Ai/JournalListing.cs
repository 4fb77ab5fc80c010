using System.Collections.Generic;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// The journals valid for one action parameter, plus an explicit lookup-failure flag so a
/// failure can never be mistaken for "no journals configured".
/// </summary>
public sealed record JournalListing(
    string ActionName,
    string Kind,
    string ParameterName,
    IReadOnlyList<JournalInfo> Journals,
    string OrganizationalUnit,
    bool LookupFailed);
