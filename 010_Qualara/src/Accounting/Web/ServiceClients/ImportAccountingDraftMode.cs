/*
 * Import draft modes: File is 1, and the next member is 2 by implicit numbering.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum ImportAccountingDraftMode
{
    File = 1,
    Aiia,
}
