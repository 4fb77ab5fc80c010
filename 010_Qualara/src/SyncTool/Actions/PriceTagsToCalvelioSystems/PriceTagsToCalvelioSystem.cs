/*
 * Exports the price tags of one organizational unit to a pipe-separated text file and uploads it
 * over SFTP. Run pages through products changed since a saved resume point, formats each usable
 * product with TryGetFormattedRecord, and writes header and lines to a windows-1252 file. Products
 * that cannot be exported are grouped by reason in _skipped, and a summary goes into the job
 * result. The new resume point (change time and product id) is stored in the registry only when at
 * least one line was exported and UploadToSftp reported success.
 */
using System.Globalization;
using System.Runtime.ExceptionServices;
using System.Text;
using Renci.SshNet;
using Renci.SshNet.Common;

namespace Qualara.SyncTool.Actions.PriceTagsToCalvelioSystems
{
    using NLog;
    using Sync.BaseClasses;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Tokens;
    using Qualara.Inventory.Web.ServiceClients;
    using Qualara.Security.Web.ServiceClients;
    using Qualara.Core.Contract.Extensions;
    using Qualara.Core.Contract.App;
    using Qualara.SyncTool.OleDbConnector;
    using Qualara.SyncTool.Sync;
    using Qualara.SyncTool.Common;

    public class PriceTagsToCalvelioSystem : BaseSaperaSync, ISupportCommandAction
    {
        /// <summary>
        /// Registry value names under which the resume point is stored, keyed together with
        /// definition, tenant and the raw OU parameter string.
        /// </summary>
        const string CalvelioSystemLastSyncDateTimeValueName = "CalvelioSystemLastSyncDateTime";
        const string CalvelioSystemLastEntityId = "LastEntityId";
        /// <summary>
        /// Caps both the sample lines echoed into the job result and the identifiers listed per
        /// skip reason.
        /// </summary>
        const int ListedLinesPerKind = 20;

        /// <summary>
        /// Resume point: the latest modification time seen and the id of the product carrying it.
        /// </summary>
        record ProcessedProductRecord(DateTimeOffset UpdatedAt, int Id);

        readonly Logger _logger = LogManager.GetCurrentClassLogger();
        readonly NumberFormatInfo _numberFormat;
        readonly string? _fileName;
        readonly DateTimeOffset? _lastExecutionTimeDateTimeOffset;
        readonly IOrganizationalUnitApiServiceClient _organizationalUnitApi;
        readonly string? _ouDisplayNames;
        readonly IProductApiServiceAsyncClient _productApi;
        /// <summary>
        /// Skip reason mapped to the identifiers skipped for it, filled by Skip and reported at the
        /// end of Run.
        /// </summary>
        readonly Dictionary<string, List<string>> _skipped = new Dictionary<string, List<string>>();
        readonly string? _sftpHost;
        readonly string? _sftpPassword;
        readonly string? _sftpUserName;

        public string JobResult { get; } = "";

        public PriceTagsToCalvelioSystem(ModelController modelController, DateTimeOffset? lastExecutionTimeDateTimeOffset,
            string? fileName, string? sftpHost, string? sftpUserName, string? sftpPassword, string? ouDisplayNames) : base(
            modelController)
        {
            _productApi = AppContainer.Resolve<IProductApiServiceAsyncClient>();
            _organizationalUnitApi = AppContainer.Resolve<IOrganizationalUnitApiServiceClient>();
            _lastExecutionTimeDateTimeOffset = lastExecutionTimeDateTimeOffset;
            _fileName = fileName;
            _sftpHost = sftpHost;
            _sftpUserName = sftpUserName;
            _sftpPassword = sftpPassword;
            _ouDisplayNames = ouDisplayNames;
            _numberFormat = CreateNumberFormat();
        }

