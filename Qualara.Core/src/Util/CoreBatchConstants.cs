/*
 * Shared batch sizes: a default of 200 items and a smaller option of 100.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Util
{
    [PublicModel]
    public static class CoreBatchConstants
    {
        public static readonly int DefaultBatchSize = 200;
        public static readonly int BatchSize100 = 100;
    }
}
