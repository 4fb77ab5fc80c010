namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed partial class Invoices
{
    /// <summary>Kundeskift på én kladde (ChangeCustomerAsync): ændringerne bygges i Invoices.CustomerSwitchUpdates.</summary>
    private sealed partial class CustomerSwitch(int invoiceId, int customerId, int? addressId)
    {
        /// <summary>Besked til brugeren, når fakturaen bliver i sin butik; ellers null.</summary>
        public string? note;
    }
}
