/*
 * Duplicate kinds; None is 1, so a value of 0 matches no member.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum DuplicationKind
    {
        None = 1,
        DuplicateUniqueId,
        ItemsUuid,
        RelatedData
    }
}
