using System;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// This enum is a set of bits. Each bit means related due entries automatic settlement mode.
    /// </summary>
    [Flags]
    public enum DueEntriesAutomaticSettlementMode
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
        /// To use proper settlement option, value of this mode must be equal to 4 (AppendixInternal : 2^2).
        /// </summary>
        AppendixInternal = 4,

        /// <summary>
        /// To use proper settlement option, value of this mode must be equal to 7 (Full : 2^0 | 2^1 | 2^2).
        /// </summary>
        Full = OpenPost | Saldo | AppendixInternal
    }
}
