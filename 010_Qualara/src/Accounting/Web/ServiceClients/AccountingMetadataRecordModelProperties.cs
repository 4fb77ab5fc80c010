using System;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Properties of accounting metadata record.
    /// </summary>
    [Flags]
    public enum AccountingMetadataRecordModelProperties
    {
        /// <summary>
        /// Basic.
        /// </summary>
        Basic = 1,

        /// <summary>
        /// Export after book settings.
        /// </summary>
        ExportAfterBookSettings = 2,

        /// <summary>
        /// Financial periods of book setup.
        /// </summary>
        FinancialPeriods = 4,
    }
}
