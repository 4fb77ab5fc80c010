/*
 * Finds and deletes non-system financial custom fields through a service client resolved from the
 * model controller, with each call made inside a token scope opened from the active session's
 * token. FindUnused lists all fields, filters them, asks for the usage of each one up to a cap,
 * and returns the unused ones with counts and a truncation flag. Delete lists the fields again to
 * map system names to ids, then removes each requested name and records one outcome string per
 * name. The two methods share no state beyond the controller, so Delete does not depend on
 * FindUnused having run.
 */
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Tokens;
using Qualara.Financial.Web.ServiceClients;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Ai.SurveySetup;

public sealed class SurveyFieldCleanup
{
    /// <summary>
    /// Caps the per-field usage calls in FindUnused: with 620 matching candidates, only the first
    /// 500 are checked and the result is flagged truncated.
    /// </summary>
    private const int MaxFieldsToCheck = 500;

    private readonly ModelController _modelController;

    public SurveyFieldCleanup(ModelController modelController)
    {
        _modelController = modelController ?? throw new ArgumentNullException(nameof(modelController));
    }

    public UnusedFieldsResult FindUnused(string? systemNameContains)
    {
        try
        {
            using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
            var client = _modelController.Resolve<IFinancialCustomFieldApiServiceClient>();

            var fieldsRes = client.GetFinancialEavFields(new GetFinancialEavFieldsRequest());
            // A failed listing gives an empty result with the last flag set, which is the same
            // shape the catch block returns for any exception thrown while listing or checking
            // usage.
            if (fieldsRes.IsFailed)
                return new UnusedFieldsResult(Array.Empty<UnusedFieldInfo>(), 0, 0, false, true);

            // Drops null fields, system fields and fields with a blank name. The filter is a
            // case-insensitive substring match, so "sat" keeps "CustomerSatisfaction", and a null
            // or blank filter keeps every field.
            var candidates = fieldsRes.UnwrapValue()
                .Where(f => f is not null && !f.IsSystem && !string.IsNullOrWhiteSpace(f.SystemName))
                .Where(f => string.IsNullOrWhiteSpace(systemNameContains) ||
                            f.SystemName.IndexOf(systemNameContains!, StringComparison.OrdinalIgnoreCase) >= 0)
                .ToList();

            var truncated = candidates.Count > MaxFieldsToCheck;
            var toCheck = truncated ? candidates.Take(MaxFieldsToCheck).ToList() : candidates;

            var unused = new List<UnusedFieldInfo>();
            var usedCount = 0;
            foreach (var field in toCheck)
            {
                var usageRes = client.GetFinancialEavFieldUsage(new GetFinancialEavFieldUsageRequest { FieldId = field.Id });
                // A field whose usage call fails is skipped. It still counts in toCheck.Count but
                // is neither unused nor used, so the checked count can exceed the sum of the other
                // two.
                if (usageRes.IsFailed)
                    continue;

                var usage = usageRes.UnwrapValue().GetValueOrDefault();
                // A missing usage value is treated the same as an unused field.
                if (usage is null || !usage.IsUsed)
                {
                    unused.Add(new UnusedFieldInfo(field.SystemName, field.DisplayName, field.Id));
                    continue;
                }

                usedCount++;
            }

            return new UnusedFieldsResult(
                unused.OrderBy(u => u.SystemName, StringComparer.OrdinalIgnoreCase).ToList(),
                toCheck.Count,
                usedCount,
                truncated,
                false);
        }
        catch
        {
            return new UnusedFieldsResult(Array.Empty<UnusedFieldInfo>(), 0, 0, false, true);
        }
    }

    public DeleteFieldsResult Delete(IReadOnlyList<string> systemNames)
    {
        var outcomes = new List<DeleteFieldOutcome>();
        var deletedCount = 0;

        // Here the scope, resolve and listing sit outside any try, so exceptions from them
        // propagate to the caller rather than becoming a result.
        using var _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
        var client = _modelController.Resolve<IFinancialCustomFieldApiServiceClient>();

        var lookup = new Dictionary<string, EavField>(StringComparer.OrdinalIgnoreCase);
        var fieldsRes = client.GetFinancialEavFields(new GetFinancialEavFieldsRequest());
        // When the listing fails, the lookup stays empty and every requested name is reported as
        // "NotFound".
        if (!fieldsRes.IsFailed)
        {
            foreach (var field in fieldsRes.UnwrapValue())
            {
                if (field is null || string.IsNullOrWhiteSpace(field.SystemName))
                    continue;
                // Names that differ only in case share one key, so the later field in the listing
                // wins.
                lookup[field.SystemName] = field;
            }
        }

        // Duplicate names differing only in case are handled once, under the first spelling given.
        foreach (var systemName in systemNames.Distinct(StringComparer.OrdinalIgnoreCase))
        {
            if (!lookup.TryGetValue(systemName, out var field))
            {
                outcomes.Add(new DeleteFieldOutcome(systemName, "NotFound"));
                continue;
            }

            if (field.IsSystem)
            {
                outcomes.Add(new DeleteFieldOutcome(systemName, "Error: system field, not deletable"));
                continue;
            }

            try
            {
                var res = client.RemoveFinancialEavField(new RemoveFinancialEavFieldCommand { FieldId = field.Id });
                if (res.IsFailed)
                {
                    outcomes.Add(new DeleteFieldOutcome(systemName, $"Error: {res.Error?.ToString() ?? "unknown"}"));
                    continue;
                }

                var result = res.UnwrapValue();
                var code = result.ResultCode;
                outcomes.Add(new DeleteFieldOutcome(systemName, code.ToString()));
                // Only Success counts toward deletedCount; any other code is still recorded as an
                // outcome by name.
                if (code == Qualara.Core.Contract.Api.Response.Result.DeleteResultCode.Success)
                    deletedCount++;
            }
            catch (Exception ex)
            {
                // An exception on one field is recorded as its outcome, and the loop goes on to
                // the next name.
                outcomes.Add(new DeleteFieldOutcome(systemName, $"Error: {ex.Message}"));
            }
        }

        return new DeleteFieldsResult(outcomes, deletedCount);
    }
}
