/*
 * Runs a SQL query over an OLE DB connection string and writes one UTF-8 line per result row by
 * substituting formatted column values into the Format template. It then uploads the file by FTP.
 * Run first authenticates, opens a token scope and requires the session's organizational unit to
 * resolve by display name before any output is written. Column names come from the first row, and
 * each value is formatted by its OLE DB type name with cloned format settings of the configured
 * culture. The upload happens only when at least one row was written and an FTP host is set.
 */
using Qualara.Core.Contract.Tokens;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Inventory;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Qualara.SyncTool.Actions.CustomSqlExportAction
{
    public class ExportCustomSqlData : BaseSaperaSync
    {
        private readonly ExportCustomSqlOptions _customSqlOptions;
        private readonly string _oleDbConnectionString;
        private readonly IOrganizationalUnitApiServiceClient _organizationalUnitApiServiceClient;
        private readonly string _query;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public ExportCustomSqlData(ModelController modelController, ExportCustomSqlOptions customSqlOptions, string oleDbConnectionString, string query) : base(modelController)
        {
            _customSqlOptions = customSqlOptions;
            _oleDbConnectionString = oleDbConnectionString;
            _query = query;
            _organizationalUnitApiServiceClient = AppContainer.Resolve<IOrganizationalUnitApiServiceClient>();
        }

        public void Run()
        {
            Authenticate();
            // The scope uses the session token, so the org unit lookup below runs under it; the
            // scope ends when Run returns.
            using var _ = TokenContext.BeginScope(Model.ActiveSessionInfo.Token);

            // Display names match case-insensitively under the current culture. SingleOrDefault
            // throws when two units match, and no match throws below.
            var organizationalUnit = _organizationalUnitApiServiceClient.GetOrganizationalUnits(new GetOrganizationalUnitsRequest())
                                                                  .UnwrapValue()
                                                                  .SingleOrDefault(ou => ou.DisplayName.Equals(ActiveSessionInfo.OrganizationalUnit, StringComparison.CurrentCultureIgnoreCase));

            if (organizationalUnit == null)
            {
                throw new ArgumentException("Cannot resolve org. unit " + ActiveSessionInfo.OrganizationalUnit);
            }

            // GetCultureInfo returns a read-only culture, so the format objects are cloned before
            // the group separator can be changed.
            NumberFormatInfo numberFormatInfo = (NumberFormatInfo)CultureInfo.GetCultureInfo(_customSqlOptions.CultureName).NumberFormat.Clone();
            DateTimeFormatInfo dateTimeFormatInfo = (DateTimeFormatInfo)CultureInfo.GetCultureInfo(_customSqlOptions.CultureName).DateTimeFormat.Clone();
            numberFormatInfo.NumberGroupSeparator = "";
            bool linesExported = false;
            // The output file is overwritten, not appended, on every run.
            using (StreamWriter customerWriter = new(_customSqlOptions.OutputFileName, false, Encoding.UTF8))
            {
                ISqlSourceProvider sqlSourceProvider = AppContainer.Resolve<ISqlSourceProvider>();
                List<string> sourceFields = null;
                foreach (IDataRecord row in sqlSourceProvider.ExecuteReader(_oleDbConnectionString, _query))
                {
                    if (sourceFields == null)
                    {
                        // Column names are read from the first row only; an empty result never
                        // sets them and leaves an empty file.
                        sourceFields = Enumerable.Range(0, row.FieldCount).Select(row.GetName).ToList();
                        foreach (string field in sourceFields)
                        {
                            // IndexOf returns the first match, so with duplicate column names
                            // every copy uses the first column's value.
                            int fieldIndex = sourceFields.IndexOf(field);
                            string fieldType = row.GetDataTypeName(fieldIndex);
                            _logger.Debug($"Column: {field} ({fieldIndex}) {fieldType}");
                        }
                    }

                    linesExported = true;

                    // Every {ColumnName} placeholder is replaced with that column's value: with
                    // Format {Id};{Name}, Id 7 and Name Ann, the line is 7;Ann. Replacement is
                    // case-sensitive, and placeholders without a matching column stay in the line.
                    string completeMsg = _customSqlOptions.Format;
                    foreach (string field in sourceFields)
                    {
                        int fieldIndex = sourceFields.IndexOf(field);
                        string fieldType = row.GetDataTypeName(fieldIndex);

                        string fieldValue;
                        var fromTable = row.GetValue(fieldIndex);
                        if (fromTable is DBNull)
                        {
                            fieldValue = "";
                        }
                        else
                        {
                            try
                            {
                                // The OLE DB type name picks the typed getter. Timestamps use the
                                // culture's general date and time pattern, and numbers use the
                                // cloned number format.
                                switch (fieldType)
                                {
                                    case "DBTYPE_I4":
                                        fieldValue = row.GetInt32(fieldIndex).ToString(numberFormatInfo);
                                        break;
                                    case "DBTYPE_I8":
                                        fieldValue = row.GetInt64(fieldIndex).ToString(numberFormatInfo);
                                        break;
                                    case "DBTYPE_DBTIMESTAMP":
                                        fieldValue = row.GetDateTime(fieldIndex).ToString(dateTimeFormatInfo);
                                        break;
                                    case "DBTYPE_R8":
                                        fieldValue = row.GetDouble(fieldIndex).ToString(numberFormatInfo);
                                        break;
                                    case "DBTYPE_NUMERIC":
                                    case "DBTYPE_CY":
                                        fieldValue = row.GetDecimal(fieldIndex).ToString(numberFormatInfo);
                                        break;
                                    default:
                                        // Other types use their own ToString(), which follows the
                                        // thread's current culture.
                                        fieldValue = fromTable.ToString() ?? string.Empty;
                                        break;
                                }
                            }
                            catch (Exception e)
                            {
                                // The error is logged and rethrown, which ends the export with the
                                // lines written so far left in the file.
                                _logger.Error($"Could not parse {fieldType} value {fromTable} value type {fromTable.GetType()}: {e}");
                                throw;
                            }
                        }

                        // Fields are replaced one after another, so a value that itself contains
                        // the text of a later placeholder is replaced again.
                        completeMsg = completeMsg.Replace("{" + field + "}", fieldValue);
                    }

                    customerWriter.WriteLine(completeMsg);
                    _logger.Info(completeMsg);
                }
            }

            _logger.Info(linesExported);
            _logger.Info(_customSqlOptions.FtpHost);
            // An empty result or a blank host skips the upload.
            if (linesExported && !string.IsNullOrEmpty(_customSqlOptions.FtpHost))
            {
                UploadToFtp();
            }
        }

        private void UploadToFtp()
        {
            _logger.Info("Trying to upload to ftp");

            // The password setting is passed through CredentialManager.ResolveIfCredRef, and a
            // null result becomes an empty password.
            UploadToFtp uploader = new(_customSqlOptions.FtpHost, _customSqlOptions.FtpUserName, CredentialManager.ResolveIfCredRef(_customSqlOptions.FtpPassword) ?? string.Empty, _customSqlOptions.OutputFileName, null);
            uploader.Upload();
            _logger.Info("Completed");
        }
    }
}
