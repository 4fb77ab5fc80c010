/*
 * Collects errors, warnings and info messages for one operation; success means no errors, so
 * warnings alone never fail it. Results merge by appending another result's three lists, while
 * Skipped stays unchanged.
 */
using Qualara.Core.Contract.Api.Response;

namespace Qualara.SyncTool.Sync.BaseClasses;

public class OperationResult
{
   public readonly List<Error> Errors = new();
   public readonly List<string> Info = new();
   public readonly List<string> Warnings = new();
   public bool IsSuccess => !Errors.Any();
   public bool Skipped { get; set; }

   public void Add(Error error)
   {
      if (error == null)
         return;
      Errors.Add(error);
   }

   public void AddRange(IEnumerable<Error> errors)
   {
      Errors.AddRange(errors.Where(e => e != null));
   }

   public void Add(OperationResult mergeWith)
   {
      Errors.AddRange(mergeWith.Errors);
      Warnings.AddRange(mergeWith.Warnings);
      Info.AddRange(mergeWith.Info);
   }
}
