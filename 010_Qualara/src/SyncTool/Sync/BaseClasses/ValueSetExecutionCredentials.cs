/*
 * Immutable record of user, platform, tenant, organizational unit and password-credential values,
 * built from application settings or from named parameters. FromSettings gives base values;
 * FromParameters and FromValueSet turn parameters or a value set's stored values into a
 * case-insensitive name map, and FromValues picks each field by its known parameter name, using
 * the fallback record's field when the name is missing or blank.
 */
namespace Qualara.SyncTool.Sync.BaseClasses
{
   public sealed record ValueSetExecutionCredentials(
      string UserName,
      string Platform,
      string Tenant,
      string OrganizationalUnit,
      string PasswordCredential)
   {
      public static ValueSetExecutionCredentials FromSettings(Settings settings)
      {
         // Null settings values become empty strings, and the password credential is always empty
         // here.
         return new ValueSetExecutionCredentials(
             settings.User ?? string.Empty,
             settings.TargetPlatform ?? string.Empty,
             settings.Tenant ?? string.Empty,
             settings.OrganizationalUnit ?? string.Empty,
             string.Empty);
      }

      public static ValueSetExecutionCredentials FromParameters(
          IEnumerable<GlobalParameterInfo> parameters,
          ValueSetExecutionCredentials fallback)
      {
         // Blank names are dropped and names differing only in case are grouped, so the first such
         // parameter wins: UserName=a followed by username=b gives a.
         var dictionary = parameters
             .Where(parameter => !string.IsNullOrWhiteSpace(parameter.ParameterName))
             .GroupBy(parameter => parameter.ParameterName, StringComparer.OrdinalIgnoreCase)
             .ToDictionary(group => group.Key, group => group.First().ParameterValue, StringComparer.OrdinalIgnoreCase);

         return FromValues(dictionary, fallback);
      }

      public static ValueSetExecutionCredentials FromValueSet(
          GlobalParameterValueSetInfo valueSet,
          ValueSetExecutionCredentials fallback)
      {
         var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
         foreach (var item in GlobalParameterValueSetInfo.ParseValues(valueSet.Values))
         {
            // Indexer assignment lets a later duplicate key overwrite an earlier one, unlike
            // FromParameters, where the first wins.
            values[item.Key] = item.Value;
         }

         return FromValues(values, fallback);
      }

      private static ValueSetExecutionCredentials FromValues(
          IReadOnlyDictionary<string, string> values,
          ValueSetExecutionCredentials fallback)
      {
         return new(
             GetValue(values, SystemKnownGlobalParameterNames.UserName, fallback.UserName),
             GetValue(values, SystemKnownGlobalParameterNames.Platform, fallback.Platform),
             GetValue(values, SystemKnownGlobalParameterNames.TenantName, fallback.Tenant),
             GetValue(values, SystemKnownGlobalParameterNames.OrganizationalUnit, fallback.OrganizationalUnit),
             GetValue(values, SystemKnownGlobalParameterNames.PasswordCredential, fallback.PasswordCredential));
      }

      private static string GetValue(IReadOnlyDictionary<string, string> values, string name, string fallback)
      {
         // Missing or whitespace values yield the fallback unchanged; others are trimmed, so "
         // alice " becomes "alice".
         if (!values.TryGetValue(name, out var value) || string.IsNullOrWhiteSpace(value))
         {
            return fallback;
         }

         return value.Trim();
      }
   }
}
