namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class DocumentsPage
{
    /// <summary>Which view of a quote's customer is opened.</summary>
    private enum QuoteCustomerTab
    {
        /// <summary>
        /// Zero is the enum default, so an unset tab means none is open.
        /// </summary>
        None = 0,
        Entries = 1,
        Stock = 2,
    }
}
