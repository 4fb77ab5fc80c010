/*
 * Choice of relative or absolute URL; Relative is 0 and therefore the default value.
 */
namespace Qualara.Media.Web.ServiceClients;

public enum UrlKind
{
    Relative = 0,
    Absolute = 1,
}
