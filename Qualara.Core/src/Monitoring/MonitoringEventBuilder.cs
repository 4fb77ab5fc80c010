/*
 * Collects the key/value pairs of one monitoring event with fluent calls, then freezes them with
 * Build. The constructor always records the event kind. Every public helper except AddUserIdentity
 * goes through the private Add, which rejects null keys, null values and duplicate keys. The
 * preprocessor later adds the time, the service fields and, when absent, the correlation id. Build
 * copies the values, so adding after Build does not change events already built.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Identity;

namespace Qualara.Core.Monitoring
{
    public class MonitoringEventBuilder
    {
        /// <summary>
        /// Keys are unique per builder; a second write to the same key throws instead of
        /// overwriting.
        /// </summary>
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        /// <summary>
        /// Names of the fields in the logged JSON. DateTime and the Service* keys are added by
        /// MonitoringLogPreprocessor with Dictionary.Add, so setting them here makes preprocessing
        /// throw. ClientSessionId is written under "client_id".
        /// </summary>
        public static class Keys
        {
            public static readonly string DateTime = "datetime";
            public static readonly string MonitoringEventKind = "monitoring_event_kind";

            public static readonly string CorrelationId = "correlation_id";
            public static readonly string QualifiedMethodName = "qualified_method_name";
            public static readonly string TookMilliseconds = "took_milliseconds";
            public static readonly string ControllerDurationMs = "controller_duration_ms";
            public static readonly string TotalDurationMs = "total_duration_ms";

            public static readonly string ErrorCode = "error_code";
            public static readonly string ErrorMessage = "error_message";
            public static readonly string ErrorData = "error_data";

            public static readonly string TokenId = "token_id";
            public static readonly string TenantKind = "tenant_kind";
            public static readonly string DomainName = "domain_name";
            public static readonly string UserId = "user_id";
            public static readonly string UserName = "user_name";
            public static readonly string OriginalUserId = "original_user_id";
            public static readonly string OriginalUserName = "original_user_name";
            public static readonly string OrganizationalUnitId = "organizational_unit_id";
            public static readonly string LoginOptionId = "login_option_id";

            public static readonly string ServiceName = "service_name";
            public static readonly string ServiceVersion = "service_version";
            public static readonly string ServiceUri = "service_uri";

            public static readonly string ClientType = "client_type";
            public static readonly string ClientInstallationId = "client_installation_id";
            public static readonly string ClientSessionId = "client_id";
            public static readonly string WebClientRoute = "web_client_route";
        }

        public MonitoringEventBuilder(MonitoringEventKind evenKind)
        {
            Add(Keys.MonitoringEventKind, evenKind.ToString());
        }

        /// <summary>
        /// Throws ArgumentNullException itself for null, before reaching the private Add's null
        /// check.
        /// </summary>
        [MustUseReturnValue]
        public MonitoringEventBuilder AddQualifiedMethodName(string qualifiedMethodName) => Add(Keys.QualifiedMethodName, qualifiedMethodName ?? throw new ArgumentNullException(nameof(qualifiedMethodName)));

        /// <summary>
        /// Writes the same duration under two keys, took_milliseconds and controller_duration_ms.
        /// Calling it twice throws on the duplicate key.
        /// </summary>
        [MustUseReturnValue]
        public MonitoringEventBuilder AddControllerDurationMs(long durationMs)
        {
            Add(Keys.TookMilliseconds, durationMs);
            Add(Keys.ControllerDurationMs, durationMs);
            return this;
        }

        [MustUseReturnValue]
        public MonitoringEventBuilder AddTotalDurationMs(long durationMs) => Add(Keys.TotalDurationMs, durationMs);    

        /// <summary>
        /// A null error adds nothing. For a non-null error, a null ErrorCode, Message or Data
        /// throws from the private Add.
        /// </summary>
        [MustUseReturnValue]
        public MonitoringEventBuilder AddError(Error error)
        {
            if(error != null)
            {
                Add(Keys.ErrorCode, error.ErrorCode);
                Add(Keys.ErrorMessage, error.Message);
                Add(Keys.ErrorData, error.Data);
            }

            return this;
        }

        /// <summary>
        /// Writes straight into the dictionary, skipping the private Add. Null values such as a
        /// missing TenantKind or OriginalUser are stored as nulls, while a repeat call throws
        /// Dictionary's own duplicate-key ArgumentException. User must be non-null, or reading
        /// User.Id throws.
        /// </summary>
        public MonitoringEventBuilder AddUserIdentity(UserIdentity userIdentity)
        {
            _values.Add(Keys.TokenId, userIdentity.TokenId);
            _values.Add(Keys.TenantKind, userIdentity.TenantDescriptor?.TenantKind);
            _values.Add(Keys.DomainName, userIdentity.TenantDescriptor?.DomainName);
            _values.Add(Keys.UserId, userIdentity.User.Id);
            _values.Add(Keys.UserName, userIdentity.User.Name);
            _values.Add(Keys.OriginalUserId, userIdentity.OriginalUser?.Id);
            _values.Add(Keys.OriginalUserName, userIdentity.OriginalUser?.Name);
            _values.Add(Keys.OrganizationalUnitId, userIdentity.OrganizationalUnitId);
            _values.Add(Keys.LoginOptionId, userIdentity.LoginOptionId);

            return this;
        }

        /// <summary>
        /// An empty or null id adds nothing, which lets the preprocessor fill in the operation
        /// context's correlation id.
        /// </summary>
        [MustUseReturnValue]
        public MonitoringEventBuilder AddCorrelationId(string correlationId)
        {
            return correlationId.IsNullOrEmpty() ? this : Add(Keys.CorrelationId, correlationId);
        }

        /// <summary>
        /// Each value is added only when non-empty. Example: ("web", null, "abc") adds client_type
        /// "web" and client_id "abc" only.
        /// </summary>
        [MustUseReturnValue]
        public MonitoringEventBuilder AddClient(string clientType, string clientInstallationId, string clientSessionId)
        {
            if (!clientType.IsNullOrEmpty())
            {
                Add(Keys.ClientType, clientType);
            }
            if (!clientInstallationId.IsNullOrEmpty())
            {
                Add(Keys.ClientInstallationId, clientInstallationId);
            }
            if (!clientSessionId.IsNullOrEmpty())
            {
                Add(Keys.ClientSessionId, clientSessionId);
            }

            return this;
        }

        [MustUseReturnValue]
        public MonitoringEventBuilder AddWebRoute(string webClientRoute)
        {
            if (!webClientRoute.IsNullOrEmpty())
            {
                Add(Keys.WebClientRoute, webClientRoute);
            }

            return this;
        }

        /// <summary>
        /// Pairs are added in order. If one fails, the pairs before it stay in the builder.
        /// </summary>
        [MustUseReturnValue]
        public MonitoringEventBuilder Add(params (string key, object value)[] values)
        {
            foreach (var (key, value) in values)
            {
                Add(key, value);
            }

            return this;
        }

        private MonitoringEventBuilder Add(string key, object value)
        {
            // A null key or value throws here. Empty strings are accepted.
            key = key ?? throw new ArgumentNullException(nameof(key));
            value = value ?? throw new ArgumentNullException(nameof(value));

            if (_values.ContainsKey(key))
            {
                throw new ArgumentException("A value with the same [" + key + "] key has already been added");
            }

            _values.Add(key, value);

            return this;
        }

        [MustUseReturnValue]
        public MonitoringEvent Build()
        {
            // Copies the dictionary, so the event does not share storage with this builder.
            return new MonitoringEvent(new Dictionary<string, object>(_values));
        }
    }
}
