/*
 * Unknown is the zero default, and 2 has no name. Values 6 to 8 and 11 to 14 name failures or an
 * error, Discarded is 10, and ReadyForProcessing is 9.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum SettlementState
{
    Unknown = 0,
    
    Draft = 1,

    AppendicesCreated = 3,

    AppendixesSent = 4,

    AppendixesAccepted = 5,
    
    AppendixGenerationFailed = 6,

    AppendicesProcessingFailed = 7,

    AppendicesSendToSeldatixFailed = 8,
    
    ReadyForProcessing = 9,
    
    Discarded = 10,
    
    Error = 11,

    AppendicesSendToEconomicFailed = 12,

    AppendicesSendToInventioItFailed = 13,

    AppendicesSendFailed = 14,
}
