/*
 * Flags for quote parts; Basic is 0 and the others take bits 1 to 8.
 */
namespace Qualara.Financial.Web.ServiceClients;

[Flags]
public enum SalesOrderQuoteProperties
{
    Basic = 0,
    SalesOrderItems = 1,
    Type = 2,
    EavFieldValues = 4,
    OriginalQuote = 8,
}