        /// <summary>
        /// Reads its settings from model parameters; all of them are required except
        /// LastExecutionTime.
        /// </summary>
        public PriceTagsToCalvelioSystem(ModelController modelController) : base(modelController)
        {
            ModelController = modelController;
            _productApi = AppContainer.Resolve<IProductApiServiceAsyncClient>();
            _organizationalUnitApi = AppContainer.Resolve<IOrganizationalUnitApiServiceClient>();
            _fileName = ModelController.GetParameterValue("FileName", required: true);
            var lastExecutionTime = ModelController.GetParameterValue("LastExecutionTime", required: false);
            _sftpHost = ModelController.GetParameterValue("SftpHostName", required: true);
            _sftpUserName = ModelController.GetParameterValue("SftpUserName", required: true);
            _sftpPassword = ModelController.GetParameterValue("SftpPassword", required: true);
            _ouDisplayNames = ModelController.GetParameterValue("OrganizationalUnits", required: true);
            _numberFormat = CreateNumberFormat();
            // An unparsable LastExecutionTime, or one equal to DateTimeOffset.MinValue, leaves the
            // field null, so Run falls back to the registry value.
            if (DateTimeOffset.TryParse(lastExecutionTime, out var parsedLastExecutionTime))
            {
                if (parsedLastExecutionTime != DateTimeOffset.MinValue)
                {
                    _lastExecutionTimeDateTimeOffset = parsedLastExecutionTime;
                }
            }
        }

