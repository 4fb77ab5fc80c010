/*
 * Per-item delete outcome, Success or Fail; value 0 is neither.
 */
namespace Qualara.Media.Web.ServiceClients;

public enum MediaItemDeleteKind
{
    Success = 1,
    Fail = 2,
}
