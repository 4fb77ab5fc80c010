using System;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// This enum is a set of bits. Each bit means related automatic settlement mode.
    /// </summary>
    [Flags]
    public enum AutomaticSettlementMode
    {
        /// <summary>
        /// To use proper settlement option, value of this mode must be equal to 1 (OpenPost : 2^0).
        /// </summary>
        OpenPost = 1,

        /// <summary>
        /// To use proper settlement option, value of this mode must be equal to 2 (Saldo : 2^1).
        /// </summary>
        Saldo = 2,

        /// <summary>
        /// To use proper settlement option, value of this mode must be equal to 3 (Full : 2^0 | 2^1).
        /// </summary>
        Full = 3
    }
}