        public void Run()
        {
            Authenticate();

            var tenantName = Model.ActiveSessionInfo.Tenant;
            var definitionIdentifier = Model.Settings.DefinitionIdentifier;
            // The token scope stays open for the whole method, covering every API call below.
            using var tokenScope = TokenContext.BeginScope(Model.ActiveSessionInfo.Token);

            var organizationalUnits = _organizationalUnitApi.GetOrganizationalUnits(new GetOrganizationalUnitsRequest()).UnwrapValue()!;
            bool hadToWriteHeader = false;

            // The parameter may be comma-separated, but only one name is accepted. "Shop A, Shop
            // B" throws, while a single " Shop A " is trimmed and used.
            var ouDisplayNames = _ouDisplayNames!.Split(',').Select(it => it.Trim()).ToList();
            if (ouDisplayNames.Count > 1) {
                throw new InvalidOperationException("More then one Org. unit is defined");
            }

            // Display names are matched case-insensitively; if none matches, the unit with id -1
            // is used instead, and only when that is missing too does the run fail.
            var selectedOrganizationalUnit = organizationalUnits.FirstOrDefault(it => ouDisplayNames.Contains(it.DisplayName, StringComparer.InvariantCultureIgnoreCase));
            if (selectedOrganizationalUnit == null)
            {
                selectedOrganizationalUnit = organizationalUnits.FirstOrDefault(it => it.Id == -1);
            }

            if (selectedOrganizationalUnit == null)
            {
                throw new InvalidOperationException("Cannot resolve OU");
            }

            // The start time is chosen in order: the explicit last execution time, then the stored
            // registry value, then now minus 365 days.
            var lastSyncDateTime = _lastExecutionTimeDateTimeOffset
                ?? Registry.GetDateTimeOffset(
                    definitionIdentifier, tenantName, _ouDisplayNames!, CalvelioSystemLastSyncDateTimeValueName) ?? DateTimeOffset.Now.Subtract(TimeSpan.FromDays(365));

            // A missing stored entity id becomes 0.
            var lastProcessedRecord = new ProcessedProductRecord(lastSyncDateTime, Registry.GetEntityId(
                definitionIdentifier, tenantName, _ouDisplayNames!, CalvelioSystemLastEntityId).GetValueOrDefault());
            // Starts as a copy of the stored point, so it is stored unchanged if no entry is
            // traversed.
            var processedRecord = lastProcessedRecord with { };

            var outputFileName = Path.GetFullPath(_fileName!);

            AddToJobResult($"Export to calvelio systems for Tenant(V2): {tenantName} Org. unit: {selectedOrganizationalUnit.DisplayName} " +
                $"OutputFileName: {_fileName} ExportFrom: {lastSyncDateTime} TargetFile: {outputFileName}");

            AddToJobResult($"Previous run: LastEntityId {lastProcessedRecord.Id} LastExecutionDateTime {lastProcessedRecord.UpdatedAt}");

            var minModifiedAt = lastSyncDateTime;
            var exportedIdentifiers = new HashSet<string>();
            var firstLines = new List<string>();
            int totalProducts = 0;

            var sw = Stopwatch.StartNew();

            // The file is overwritten (append is false) at the local path given by _fileName.
            using (var streamWriter = new StreamWriter(_fileName!, false, Encoding.GetEncoding("windows-1252")))
            {
                int offset = 0;
                IList<ProductPageEntry> items;
                do
                {
                    // Called once per page and again before the upload, so a long export keeps
                    // reporting for this operation.
                    WatchdogRunner.Heartbeat(Model.OpId);
                    var getProductPageResponse = _productApi.GetProductPage(CreateProductPageRequest(selectedOrganizationalUnit.Id, minModifiedAt, offset));

                    // A failed page ends the run early: the partly written file is neither
                    // uploaded nor recorded in the registry.
                    if (getProductPageResponse.IsFailed)
                    {
                        AddToJobResult($"GetProductPage failed after {totalProducts} products " +
                                       $"{getProductPageResponse.Error.Data} {getProductPageResponse.Error.Message}");
                        return;
                    }

                    // Each page is re-sorted locally by latest modification time, so
                    // processedRecord ends on the newest entry of the last non-empty page.
                    items = getProductPageResponse.UnwrapValue().Entries
                        .OrderBy(ent => ent.ModificationInfo.Value.LatestModifiedAt).ToList();

                    totalProducts += items.Count;

                    Model.Info($"{items.Count} products fetched, {totalProducts} in all, {exportedIdentifiers.Count} exported");

                    foreach (var entry in items)
                    {
                        // Only the exact product stored as the resume point is skipped. With a
                        // stored point of (10:00, id 42), id 42 changed at 10:00 is skipped, while
                        // id 42 changed at 10:05 and id 43 changed at 10:00 are exported again.
                        if (entry.ModificationInfo.Value.LatestModifiedAt <= lastProcessedRecord.UpdatedAt && entry.Product.Id == lastProcessedRecord.Id)
                        {
                            Skip("likely exported in previous run", entry.Product.Identifier);
                            continue;
                        }

                        // Moves even for entries that TryGetFormattedRecord rejects, so the stored
                        // point can be a product that was never written.
                        processedRecord = new ProcessedProductRecord(entry.ModificationInfo.Value.LatestModifiedAt, entry.Product.Id);

                        if (TryGetFormattedRecord(entry, exportedIdentifiers, out var formattedRecord))
                        {
                            // The header is written lazily, so a run with no exported lines leaves
                            // an empty file.
                            if (!hadToWriteHeader)
                            {
                                WriteHeader(streamWriter);
                                hadToWriteHeader = true;
                            }

                            if (firstLines.Count < ListedLinesPerKind)
                            {
                                firstLines.Add(formattedRecord);
                            }
                            streamWriter.WriteLine(formattedRecord);
                            exportedIdentifiers.Add(entry.Product.Identifier);
                        }
                    }

                    // The offset advances by the number of entries received, and paging stops at
                    // the first empty page. The modified-after filter stays fixed for the whole
                    // loop.
                    offset += items.Count;
                } while (items.Any());
            }

            AddToJobResult($"{totalProducts} products fetched and {exportedIdentifiers.Count} exported in {sw.Elapsed:hh\\:mm\\:ss}");

            if (firstLines.Count > 0)
            {
                AddToJobResult($"First {firstLines.Count} lines:{Environment.NewLine}{string.Join(Environment.NewLine, firstLines)}");
            }

            foreach (var (reason, identifiers) in _skipped)
            {
                AddToJobResult($"Skipped, {reason}: {identifiers.Count} products, e.g. {identifiers.Take(ListedLinesPerKind).AsJoinedString()}");
            }

            // With nothing exported there is no upload, and the registry keeps the old resume
            // point.
            if (!exportedIdentifiers.Any())
            {
                return;
            }

            WatchdogRunner.Heartbeat(Model.OpId);

            // A failed upload also leaves the resume point unchanged, so the next run exports the
            // same range again.
            if (!UploadToSftp())
            {
                return;
            }

            // Both values come from the last traversed entry, and each is written under the same
            // OU key used when reading them.
            Registry.SetDateTimeOffset(definitionIdentifier, tenantName, _ouDisplayNames!, CalvelioSystemLastSyncDateTimeValueName, processedRecord.UpdatedAt);
            Registry.SetEntityId(definitionIdentifier, tenantName, _ouDisplayNames!, CalvelioSystemLastEntityId, processedRecord.Id);
        }

        /// <summary>
        /// Formats prices with Danish decimal commas and no grouping, so 1234.5 becomes "1234,50"
        /// instead of "1.234,50".
        /// </summary>
        static NumberFormatInfo CreateNumberFormat()
        {
            var numberFormat = (NumberFormatInfo)CultureInfo.GetCultureInfo("da-DK").NumberFormat.Clone();
            numberFormat.NumberGroupSeparator = "";
            return numberFormat;
        }

