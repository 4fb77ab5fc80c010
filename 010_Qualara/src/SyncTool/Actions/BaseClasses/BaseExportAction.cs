/*
 * Base for export steps: it marks the step as export-only with direct database access, adds a
 * CultureName parameter, and gives derived actions ReadEBikeSettings to fill a connection-info
 * object from the active step's parameters. The refresh token is not a step parameter; it is read
 * from a configured database, looking up the tenant's schema first and then the row for the
 * session's organizational unit.
 */
using Qualara.EBikeConnectClient.Http.Models;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Microsoft.Data.SqlClient;
using System.Collections.Generic;
using System.Configuration;

namespace Qualara.SyncTool.Actions.BaseClasses;

public abstract class BaseExportAction : BaseAction
{

    protected BaseExportAction(ModelController modelController) : base(modelController)
    {
        // Import, compare and FTP are off, so Process never takes the wildcard input-file path for
        // these steps.
        SupportImport = false;
        SupportCompare = false;
        SupportFtp = false;
        SupportExport = true;
        RequiresDirectDatabaseAccess = true;



    }

    protected static void ReadEBikeSettings(IEBikeConnectionInfo connectionInfo, Settings settings, Model model)
    {
        // The token is fetched first, so a missing connection string throws before any field of
        // connectionInfo is set.
        var refreshToken = GetRefreshToken(model);

        connectionInfo.Oauth2Endpoint = settings.GetActiveStepParameterValue("Oauth2Endpoint");
        connectionInfo.ApiEndpoint = settings.GetActiveStepParameterValue("ApiEndPoint");
        connectionInfo.ApiVersion = settings.GetActiveStepParameterValue("ApiVersion");
        connectionInfo.ClientId = settings.GetActiveStepParameterValue("ClientId");
        connectionInfo.ClientSecret = settings.GetActiveStepParameterValue("ClientSecret");
        connectionInfo.ClientLanguage = settings.GetActiveStepParameterValue("ClientLanguage");
        connectionInfo.CompanyName = settings.GetActiveStepParameterValue("CompanyName");
        connectionInfo.RefreshToken = refreshToken;

    }

    private static string GetRefreshToken(Model model)
    {
        // The refresh token (EBikeConnectConnections) lives in the shared MisaviaDB database, on
        // the instance + credentials configured in the SyncTool service's own config.
        // Hard-fail when that connection string is missing so the refresh doesn't "succeed" without a
        // refresh token — a misconfigured service should be fixed in config, not silently ignored.
        var connectionStringSetting = ConfigurationManager.ConnectionStrings["MisaviaDB"];
        if (connectionStringSetting == null || string.IsNullOrWhiteSpace(connectionStringSetting.ConnectionString))
        {
            throw new System.InvalidOperationException(
                "E-Bike: forbindelsen 'MisaviaDB' er ikke konfigureret i SyncTool-tjenestens config (tom "
                + "connection string) – refresh-token til E-Bike-Connect kan ikke hentes.");
        }

        // The configured connection string goes through CredentialManager before the connection
        // opens, and the connection is disposed when the method returns.
        using var connection = new SqlConnection(CredentialManager.ResolveConnectionStringPassword(connectionStringSetting.ConnectionString));
        connection.Open();
        // Resolve the tenant's shared-database schema from the fixed admin DB
        // (ApplicationBuilder.dbo.Tenants) instead of hardcoding it.
        var schemaCommand = new SqlCommand($@"SELECT SchemaName FROM Qualara#{model.ActiveSessionInfo.TargetPlatform}#master#ApplicationBuilder.dbo.Tenants WHERE DomainName = @tenant", connection);
        schemaCommand.Parameters.AddWithValue("@tenant", model.ActiveSessionInfo.Tenant?.ToString() ?? string.Empty);
        var schemaName = schemaCommand.ExecuteScalar().ToString();
        // A missing row or null value becomes an empty string, so the check below covers both
        // cases.
        var refreshToken = new SqlCommand($"select RefreshToken from Qualara#{model.ActiveSessionInfo.TargetPlatform}#master#Inventory.{schemaName}.EBikeConnectConnections where StockOrganizationalUnitId = {model.ActiveSessionInfo.OrganizationalUnitId}\n", connection).ExecuteScalar()?.ToString() ?? string.Empty;

        if (string.IsNullOrWhiteSpace(refreshToken))
        {
            // An empty token only logs a warning; it is still returned and assigned to
            // connectionInfo.
            model.Logger.Warn(
                "E-Bike: intet refresh-token fundet i EBikeConnectConnections for tenant '"
                + model.ActiveSessionInfo.Tenant
                + "' – godkendelse mod E-Bike-Connect fejler sandsynligvis. Kør 'Opdatér token' / opsæt forbindelsen.");
        }
        else
        {
            model.Logger.Info("E-Bike: refresh-token hentet fra databasen.");
        }

        return refreshToken;
    }

    public override List<ParameterInfo> GetParameters()
    {
        var parameters = base.GetParameters();
        // CultureName is appended after the base parameters, keeping the base order.
        parameters.Add(new ParameterInfo()
        {
            ParameterName = BaseExportActionParameterNames.CultureName
        });
        return parameters;
    }

}
