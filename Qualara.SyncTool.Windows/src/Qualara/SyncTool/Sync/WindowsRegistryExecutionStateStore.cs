/*
 * Keeps per-sync state as registry values under HKEY_CURRENT_USER, with one key for each
 * combination of definition, tenant and org units, built by filling placeholders in a path
 * template. Sequence numbers and entity ids are stored as integers, timestamps as Unix
 * milliseconds and strings as strings. Each getter returns 0 or null when its value is absent or
 * unparseable. Refresh tokens reuse the template with a fixed definition part and the user in the
 * org-unit slot, and are held in the key's default value.
 */
using Qualara.SyncTool.Sync;

using Microsoft.Win32;

using System;
using System.Diagnostics;
namespace Qualara.SyncTool.Sync
{
    public sealed class WindowsRegistryExecutionStateStore : IExecutionStateStore
    {
        /// <summary>
        /// Example: definition "d1", tenant "t1" and org units "10" give
        /// HKEY_CURRENT_USER\QUALARA\Software\QualaraSyncTool_d1_t1_10.
        /// </summary>
        private const string KeyName = @"HKEY_CURRENT_USER\QUALARA\Software\QualaraSyncTool_{definitionIdentifier}_{tenant}_{orgUnits}";
        private const string CurrentSequenceNoValueName = "CurrentSequenceNo";
        private const string RefreshTokenKey = "REFRESHTOKEN"; // shared key just for token lookup; the tenant and user are used to make it unique per user + tenant

        private static string GetRegistryPath(string definitionIdentifier, string tenant, string orgUnits)
             => KeyName.Replace("{definitionIdentifier}", definitionIdentifier)
                .Replace("{tenant}", tenant)
                .Replace("{orgUnits}", orgUnits);

        public int GetCurrentSequenceNo(string definitionIdentifier, string tenant, string orgUnits)
        {
            // A missing key makes GetValue return null, and a missing value returns the default 0;
            // Convert.ToInt32 maps both to 0.
            return Convert.ToInt32(Microsoft.Win32.Registry.GetValue(GetRegistryPath(definitionIdentifier,tenant,orgUnits) , CurrentSequenceNoValueName, 0));
        }

        public void SetCurrentSequenceNo(string definitionIdentifier, string tenant, string orgUnits, int value)
        {
            // SetValue creates the key when it does not exist yet and stores the int as a DWORD.
            Microsoft.Win32.Registry.SetValue(GetRegistryPath(definitionIdentifier, tenant, orgUnits), CurrentSequenceNoValueName, value);
        }
        public DateTimeOffset? GetDateTimeOffset(string definitionIdentifier, string tenant, string orgUnits, string key)
        {
            // SetDateTimeOffset writes a long (a QWORD value); ToString lets it parse, as a string
            // value does.
            if (long.TryParse(
               Microsoft.Win32.Registry.GetValue(GetRegistryPath(definitionIdentifier, tenant, orgUnits), key, null)?.ToString(),
                    out var unixMillis))
            {
                // The result carries a zero offset, so the offset of the written value is not
                // restored; a stored 0 reads back as 1970-01-01 UTC.
                return DateTimeOffset.FromUnixTimeMilliseconds(unixMillis);
            }
            return null;
        }

        public void SetDateTimeOffset(string definitionIdentifier, string tenant, string orgUnits, string key, DateTimeOffset value)
        {
            // The debugger pauses only when a future timestamp is written while one is attached;
            // otherwise the write goes ahead unchanged.
            if (value > DateTimeOffset.Now && Debugger.IsAttached) Debugger.Break();
               Microsoft.Win32.Registry.SetValue(
                   GetRegistryPath(definitionIdentifier, tenant, orgUnits),
                   key,
                   value.ToUnixTimeMilliseconds());
        }

        public string? GetString(string definitionIdentifier, string tenant, string orgUnits, string key)
        {
            // The as-cast gives null both for a missing value and for one stored as a non-string
            // type such as a DWORD.
            return Microsoft.Win32.Registry.GetValue(
                 GetRegistryPath(definitionIdentifier, tenant, orgUnits),
                 key,
                 null) as string;
        }
        public void SetString(string definitionIdentifier, string tenant, string orgUnits, string key, string value)
        {
            Microsoft.Win32.Registry.SetValue(
                 GetRegistryPath(definitionIdentifier, tenant, orgUnits),
                 key,
                 value
            );
        }

        public int? GetEntityId(string definitionIdentifier, string tenant, string orgUnits, string key)
        {
            // Parsing the text form accepts both the DWORD that SetEntityId writes and a string of
            // digits.
            if (int.TryParse(
                Microsoft.Win32.Registry.GetValue(
                     GetRegistryPath(definitionIdentifier, tenant, orgUnits),
                     key,
                     null)?.ToString(),
                out var entryId))
            {
                return entryId;
            }
            return null;
        }

        public void SetEntityId(string definitionIdentifier, string tenant, string orgUnits, string key, int value)
        {
            Microsoft.Win32.Registry.SetValue(
                 GetRegistryPath(definitionIdentifier, tenant, orgUnits),
                 key,
                 value
            );
        }
        // refresh token helpers
        public string? GetRefreshToken(string tenant, string user)
        {
            // The empty value name reads the key's default value, which is the one SetRefreshToken
            // writes.
            return Microsoft.Win32.Registry.GetValue(
                 GetRegistryPath(RefreshTokenKey, tenant, user),
                 "",
                 null)?.ToString();
        }

        public void SetRefreshToken(string tenant, string user, string refreshToken)
        {
            Microsoft.Win32.Registry.SetValue(
                 GetRegistryPath(RefreshTokenKey, tenant, user),
                 "",
                 refreshToken
            );
        }
    }
}
