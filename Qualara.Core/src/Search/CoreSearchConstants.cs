/*
 * Holds search constants; NoWeight is the weight value zero.
 */
namespace Qualara.Core.Search
{
    public static class CoreSearchConstants
    {
        public const int NoWeight = 0;
    }
}
