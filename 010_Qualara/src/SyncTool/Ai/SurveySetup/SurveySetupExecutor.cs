/*
 * Holds a snapshot of existing setup: fields by system name with id and field type, survey type
 * ids by system name, and the set of valid field type names.
 */
using Qualara.Core.Config;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Financial.Web.ServiceClients;
using Qualara.SyncTool.Common;
using System.Net.Http;

namespace Qualara.SyncTool.Ai.SurveySetup;

public sealed record ExistingField(int Id, string SystemName, string FieldTypeSystemName);

public sealed class SurveySetupState
{
    public required IReadOnlyDictionary<string, ExistingField> FieldsBySystemName { get; init; }
    public required IReadOnlyDictionary<string, int> SurveyTypeIdsBySystemName { get; init; }
    public required IReadOnlySet<string> ValidFieldTypes { get; init; }
}
