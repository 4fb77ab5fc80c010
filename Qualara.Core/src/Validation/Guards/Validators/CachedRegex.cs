/*
 * Keeps one compiled Regex per distinct pattern string for the life of the process. An invalid
 * pattern throws from the Regex constructor, and nothing is cached for it.
 */
using System.Collections.Concurrent;
using System.Text.RegularExpressions;

namespace Qualara.Core.Validation.Guards.Validators
{
  public static class CachedRegex
  {
    private static readonly ConcurrentDictionary<string, Regex> _regexCache = new ConcurrentDictionary<string, Regex>();

    public static Regex For(string pattern)
    {
      return _regexCache.GetOrAdd(pattern, _ => new Regex(pattern, RegexOptions.Compiled));
    }
  }
}
