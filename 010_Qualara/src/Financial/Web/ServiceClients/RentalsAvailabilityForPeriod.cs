/*
 * Bundles busy records with a MoreAvailable flag; the constructor starts the list empty rather
 * than null.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class RentalsAvailabilityForPeriod
{
    public IList<RentalBusyRecord> BusyRecords { get; set; }
    public bool MoreAvailable { get; set; }

    public RentalsAvailabilityForPeriod()
    {
        BusyRecords = new List<RentalBusyRecord>();
    }
}
