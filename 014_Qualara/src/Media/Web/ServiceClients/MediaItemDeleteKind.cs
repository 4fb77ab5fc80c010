/*
 * Two-value delete outcome, Success or Fail, numbered from 1, so the default value 0 is neither.
 */
namespace Qualara.Media.Web.ServiceClients;

public enum MediaItemDeleteKind
{
    Success = 1,
    Fail = 2,
}
