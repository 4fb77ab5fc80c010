/*
 * Media source kinds; Internal is 0 and so is also the default value, followed by Youtube and
 * Vimeo.
 */
namespace Qualara.Media.Web.ServiceClients;

public enum MediaSourceKind
{
    Internal = 0,
    Youtube = 1,
    Vimeo = 2,
}
