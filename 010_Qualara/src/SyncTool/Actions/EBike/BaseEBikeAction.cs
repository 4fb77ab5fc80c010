/*
 * Adds the E-Bike Connect settings to the parameter list of export actions, and keeps bookkeeping
 * timestamps and the refresh-token state on the E-Bike Connect connection of the session's
 * organizational unit. Each updater call first looks up the connection by OU and then sends one
 * command through the resolved API service client, with the session token active as the token
 * scope around each call. The tenant-wide check caches its answer per platform, tenant and user in
 * a static dictionary shared by all instances. All public updater methods catch every exception
 * and log a warning, so callers never see a failure.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Tokens;
using Qualara.Core.Container;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.EBike
{
    public abstract class BaseEBikeAction : BaseExportAction
    {
        protected BaseEBikeAction(ModelController modelController) : base(modelController)
        {
        }

        public override List<ParameterInfo> GetParameters()
        {
            // The E-Bike entries are appended after whatever the base class returns, so base
            // parameters keep their positions; none of the ten gets a default value.
            var parameters = base.GetParameters();

            parameters.AddRange(new[]
            {
                new ParameterInfo { ParameterName = "CustomerNumber" },
                new ParameterInfo { ParameterName = "CompanyCode" },
                new ParameterInfo { ParameterName = "Oauth2Endpoint" },
                new ParameterInfo { ParameterName = "ApiEndPoint" },
                new ParameterInfo { ParameterName = "ApiVersion" },
                new ParameterInfo { ParameterName = "ClientId" },
                new ParameterInfo { ParameterName = "ClientSecret" },
                new ParameterInfo { ParameterName = "ClientLanguage" },
                new ParameterInfo { ParameterName = "CompanyName" },
                new ParameterInfo { ParameterName = "RequestTimeoutMinutes" }
            });

            return parameters;
        }
    }

    /// <summary>
    /// Updates the export markers ('Sales sent at', 'Stock data sent at', 'Products imported at') of the
    /// E-Bike Connect connection that belongs to the organizational unit of the session - server-side through
    /// the API service client. Failures are only logged, an export/import run must never fail
    /// because of the bookkeeping.
    /// </summary>
    public class EBikeConnectConnectionUpdater
    {
        /// <summary>
        /// Shared across instances and threads for the life of the process; nothing in this class
        /// removes entries, so a cached answer is never refreshed.
        /// </summary>
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, bool> HasConnectionByTenant
            = new System.Collections.Concurrent.ConcurrentDictionary<string, bool>();

        public EBikeConnectConnectionUpdater(IAppContainer appContainer, ActiveSessionInfo sessionInfo, ILog log)
        {
            _appContainer = appContainer;
            _sessionInfo = sessionInfo;
            _log = log;
        }

        public void SetSalesSentAt()
        {
            Update("sales sent at", (command, now) => command.SalesSentAt = now.ToOptional());
        }

        public void SetStockDataSentAt()
        {
            Update("stock data sent at", (command, now) => command.StockDataSentAt = now.ToOptional());
        }

        public void SetProductsImportedAt()
        {
            Update("products imported at", (command, now) => command.ProductsImportedAt = now.ToOptional());
        }

        /// <summary>
        /// Marks the OAuth refresh token of the E-Bike Connect connection as expired. Failures are only logged.
        /// </summary>
        public void MarkRefreshTokenExpired()
        {
            try
            {
                // An OU of zero or less, or no connection for the OU, ends here silently, unlike
                // Update, which logs a warning.
                var connection = GetConnectionOrNull();
                if (connection == null)
                {
                    return;
                }

                using (BeginSessionTokenScope())
                {
                    _appContainer.Resolve<IEBikeConnectConnectionApiServiceClient>()
                        .MarkEBikeConnectConnectionRefreshTokenExpired(new MarkEBikeConnectConnectionRefreshTokenExpiredCommand
                        {
                            EBikeConnectConnectionId = connection.Id
                        })
                        .EnsureSuccess();
                    _log.Info($"E-Bike: marked the refresh token as expired on the E-Bike Connect connection for OU {_sessionInfo.OrganizationalUnitId}.");
                }
            }
            catch (System.Exception e)
            {
                _log.Warn("E-Bike: could not mark the refresh token as expired on the E-Bike Connect connection: " + e.Message);
            }
        }

        /// <summary>
        /// Returns true if at least one accessible OU has an E-Bike Connect connection.
        /// </summary>
        public bool HasConnectionInTenant()
        {
            try
            {
                // Without a token no API call is made and the result is not cached.
                if (string.IsNullOrWhiteSpace(_sessionInfo.Token))
                {
                    return false; 
                }

                // Example key for platform P, tenant T and user U: "P|T|U". The user is part of
                // the key because the lookup returns only OUs that user can access.
                var cacheKey = $"{_sessionInfo.TargetPlatform}|{_sessionInfo.Tenant}|{_sessionInfo.User}";
                if (HasConnectionByTenant.TryGetValue(cacheKey, out var cached))
                {
                    return cached;
                }

                using (BeginSessionTokenScope())
                {
                    var ousWithConnections = _appContainer.Resolve<IEBikeConnectConnectionApiServiceClient>()
                        .GetAccessibleStockOrganizationalUnitIdsWithEBikeConnectConnections(new GetAccessibleStockOrganizationalUnitIdsWithEBikeConnectConnectionsRequest())
                        .UnwrapValue();

                    var hasConnection = ousWithConnections.Count > 0;
                    // Only successful lookups reach this line; an exception skips the store, so a
                    // failed lookup is retried on the next call.
                    HasConnectionByTenant[cacheKey] = hasConnection;
                    return hasConnection;
                }
            }
            catch (System.Exception e)
            {
                _log.Warn("E-Bike: could not look up the E-Bike Connect connection: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Shared by the three Set methods: each supplies only the lambda that writes its one date
        /// field, so a single command changes one marker at a time.
        /// </summary>
        private void Update(string fieldDescription, System.Action<UpdateEBikeConnectConnectionCommand, System.DateTimeOffset> setDate)
        {
            try
            {
                var connection = GetConnectionOrNull();
                if (connection == null)
                {
                    _log.Warn($"E-Bike: no E-Bike Connect connection found for OU {_sessionInfo.OrganizationalUnitId} - '{fieldDescription}' was not updated.");
                    return;
                }

                // The command carries only the connection Id plus the date the callback sets.
                var command = new UpdateEBikeConnectConnectionCommand { Id = connection.Id };
                // The timestamp is taken once, here, as local time with its offset, before the
                // token scope is opened for the update.
                setDate(command, System.DateTimeOffset.Now);

                using (BeginSessionTokenScope())
                {
                    _appContainer.Resolve<IEBikeConnectConnectionApiServiceClient>().UpdateEBikeConnectConnection(command).EnsureSuccess();
                    _log.Info($"E-Bike: updated '{fieldDescription}' on the E-Bike Connect connection for OU {_sessionInfo.OrganizationalUnitId}.");
                }
            }
            catch (System.Exception e)
            {
                _log.Warn("E-Bike: could not update '" + fieldDescription + "' on the E-Bike Connect connection: " + e.Message);
            }
        }

        /// <summary>
        /// Every API call in this class runs inside this scope; callers must dispose it, which the
        /// using blocks do.
        /// </summary>
        private System.IDisposable BeginSessionTokenScope()
        {
            return TokenContext.BeginScope(_sessionInfo.Token);
        }

        private EBikeConnectConnection GetConnectionOrNull()
        {
            var ou = _sessionInfo.OrganizationalUnitId;
            // Non-positive OU ids mean the session has no OU, so no request is sent and callers
            // treat the result as "no connection".
            if (ou <= 0)
            {
                return null;
            }

            using (BeginSessionTokenScope())
            {
                return _appContainer.Resolve<IEBikeConnectConnectionApiServiceClient>()
                    .GetEBikeConnectConnectionByStockOrganizationalUnit(new GetEBikeConnectConnectionByStockOrganizationalUnitRequest
                    {
                        StockOrganizationalUnitId = ou
                    })
                    .UnwrapValue()
                    .GetValueOrDefault();
            }
        }

        private readonly IAppContainer _appContainer;
        private readonly ActiveSessionInfo _sessionInfo;
        private readonly ILog _log;
    }
}
