/*
 * Rewrites legacy destination column names in a step's mappings to current ones, chosen by the
 * step's action name. Each legacy mapping is renamed in place or, if a mapping for the current
 * name already exists, merged into it and removed.
 */
namespace Qualara.SyncTool.Sync.BaseClasses
{
   public static class LegacyDestinationColumns
   {
      /// <summary>
      /// Action name to (legacy column → current column); lookups are case-sensitive, so names must
      /// match exactly.
      /// </summary>
      private static readonly Dictionary<string, Dictionary<string, string>> _renamesByActionName = new Dictionary<string, Dictionary<string, string>>
      {
         ["Customers"] = new Dictionary<string, string> { ["DebtorCategory"] = "Category" },
         ["Suppliers"] = new Dictionary<string, string> { ["CreditorCategory"] = "Category" },
      };

      public static void ApplyTo(IEnumerable<StepSettings> steps)
      {
         if (steps == null)
            return;

         foreach (var step in steps)
            ApplyTo(step);
      }

      public static void ApplyTo(StepSettings step)
      {
         if (step?.ActionName == null
             || !_renamesByActionName.TryGetValue(step.ActionName, out var renames))
            return;

         var dsms = step.DestinationSourceMappings;
         // ToList snapshots the matches, since the loop removes entries from dsms.
         foreach (var dsm in dsms.Where(d => d.DestinationColumn != null
                                             && renames.ContainsKey(d.DestinationColumn)).ToList())
         {
            var currentColumn = renames[dsm.DestinationColumn];
            var existing = dsms.FirstOrDefault(d => d.DestinationColumn == currentColumn);
            if (existing == null)
            {
               dsm.DestinationColumn = currentColumn;
            }
            else
            {
               // Example: a Customers step with DebtorCategory←X and Category←empty ends with
               // Category←X and no DebtorCategory mapping; an existing non-empty source is kept.
               if (string.IsNullOrEmpty(existing.SourceColumn) && !string.IsNullOrEmpty(dsm.SourceColumn))
                  existing.SourceColumn = dsm.SourceColumn;

               dsms.Remove(dsm);
            }
         }
      }
   }
}