        /// <summary>
        /// If no action is selected, the message is dropped.
        /// </summary>
        void AddToJobResult(string text)
            => Model.SelectedAction?.AddToJobResult(text);

        /// <summary>
        /// Creates the list for a reason on its first use; duplicate identifiers are kept, so
        /// counts are per occurrence.
        /// </summary>
        void Skip(string reason, string identifier)
        {
            if (!_skipped.TryGetValue(reason, out var skippedIdentifiers))
            {
                _skipped[reason] = skippedIdentifiers = new List<string>();
            }
            skippedIdentifiers.Add(identifier);
        }

        /// <summary>
        /// Returns false after recording a skip reason. The checks run in order (current price,
        /// ordinal price, duplicate identifier, GTIN), so a product failing several is counted only
        /// under the first one.
        /// </summary>
        bool TryGetFormattedRecord(ProductPageEntry entry, HashSet<string> exportedIdentifiers,
            [NotNullWhen(true)] out string? formattedRecord)
        {
            formattedRecord = null;

            var currentSalesPrice = entry.CurrentSalesPrice.Value;
            if (currentSalesPrice == null || !currentSalesPrice.IsSuccess)
            {
                Skip("could not obtain current sales price", entry.Product.Identifier);
                return false;
            }

            var currentOrdinalPriceTypeId = currentSalesPrice.Preferences.CurrentOrdinalSalesPriceTypeId;

            // calling SingleOrDefault here to ensure that there is one and only one
            var ordinalSalesPrice = entry.SalesPrices.Value?
                .Where(sp => sp.Code == GetProductSalesPriceResultCode.Success)
                .Where(sp => sp.SalesPrice?.SalesPriceTypeId == currentOrdinalPriceTypeId)
                .SingleOrDefault();
            // Rejects both a missing match and a match whose SalesPrice is null.
            if (!(ordinalSalesPrice is { SalesPrice: not null }))
            {
                Skip("could not obtain ordinal sales price", entry.Product.Identifier);
                return false;
            }

            var identifier = entry.Product.Identifier;
            if (exportedIdentifiers.Contains(identifier))
            {
                Skip("already exported", identifier);
                return false;
            }

            // When no interval price is selected, the id is null and the filter below matches
            // entries without a SalesPrice. More than one match makes SingleOrDefault throw.
            var currentIntervalPriceTypeId = currentSalesPrice.IsIntervalPriceSelected ?
                currentSalesPrice.Preferences.CurrentSalesPriceTypeId : (int?)null;
            var intervalSalesPrice = entry.SalesPrices.Value?
                .Where(sp => sp.Code == GetProductSalesPriceResultCode.Success)
                .Where(sp => sp.SalesPrice switch
                {
                    null => currentIntervalPriceTypeId == null,
                    { SalesPriceTypeId: var priceTypeId } => priceTypeId == currentIntervalPriceTypeId
                })
                .SingleOrDefault();

            // A null interval amount makes the lifted comparison false, giving "Normal". An
            // interval price of 79.95 against an ordinal 99.95 gives "Tilbud".
            var priceType = intervalSalesPrice?.SalesPrice?.Amount < ordinalSalesPrice.SalesPrice.Amount
                ? "Tilbud" : "Normal";
            // Double quotes are replaced with spaces so they cannot close the quoted name field
            // early.
            var productName = entry.Product.DisplayName.Replace('"', ' ');
            var barCodes = string.Join(",", entry.Product.BarCodes.Select(bc => bc.Code));
            var globalTradeItemNumber = entry.Product.GlobalTradeItemNumber;
            if (String.IsNullOrWhiteSpace(globalTradeItemNumber))
            {
                Skip("no EAN", identifier);
                return false;
            }
            var recommendedRetailPrice = ordinalSalesPrice.SalesPrice.Amount.ToString("0.00", _numberFormat);
            // Without an interval price, the special price falls back to the ordinal amount, so
            // both price fields hold the same value.
            var specialSalesPrice = (intervalSalesPrice?.SalesPrice?.Amount as decimal?
                                     ?? ordinalSalesPrice.SalesPrice.Amount).ToString("0.00", _numberFormat);

            // Takes the first OU property set; the request asks only for the selected unit, and an
            // empty list makes First throw.
            var serviceableStockUnits = entry.OrganizationalUnitProperties.Value!.First().Availability.Value!.AvailableCount;
            // With zero or fewer available units, the fixed string "99999.00" replaces the special
            // price.
            var displaySalesPrice = serviceableStockUnits > 0 ? specialSalesPrice : "99999.00";

            // Nine fields in header order. The recommended price fills both the Salgspris and
            // Vejl_Salgspris columns, and the stock count is the only unquoted field.
            formattedRecord = $"\"{identifier}\"|\"{productName}\"|\"{globalTradeItemNumber}\"|\"{recommendedRetailPrice}\"|" +
                              $"\"{displaySalesPrice}\"|\"{priceType}\"|\"{recommendedRetailPrice}\"|\"{barCodes}\"|{serviceableStockUnits}";
            return true;
        }

