/*
 * Builds an SSH.NET ConnectionInfo for SFTP from export options. The password and the key
 * passphrase are passed through CredentialManager.ResolveIfCredRef. Authentication methods are
 * listed with the private key first, when a key file is set, followed by the password.
 */
using Qualara.SyncTool.Sync.BaseClasses;
using Renci.SshNet;
using System;
using System.Collections.Generic;
using System.IO;

namespace Qualara.SyncTool.Common
{
    public static class SftpConnectionFactory
    {
        public const int DefaultPort = 22;

        public static ConnectionInfo Create(ExportCustomSqlOptions options)
        {
            if (string.IsNullOrWhiteSpace(options.FtpHost))
            {
                throw new Exception("FtpHost cannot be empty for SFTP");
            }

            // A missing or non-numeric Port falls back to 22.
            var port = int.TryParse(options.Port, out var parsedPort) ? parsedPort : DefaultPort;
            var userName = options.FtpUserName ?? string.Empty;
            var methods = new List<AuthenticationMethod>();

            if (!string.IsNullOrWhiteSpace(options.FtpPrivateKeyFile))
            {
                methods.Add(CreatePrivateKeyMethod(userName, options.FtpPrivateKeyFile, options.FtpPrivateKeyPassword));
            }

            var password = CredentialManager.ResolveIfCredRef(options.FtpPassword);
            // The password method is added when there is no key, even with an empty password, or
            // when a password is given alongside a key; a key with no password yields key
            // authentication only.
            if (methods.Count == 0 || !string.IsNullOrEmpty(password))
            {
                methods.Add(new PasswordAuthenticationMethod(userName, password ?? string.Empty));
            }

            return new ConnectionInfo(options.FtpHost, port, userName, methods.ToArray());
        }

        private static PrivateKeyAuthenticationMethod CreatePrivateKeyMethod(string userName, string keyFile, string keyPassword)
        {
            // Surrounding whitespace and double quotes are stripped and %VAR% references expanded,
            // so a path pasted with quotes still resolves.
            var resolvedFile = Environment.ExpandEnvironmentVariables(keyFile.Trim().Trim('"'));
            if (!File.Exists(resolvedFile))
            {
                // This is thrown before the try, so a missing file keeps this message instead of
                // the key-format hint below.
                throw new FileNotFoundException("SFTP private key file not found: " + resolvedFile, resolvedFile);
            }
            var passphrase = CredentialManager.ResolveIfCredRef(keyPassword);
            try
            {
                var keyFileObject = string.IsNullOrEmpty(passphrase)
                    ? new PrivateKeyFile(resolvedFile)
                    : new PrivateKeyFile(resolvedFile, passphrase);
                return new PrivateKeyAuthenticationMethod(userName, keyFileObject);
            }
            catch (Exception ex)
            {
                throw new Exception("Cannot read SFTP private key file " + resolvedFile
                    + ". The key must be in OpenSSH (or PEM) format; PuTTY .ppk keys must be converted first."
                    + " If the key is passphrase protected, set FtpPrivateKeyPassword.", ex);
            }
        }
    }
}
