namespace Qualara.SyncTool.Ai
{
    /// <summary>Which part of QUALARA a setup check or fix operates on.</summary>
    public static class SetupAreas
    {
        /// <summary>
        /// The internal-transfer areas split customer, supplier and journals so each can be checked
        /// and fixed on its own.
        /// </summary>
        public const string Users = "users";
        public const string Groups = "groups";
        public const string DigitalInbox = "digital_inbox";
        public const string InternalTransferCustomer = "internal_transfer_customer";
        public const string InternalTransferSupplier = "internal_transfer_supplier";
        public const string InternalTransferJournals = "internal_transfer_journals";
    }
}