        /// <summary>
        /// Asks for 100 products per page, ascending by last change date and changed after the
        /// given time. It loads barcodes, availability for the one unit, and the price and
        /// modification data that TryGetFormattedRecord and the resume check read.
        /// </summary>
        GetProductPageRequest CreateProductPageRequest(int ouId, DateTimeOffset modifiedAfter, int offset)
        {
            return new GetProductPageRequest
            {
                OrganizationalUnitId = Optional.New(ouId),
                PropertiesToLoad = Optional.New(ProductProperties.Barcodes),
                OrganizationalUnitPropertiesRequest = Optional.New(new ProductOrganizationalUnitPropertiesRequest
                {
                    OrganizationalUnitIds = new[] { ouId },
                    PropertiesToLoad = ProductOrganizationalUnitPropertiesToLoad.Availability
                }),
                Offset = offset,
                Count = 100,
                SortInfo = new[] { new ProductSortInfo { Property = ProductSortProperty.LastChangeDate, SortDirection = SortDirection.Ascending } },
                ModifiedAfter = Optional.New(modifiedAfter),
                PageEntryPropertiesToLoad = Optional.New(ProductPageEntryProperties.CurrentSalesPrice |
                                                         ProductPageEntryProperties.SalesPrices |
                                                         ProductPageEntryProperties.ModificationInfo
                    )
            };
        }

        bool UploadToSftp()
        {
            bool success = true;
            AddToJobResult("Trying to upload to ftp");
            // Password authentication with a one-minute connection timeout; each file operation
            // may then take up to five minutes.
            ConnectionInfo connectionInfo = new ConnectionInfo(_sftpHost, "sftp",
                new PasswordAuthenticationMethod(_sftpUserName, _sftpPassword));
            connectionInfo.Timeout = TimeSpan.FromMinutes(1);
            using (var sftp = new SftpClient(connectionInfo))
            {
                sftp.OperationTimeout = TimeSpan.FromMinutes(5);
                AddToJobResult("Trying to connect to sftp..");
                sftp.Connect();
                if (sftp.IsConnected)
                {
                    AddToJobResult("Connected");
                    using (var uplfileStream = File.OpenRead(_fileName!))
                    {
                        AddToJobResult("Uploading file");
                        try
                        {
                            // The local file name is also used as the remote path.
                            sftp.UploadFile(uplfileStream, _fileName);
                            AddToJobResult("OutputFileName: " + _fileName + " uploaded to host " + _sftpHost + "");
                        }
                        catch (SshConnectionException exc)
                        {
                            AddToJobResult($"DiscountReason: {exc.DisconnectReason}");
                            AddToJobResult($"Source: {exc.Source} Data: {exc.Data} Message: {exc.Message}");
                            AddToJobResult($"Message: {exc.Message} ");
                            success = false;
                            _logger.Error(exc);
                        }
                        catch (Exception e)
                        {
                            string error = "Source: " + e.Source + " Data: " + e.Data + " Message: " + e.Message + "";
                            AddToJobResult(error);
                            success = false;
                        }
                    }
                }

                sftp.Disconnect();
            }

            return success;
        }

        /// <summary>
        /// The column order must match the fields built in TryGetFormattedRecord.
        /// </summary>
        void WriteHeader(StreamWriter fileStream)
        {
            fileStream.WriteLine(
                "Varenummer|Varenavn|EAN|Salgspris|Tilbudspris|Template|Vejl_Salgspris|Stregkoder|Tilgængelig");
        }
    }
}
