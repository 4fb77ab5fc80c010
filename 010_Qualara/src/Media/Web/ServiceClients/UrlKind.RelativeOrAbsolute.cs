/*
 * Relative or absolute URL choice; Relative is 0 and so the default.
 */
namespace Qualara.Media.Web.ServiceClients;

public enum UrlKind
{
    Relative = 0,
    Absolute = 1,
}
