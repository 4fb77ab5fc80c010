/*
 * Nine widget kinds numbered 1 to 9 with no gaps. The zero default names no kind.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum UiWidgetKind
{
    Report = 1,
    
    ExternalUrl = 2,
    
    ApplicationNotes = 3,
    
    Notifications = 4,
    
    DataHealthCheckNotifications = 5,

    Html = 6,

    PowerBiReport = 7,

    SalesOrderList = 8,

    FinancialTaskList = 9,
}
