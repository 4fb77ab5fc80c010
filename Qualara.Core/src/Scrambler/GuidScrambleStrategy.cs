/*
 * Replaces any non-empty input with a new GUID in hex without dashes (32 characters), cut by
 * TakeSubstring to the optional limit. Null and empty input are returned as they are.
 */
using System;
using Qualara.Core.Extensions;

namespace Qualara.Core.Scrambler
{
    public class GuidScrambleStrategy : IScrambleStrategy
    {
        public string Scramble(string input, int? limitSize = null)
        {
            return string.IsNullOrEmpty(input) ? input : GetCleanGuid().TakeSubstring(limitSize);
        }

        private string GetCleanGuid()
        {
            return Guid.NewGuid().ToString().Replace("-", string.Empty);
        }
    }
}
