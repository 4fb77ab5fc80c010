using System;

namespace Qualara.Accounting.Web.ServiceClients
{
    [Flags]
    public enum AppendixProperties
    {
        /// <summary>
        /// Only None is 0. Every other member is a distinct bit, so several properties can be
        /// checked at once.
        /// </summary>
        None = 0,

        //If existence of draft property should be checked.
        Draft = 1,

        //If existence of draft entry property should be checked.
        DraftEntries = 2,

        //If existence of financial entry property should be checked.
        FinancialEntries = 4
    }
}
