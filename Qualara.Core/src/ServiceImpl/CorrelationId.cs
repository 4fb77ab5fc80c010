/*
 * Holds a three-part correlation identifier (origin, last origin, id) and converts it to and from
 * colon-separated text. Parse reads either "origin::id" or "origin:lastOrigin:id", and ToString
 * writes the short form whenever origin and last origin match ignoring case. Create and
 * CreateForClient make new values with a fresh GUID id. Properties can only be set by the
 * constructor, so UpdateLastOrigin returns a new instance instead of changing this one. Equality
 * and hashing compare all three parts ordinally.
 */
using System;
using System.Diagnostics;
using Qualara.Core.Contract.Extensions;

namespace Qualara.Core.ServiceImpl
{
    [DebuggerDisplay("{" + nameof(Origin) + "}: {" + nameof(Id) + "}")]
    public class CorrelationId: IEquatable<CorrelationId>
    {
        public const string HeaderName = "CorrelationId";

        public const string OriginClient = "Client";
        public const string LocalAgent = "LocalAgent";

        public CorrelationId(string origin, string lastOrigin, string id)
        {
            Origin = origin;
            LastOrigin = lastOrigin;
            Id = id;
        }

        public string Origin { get; private set; }
        public string LastOrigin { get; private set; }
        public string Id { get; private set; }

        /// <summary>
        /// All three parts are empty, so ToString gives "::", which Parse rejects because no parts
        /// remain after splitting.
        /// </summary>
        public static readonly CorrelationId Empty = new CorrelationId("", "", "");

        public static CorrelationId Parse(string str)
        {
            // Empty segments are dropped, so "Client#web::abc" gives ["Client#web", "abc"], and
            // "a:b:c" gives three parts; a null string throws from Split.
            var splitParts = str.Split(new []{ ':' }, StringSplitOptions.RemoveEmptyEntries);

            if (splitParts.Length == 2)
            {
                // Two parts means the short form, so the last origin is the origin itself.
                return new CorrelationId(splitParts[0], splitParts[0], splitParts[1]);
            }
            
            if (splitParts.Length == 3)
            {
                return new CorrelationId(splitParts[0], splitParts[1], splitParts[2]);
            }

            // Any other count throws, e.g. "abc" (one part) or "a:b:c:d" (four parts).
            throw new ArgumentException($"{str} is not valid {nameof(CorrelationId)}");
        }

        public static CorrelationId Create(string origin, string lastOrigin = null)
        {
            // Without a last origin, the value starts as if it had only passed through its origin.
            return new CorrelationId(origin, lastOrigin ?? origin, Guid.NewGuid().ToString());
        }
        
        public static CorrelationId CreateForClient(string clientType, string clientInstallationId, string clientSessionId)
        {
            // Each non-empty part becomes a "#" tag and empty ones are omitted, so ("web", "",
            // "s1") gives origin "Client#web#s1".
            string clientTypeTag = clientType.IsNullOrEmpty() ? string.Empty : $"#{clientType}";
            string clientInstallationIdTag = clientInstallationId.IsNullOrEmpty() ? string.Empty : $"#{clientInstallationId}";
            string clientSessionIdTag = clientSessionId.IsNullOrEmpty() ? string.Empty : $"#{clientSessionId}";
            
            return Create($"{OriginClient}{clientTypeTag}{clientInstallationIdTag}{clientSessionIdTag}");
        }

        public CorrelationId UpdateLastOrigin(string lastOrigin)
        {
            return new CorrelationId(Origin, lastOrigin, Id);
        }

        public override string ToString()
        {
            // The comparison ignores case, so for origin "A" and last origin "a" the text is
            // "A::id" and parsing it back sets the last origin to "A".
            if (Origin.Equals(LastOrigin, StringComparison.OrdinalIgnoreCase))
            {
                return $"{Origin}::{Id}";
            }

            return $"{Origin}:{LastOrigin}:{Id}";
        }

        #region Equals / GetHashCode

        public bool Equals(CorrelationId other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Comparison is ordinal and case-sensitive, unlike the check in ToString.
            return string.Equals(Origin, other.Origin) && string.Equals(LastOrigin, other.LastOrigin) && string.Equals(Id, other.Id);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
        
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
        
            // Requires the exact same runtime type, so a derived instance never equals a base
            // instance with the same parts.
            if (obj.GetType() != GetType())
            {
                return false;
            }
        
            return Equals((CorrelationId) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each part is folded in with a multiply by 397 and XOR, and null parts count as
                // 0; unchecked lets the multiplication wrap instead of throwing.
                var hashCode = (Origin != null ? Origin.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (LastOrigin != null ? LastOrigin.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (Id != null ? Id.GetHashCode() : 0);
                return hashCode;
            }
        }

        #endregion

        public bool IsLastOriginClient()
        {
            // True for the plain "Client" origin and for any "Client#..." origin built by
            // CreateForClient; throws if LastOrigin is null.
            return LastOrigin.StartsWith(OriginClient);
        }

        public bool IsOriginClient()
        {
            return Origin.StartsWith(OriginClient);
        }
    }
}
