/*
 * Writes every product of one organizational unit to a text file, one line per product, then
 * optionally uploads the file by FTP. After authenticating, Run works inside a token scope. It
 * finds the organizational unit by display name and collects the stock organizational units. It
 * then pages through products sorted by identifier, 100 at a time, until an empty page comes back.
 * Each line is built by replacing placeholders in a format template with product values, prices
 * formatted for a configurable culture and a rounded stock count. The upload runs only after the
 * file is closed.
 */
using System.Globalization;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Tokens;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Inventory;
using NLog;
using Optional = Qualara.Core.Contract.Api.Optional;

namespace Qualara.SyncTool.Console.Commands.Inventory;

public class ExportProductData : BaseSaperaSync
{
    private readonly string? _cultureName;
    private readonly string _fileName;
    private readonly string _format;
    private readonly string _ftpHost;
    private readonly string _ftpPassword;
    private readonly string _ftpUserName;

    private readonly Qualara.Security.Web.ServiceClients.IOrganizationalUnitApiServiceClient
        _organizationalUnitApiServiceClient;

    private readonly IProductApiServiceAsyncClient _productApiServiceAsyncClient;
    private readonly IStockSetupApiServiceClient _stockSetupApi;
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();


    public ExportProductData(ModelController modelController, string format, string cultureName, string fileName, string ftpHost, string ftpUserName, string ftpPassword) : base(modelController)
    {
        // The default template writes quoted identifier, display name and GTIN, then sales price
        // and stock count, separated by semicolons. {orgUnit} and {costPrice} appear only in a
        // custom format.
        _format = format ?? "\"{identifier}\";\"{displayName}\";\"{globalTradeItemNumber}\";{salesPrice};{stockCount}";
        // Without a culture name, numbers are formatted for da-DK, so the decimal separator is a
        // comma.
        _cultureName = cultureName ?? "da-DK";
        _fileName = fileName;
        _ftpHost = ftpHost;
        _ftpUserName = ftpUserName;
        _ftpPassword = ftpPassword;

        _productApiServiceAsyncClient = AppContainer.Resolve<IProductApiServiceAsyncClient>();
        _organizationalUnitApiServiceClient = AppContainer.Resolve<Qualara.Security.Web.ServiceClients.IOrganizationalUnitApiServiceClient>();
        _stockSetupApi = AppContainer.Resolve<IStockSetupApiServiceClient>();
    }

