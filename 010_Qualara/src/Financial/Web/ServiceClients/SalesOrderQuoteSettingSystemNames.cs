/*
 * Holds setting names for sales order quotes; the operator-selection strings end in
 * AtQuoteCreation, so they differ from the sales order settings' strings.
 */
namespace Qualara.Financial.Web.ServiceClients;

public static class SalesOrderQuoteSettingSystemNames
{
    public const string Category = "SalesOrderQuoteCategory";

    public const string ForceOperatorSelectionAtCreation = "ForceOperatorSelectionAtQuoteCreation";
    public const string ShowOperatorSelectionAtCreation = "ShowOperatorSelectionAtQuoteCreation";
}
