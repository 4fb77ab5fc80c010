/*
 * Notice field system name; the value is the member name without SystemName.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public static class CustomerSupplierNoticeFieldConstants
    {
        public const string NoticeFieldSystemName = "NoticeField";
    }
}