    public void Run()
    {
        // Authenticate runs before the scope opens, because the scope takes
        // Model.ActiveSessionInfo.Token.
        Authenticate();
        using (TokenContext.BeginScope(Model.ActiveSessionInfo.Token))
        {
            // The name match ignores case under the current culture. No match gives null and the
            // ArgumentException below. Two units with the same name make SingleOrDefault throw.
            var orgUnit = _organizationalUnitApiServiceClient.GetOrganizationalUnits(new GetOrganizationalUnitsRequest())
                .UnwrapValue()
                .SingleOrDefault(ou => ou.DisplayName.Equals(ActiveSessionInfo.OrganizationalUnit, StringComparison.CurrentCultureIgnoreCase));
                
            if(orgUnit == null)
            {
                throw new ArgumentException("Cannot resolve org. unit " + ActiveSessionInfo.OrganizationalUnit);
            }


            // The ids of these units decide whose availability is loaded for each product and
            // summed into the stock count.
            var stockOrganizationalUnits = _stockSetupApi.GetStockOrganizationalUnits(new GetStockOrganizationalUnitsRequest()).UnwrapValue();

            var productsExported = false;

            var offset = 0;

            var filepath = Path.GetFullPath(_fileName);
            _logger.Debug($"Filepath {filepath}");

            // Any existing file is overwritten. Encoding.UTF8 writes a byte order mark at the
            // start.
            using (var sw = new StreamWriter(filepath, false, System.Text.Encoding.UTF8))
            {
                IList<ProductPageEntry> entries;
                do
                {
                    // Sorting by identifier keeps the order of products the same from one offset
                    // to the next.
                    var sortInfo = new List<ProductSortInfo>
                        { new() { Property = ProductSortProperty.Identifier, SortDirection = Qualara.Core.Contract.Api.SortDirection.Ascending } };

                    var loadedProperties = ProductPageEntryProperties.OverridableProperties | ProductPageEntryProperties.CurrentSalesPrice;
                    var entryResult =
                        _productApiServiceAsyncClient.GetProductPage(new GetProductPageRequest
                        {
                            OrganizationalUnitId = Optional.New(orgUnit.Id),
                            Offset = offset,
                            Count = 100,
                            SortInfo = sortInfo,
                            OrganizationalUnitPropertiesRequest = Optional.New(new ProductOrganizationalUnitPropertiesRequest()
                            {
                                OrganizationalUnitIds = stockOrganizationalUnits.ToList(sou => sou.Id),
                                PropertiesToLoad = ProductOrganizationalUnitPropertiesToLoad.Availability
                            }),
                            PageEntryPropertiesToLoad = Optional.New(loadedProperties)
                        });

                    // A failed page ends Run without an upload. Lines already written stay in the
                    // file.
                    if (entryResult.IsFailed)
                    {
                        return;
                    }

                    var result = entryResult.UnwrapValue();
                    entries = result.Entries;
                    // For example, pages of 100, 100 and 37 entries bring offset to 237. The next
                    // request returns no entries, which ends the loop.
                    offset += entries.Count;
                    foreach (var entry in entries)
                    {
                        productsExported = true;
                        var identifier = entry.Product.Identifier;
                        // Double quotes are removed so the name cannot break the quoted field in
                        // the default format.
                        var displayName = entry.Product.DisplayName.Replace("\"", "");
                        var globalTradeItemNumber = entry.Product.GlobalTradeItemNumber;
                        var orgUnitName = orgUnit.DisplayName;
                        // A missing sales price or cost price is written as 0.
                        var salesPrice = entry.CurrentSalesPrice?.Value.SalesPrice ?? 0;
                        var costPrice = entry.OverridableProperties.Value.CostPrice ?? 0;
                        // Adds the available counts of every organizational unit entry that is not
                        // access-denied, then rounds half away from zero. For example, 2.5 becomes
                        // 3 and 2.4 becomes 2.
                        var stockCount = (int)Math.Round(entry.OrganizationalUnitProperties.Value.Where(productOrganizationalUnitProperties => !productOrganizationalUnitProperties.IsAccessDenied).Sum(productOrganizationalUnitProperties => productOrganizationalUnitProperties.Availability.Value.AvailableCount), 0, MidpointRounding.AwayFromZero);

                        // The culture's NumberFormat is read-only, so it is cloned before the
                        // group separator is cleared. With da-DK, a price of 12.5 is written as
                        // 12,5.
                        var culture = (NumberFormatInfo)CultureInfo.GetCultureInfo(_cultureName).NumberFormat.Clone();
                        culture.NumberGroupSeparator = "";

                        var salesPriceString = salesPrice.ToString(culture);
                        var costPriceString = costPrice.ToString(culture);

                        // Placeholders the template does not contain are skipped. Any text in
                        // braces that is not listed here stays in the line unchanged.
                        var line = _format.Replace("{identifier}", identifier)
                            .Replace("{displayName}", displayName)
                            .Replace("{globalTradeItemNumber}", globalTradeItemNumber)
                            .Replace("{stockCount}", stockCount.ToString(culture))
                            .Replace("{orgUnit}", orgUnitName)
                            .Replace("{costPrice}", costPriceString)
                            .Replace("{salesPrice}", salesPriceString);
                        sw.WriteLine(line);
                        // Each exported line is also logged at Info level.
                        _logger.Info(line);
                    }
                } while (entries.Any());
            }

            // The upload needs at least one exported product and a non-empty FTP host.
            if (productsExported && !string.IsNullOrEmpty(_ftpHost))
            {
                UploadToFtp();
            }
        }
    }

    private void UploadToFtp()
    {
        _logger.Info($"Trying to upload to ftp");
        // Passes _fileName as given, not the full path that was written.
        var result = new UploadToFtp(_ftpHost, _ftpUserName, _ftpPassword, _fileName, null).Upload();
        _logger.Info($"Completed: {result}");

    }
}
