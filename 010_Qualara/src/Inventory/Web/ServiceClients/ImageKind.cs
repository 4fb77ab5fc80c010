/*
 * Lists image kinds; the only member, Png, is 1, so the default value 0 names no kind.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public enum ImageKind
{
    Png = 1
}
