/*
 * Two carriers of revoked token ids: a bus Message built through Create, and a push payload that
 * reports a fixed type string.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Service.Messaging;

namespace Qualara.Core.Messages
{
    public class TokensRevoked : Message
    {
        public TokensRevoked()
        {
        }

        public static TokensRevoked Create(IReadOnlyList<string> tokenIds) =>
            new TokensRevoked() { TokenIds = tokenIds };

        public IReadOnlyList<string> TokenIds { get; set; }
    }

    public class TokensRevokedMessagePayload : Qualara.Core.Push.PushMessagePayload
    {
        public TokensRevokedMessagePayload(IReadOnlyList<string> tokenIds)
        {
            TokenIds = tokenIds;
        }

        public IReadOnlyList<string> TokenIds { get; }

        protected override string GetMessageType()
        {
            // This constant string is what GetMessageType reports to identify the payload kind.
            return "TokensRevokedMessagePayload";
        }
    }
}
