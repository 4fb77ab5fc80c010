using System;
using System.Linq;
using System.Threading;
using Azure.Core;
using Azure.Identity;
using Microsoft.PowerBI.Api;
using Microsoft.PowerBI.Api.Models;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Actions.PowerBiPublishAction
{
    /// <summary>
    /// A Power BI REST client signed in as a service principal (app-only token), shared by the PowerBI actions, and the
    /// lookup of the app secret they and the Fabric action share.
    /// </summary>
    public sealed class PowerBiServiceClient : IDisposable
    {
        /// <summary>Environment variable that overrides every stored or step-level app secret.</summary>
        public const string ClientSecretEnvironmentVariable = "POWERBI_CLIENT_SECRET";

        /// <summary>Name of the shared app secret in the credential store.</summary>
        public const string ClientSecretCredentialName = "QualaraSyncTool:PowerBiClientSecret";

        private static readonly string[] Scopes = { "https://analysis.windows.net/powerbi/api/.default" };

        /// <summary>The Power BI REST root; the "PowerBiApiUrl" setting (key-value configuration) points it elsewhere.</summary>
        private static string ApiRoot => Qualara.Core.Config.KeyValueConfiguration.Instance.Dictionary.GetValueOrDefault("PowerBiApiUrl") ?? "https://api.powerbi.com/";

        /// <summary>Azure AD, which issues the tokens; the "AzureAuthorityUrl" setting (key-value configuration) points it elsewhere.</summary>
        private static string AuthorityHost => Qualara.Core.Config.KeyValueConfiguration.Instance.Dictionary.GetValueOrDefault("AzureAuthorityUrl");

        private readonly Func<AccessToken> _fetchToken;
        private AccessToken _token;

        internal PowerBiServiceClient(Uri apiRoot, Func<AccessToken> fetchToken)
        {
            _fetchToken = fetchToken;
            Client = new PowerBIClient(apiRoot, CurrentToken);
        }

        public PowerBIClient Client { get; }

        /// <summary>A client for the app <paramref name="clientId"/> of <paramref name="tenantId"/>; the token is fetched when first needed and renewed shortly before it expires.</summary>
        public static PowerBiServiceClient Create(string tenantId, string clientId, string clientSecret, CancellationToken cancellationToken)
        {
            var credential = Credential(tenantId, clientId, clientSecret);
            var root = ApiRoot.EndsWith('/') ? ApiRoot : ApiRoot + "/";
            return new PowerBiServiceClient(new Uri(root), () => credential.GetToken(new TokenRequestContext(Scopes), cancellationToken));
        }

        /// <summary>The app's credential at the authority (the Fabric action signs in with it too); another authority is trusted as it is.</summary>
        internal static ClientSecretCredential Credential(string tenantId, string clientId, string clientSecret) =>
            new(tenantId, clientId, clientSecret, new ClientSecretCredentialOptions { AuthorityHost = new Uri(AuthorityHost ?? AzureAuthorityHosts.AzurePublicCloud.ToString()), DisableInstanceDiscovery = AuthorityHost != null });

        /// <summary>The workspace named <paramref name="workspaceName"/> (case-insensitive), or null.</summary>
        public Group FindWorkspace(string workspaceName)
        {
            var filter = $"name eq '{workspaceName.Replace("'", "''")}'";
            return Client.Groups.GetGroups(filter).Value
                .FirstOrDefault(it => string.Equals(it.Name, workspaceName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The report named <paramref name="reportName"/> (case-insensitive) in the workspace, or null.</summary>
        public Report FindReport(Guid workspaceId, string reportName) =>
            Client.Reports.GetReportsInGroup(workspaceId).Value
                .FirstOrDefault(it => string.Equals(it.Name, reportName, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// The app (client) secret: the environment variable, then the shared stored credential, then
        /// <paramref name="fallback"/> (the step parameter, which may itself be a credential reference).
        /// </summary>
        public static string ResolveClientSecret(Func<string> fallback) =>
            CredentialManager.ResolveSharedSecret(ClientSecretEnvironmentVariable, ClientSecretCredentialName, fallback);

        private string CurrentToken()
        {
            if (_token.Token == null || _token.ExpiresOn < DateTimeOffset.UtcNow.AddMinutes(2))
            {
                _token = _fetchToken();
            }
            return _token.Token;
        }

        public void Dispose() => Client.Dispose();
    }
}
