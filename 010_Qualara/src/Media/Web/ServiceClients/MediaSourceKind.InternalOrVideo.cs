/*
 * Where media comes from; Internal is 0, so it is the default value.
 */
namespace Qualara.Media.Web.ServiceClients;

public enum MediaSourceKind
{
    Internal = 0,
    Youtube = 1,
    Vimeo = 2,
}
