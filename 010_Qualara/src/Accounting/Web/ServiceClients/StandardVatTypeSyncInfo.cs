/*
 * Holds the cleared standard VAT type code together with its New counterpart.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class StandardVatTypeSyncInfo
{
    public string ClearedStandardVatTypeCode { get; set; }
    public string ClearedStandardVatTypeCodeNew { get; set; }
}
