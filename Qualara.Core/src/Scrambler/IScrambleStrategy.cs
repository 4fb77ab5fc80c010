/*
 * Scrambles a string and takes an optional size limit.
 */
namespace Qualara.Core.Scrambler
{
    public interface IScrambleStrategy
    {
        string Scramble(string input, int? limitSize = null);
    }
}
