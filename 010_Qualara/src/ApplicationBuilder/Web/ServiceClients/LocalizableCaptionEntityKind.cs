/*
 * Entity kinds with localizable captions, numbered 1 to 5, with no zero member.
 */
namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public enum LocalizableCaptionEntityKind
{
    ProductInstance = 1,
    SalesOrder = 2,
    SerialNumber = 3,
    EmailKindPrimary = 4,
    EmailKindSecondary = 5,
}
