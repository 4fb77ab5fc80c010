using System;
using System.Configuration;
using NLog;

namespace Qualara.SyncTool.Common;

/// <summary>
/// One-shot startup pass that migrates inline (plain-text) passwords of connection
/// strings in the executable's app.config into the OS credential store. On a match
/// the credential is saved (keyed by server+user) and the password is dropped from the
/// config file; if the migration fails, the plain-text password stays as-is.
/// </summary>
public static class AppConfigCredentialMigration
{
	private static readonly Logger Log = LogManager.GetCurrentClassLogger();

	public static void MigrateConnectionStrings()
	{
		Configuration configuration;
		try
		{
			configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
		}
		catch (Exception exception)
		{
			Log.Warn(exception, "AppConfig credential migration: could not open configuration.");
			return;
		}
		var changed = false;
		// Each connection string is migrated on its own; one failure does not stop the rest.
		foreach (ConnectionStringSettings connectionString in configuration.ConnectionStrings.ConnectionStrings)
		{
			try
			{
				var (value, migrated, credentialKey) = CredentialManager.MigrateConnectionStringPassword(connectionString.ConnectionString);
				if (!migrated)
				{
					continue;
				}
				// Only the in-memory copy changes here; nothing reaches the file until the save
				// below.
				connectionString.ConnectionString = value;
				changed = true;
				Log.Info("Auto-migrated password for connection string '{0}' to Windows Credential Manager (keyed by server+user as '{1}'). On other machines, add this credential manually via Control Panel → Credential Manager → Windows Credentials.", connectionString.Name, credentialKey);
			}
			catch (Exception exception2)
			{
				Log.Warn(exception2, "AppConfig credential migration: could not migrate connection string '{0}'.", connectionString.Name);
			}
		}
		// With nothing migrated the file is not rewritten.
		if (!changed)
		{
			return;
		}
		try
		{
			// Saves only modified sections, then refreshes the cached section so later reads in
			// this process see the password-free strings.
			configuration.Save(ConfigurationSaveMode.Modified);
			ConfigurationManager.RefreshSection("connectionStrings");
		}
		catch (Exception exception3)
		{
			Log.Warn(exception3, "AppConfig credential migration: could not save the updated configuration; the plain-text password remains in the config file.");
		}
	}
}
