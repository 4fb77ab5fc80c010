/*
 * Compiles each member-access expression once per target type and body text, such as it.Range,
 * then reuses the stored delegate. Callers racing on the same key may compile twice, but only one
 * delegate is kept.
 */
using System;
using System.Collections.Concurrent;
using System.Linq.Expressions;

namespace Qualara.Core.Validation.Guards.Validators
{
  public static class DelegatesCache
  {
    private static readonly ConcurrentDictionary<(Type TargetType, string MemberName), Delegate> _delegatesByMemberName = new ConcurrentDictionary<(Type TargetType, string MemberName), Delegate>();

    public static Func<TTarget, TMember> GetCompiledDelegate<TTarget, TMember>(Expression<Func<TTarget, TMember>> expression)
    {
      var key = (TargetType: typeof(TTarget), MemberName: expression.Body.ToString());

      return (Func<TTarget, TMember>)_delegatesByMemberName.GetOrAdd(key, _ => expression.Compile());
    }
  }
}
