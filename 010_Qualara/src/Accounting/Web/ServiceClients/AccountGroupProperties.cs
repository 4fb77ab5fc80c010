using System;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// None (0) means the group is not used by any account. Add new properties as further powers of
    /// two so they can be combined.
    /// </summary>
    [Flags]
    public enum AccountGroupProperties
    {
        /// <summary>
        /// No properties.
        /// </summary>
        None = 0,

        /// <summary>
        /// Contains if account group is used by any account(s).
        /// </summary>
        Accounts = 1
    }
}
