/*
 * Unknown is zero, so an unset value reads as Unknown. The numbers 5, 6, 7 and 9 have no name, and
 * casting one of them gives an undefined value.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum SaleState
{
    Unknown = 0,

    Draft = 1,

    Parked = 2,

    Completed = 3,

    Discarded = 4,
    
    InPayment = 8,
    
    Reserved = 10,
    
    OnLoan = 11,
    
    ConvertedToSalesOrder = 12,
    
    ConvertedToInvoice = 13,
    
    InComposition = 14
}
