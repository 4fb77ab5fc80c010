/*
 * Smart API method kinds numbered 1 (GeneralJournalPost) to 8 (VendorPost) in declaration order.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum InventioItSmartApiMethodKind
{
    GeneralJournalPost = 1,
    GeneralJournalBatchNameGet,
    GlAccountGet,
    DimensionValueGet,
    CustomerGet,
    CustomerPost,
    VendorGet,
    VendorPost,
}
