namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Setting keys are read as exact strings. The MobilePay key sits under the
    /// "Accounting.MobilePay" category.
    /// </summary>
    public static class AccountingSettingNames
    {
        public const string IsBCMicrosoftCloudIntegrationSupported = "Accounting.IsBCMicrosoftCloudIntegrationSupported";
        public const string IsEconomicIntegrationSupported = "Accounting.IsEconomicIntegrationSupported";
        public const string IsInventioItIntegrationSupported = "Accounting.IsInventioItIntegrationSupported";
        public const string IsMobilePayPosIntegrationSupported = "Accounting.MobilePay.IsMobilePayPosIntegrationSupported";

        /// <summary>
        /// Possible values: <see cref="AutomaticSettlementMode"/>.
        /// </summary>
        public const string OpenPostSettlementMode = "Accounting.OpenPostSettlementMode";

        /// <summary>
        /// If value is true, financial entries for outgoing/incoming payment are initially settled against planned settlements.
        /// Possible values if given: true, false.
        /// </summary>
        public const string ShouldSettlePerOu = "Accounting.ShouldSettlePerOu";

        /// <summary>
        /// Unlike the other keys, this one has no "Accounting." prefix. It is looked up exactly as
        /// written.
        /// </summary>
        public const string SkipCopyOrganizationalUnitInDrafts = "SkipCopyOrganizationalUnitInDrafts";

        /// <summary>
        /// Available automatic settlement modes.
        /// Possible values if given: one or more <see cref="AutomaticSettlementMode"/> values.
        /// If not given - all values except <see cref="AutomaticSettlementMode.OpenPost"/> are assumed.
        /// </summary>
        public const string SupportedSettleModes = "Accounting.SupportedSettleModes";
    }
}
