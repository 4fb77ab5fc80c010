/*
 * Holds the push message type name used for revoked tokens, published as a public model constant.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Messages
{
    [PublicModel]
    public static class PushMessageTypeNames
    {
        public const string TokensRevokedMessageType = "TokensRevokedMessagePayload";
    }
}
