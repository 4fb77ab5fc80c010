/*
 * Reruns the console's example imports against what the in-process gateway kept from earlier runs,
 * reading from the gateway's request log which create and update calls each run made. Each test
 * copies the examples into its own folder and logs in before every ExecuteModel through Run.
 * Because the log and the gateway data persist across tests, the assertions compare counts taken
 * before and after a run, or look for specific payloads, instead of expecting absolute totals.
 * ExampleImportsLast moves this class's collection behind all others.
 */
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.SyncTool.Actions.DanloenPayPartsAction;
using Qualara.SyncTool.Common;
using Xunit.Abstractions;

// The console's runs share the console, the working folder, the configuration and the gateway stand-in: no two test
// classes run at once, and this one, which leaves products and categories behind, runs last.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("Qualara.SyncTool.Console.Tests.ExampleImportsLast", "Qualara.SyncTool.Console.Tests")]

namespace Qualara.SyncTool.Console.Tests;

public sealed class ExampleImportsLast : ITestCollectionOrderer
{
    /// <summary>
    /// OrderBy on a bool is stable and puts false before true, so only collections whose name
    /// contains ExampleImportTests move to the end, and the rest keep their order.
    /// </summary>
    public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections) =>
        collections.OrderBy(it => it.DisplayName.Contains(nameof(ExampleImportTests)));
}

/// <summary>The imports of the console's examples run again on what the gateway stand-in kept from the first run.</summary>
public class ExampleImportTests
{
    private readonly string _folder = ConsoleHost.NewFolder();

    /// <summary>
    /// Per-test copies let a test rewrite products.csv or derive new definitions without touching
    /// the originals or other tests.
    /// </summary>
    public ExampleImportTests()
    {
        foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "examples")))
            File.Copy(file, Path.Combine(_folder, Path.GetFileName(file)));
    }

    [Fact]
    public void The_products_example_imported_twice_updates_what_the_first_run_created()
    {
        // The second run renames B-100 and changes its price, leaves B-200's as it kept it; A-1, which the data keeps with a bar code of its own, is found.
        var csv = Path.Combine(_folder, "products.csv");
        // Appended before the first run, so no creation in the whole log may name A-1, which the
        // assertion on /createProduct checks.
        File.AppendAllText(csv, "A-1;City bike;1999.5;BIKES\n");
        Run("products.ssd");
        // Between the runs, Touring bike at 7999 becomes Touring bike XL at 8499. The creation
        // count is taken after the first run, so the second run must add none.
        File.WriteAllText(csv, File.ReadAllText(csv).Replace("Touring bike;7999", "Touring bike XL;8499"));
        var created = Requests("/createProduct").Count;

        Run("products.ssd");

        Assert.Equal(created, Requests("/createProduct").Count);
        Assert.DoesNotContain(Requests("/createProduct"), line => line.Contains("\"A-1\""));
        Assert.Contains(Requests("/updateProduct"), line => line.Contains("\"displayName\":{\"value\":\"Touring bike XL\"}"));
        Assert.Contains(Requests("/updateProduct"), line => line.Contains("\"amount\":8499"));
        Assert.DoesNotContain(Requests("/updateProduct"), line => line.Contains("\"amount\":2499.5")); // B-200 unchanged
    }

    [Fact]
    public void A_cost_price_imported_for_a_product_is_kept_and_the_second_run_sends_it_no_more_but_a_changed_one()
    {
        // The products example with a cost column: B-500 is made without a cost price, then the file gives it one, then another.
        var csv = Path.Combine(_folder, "costs.csv");
        // B-500 starts with an empty Cost field, so the first run creates it without a cost price.
        File.WriteAllText(csv, "Item no;Name;Price;Category;Cost\nB-500;Cargo bike;15999;BIKES;\n");
        // Derives costs.ssd from products.ssd by text replacement: the source file name changes,
        // and a Cost-to-CostPrice mapping that allows updates is inserted before the mappings'
        // closing tag.
        File.WriteAllText(Path.Combine(_folder, "costs.ssd"), File.ReadAllText(Path.Combine(_folder, "products.ssd")).Replace("products.csv", "costs.csv")
            .Replace("</DestinationSourceMappings>", "<DestinationSourceMapping><AllowUpdate>true</AllowUpdate><DestinationColumn>CostPrice</DestinationColumn>"
                + "<SourceColumn>Cost</SourceColumn></DestinationSourceMapping></DestinationSourceMappings>"));
        Run("costs.ssd");
        File.WriteAllText(csv, File.ReadAllText(csv).Replace("BIKES;\n", "BIKES;12000\n"));
        // The second run sends the cost 12000. The count taken after it must not grow in the third
        // run, whose file is unchanged.
        Run("costs.ssd");
        var sent = Requests("/updateProductsOverridableProperties").Count;

        Run("costs.ssd");

        Assert.Contains(Requests("/updateProductsOverridableProperties"), line => line.Contains("\"costPrice\":{\"value\":12000"));
        Assert.Equal(sent, Requests("/updateProductsOverridableProperties").Count);
        // A changed cost, 12500, must be sent again.
        File.WriteAllText(csv, File.ReadAllText(csv).Replace("12000", "12500"));
        Run("costs.ssd");
        Assert.Contains(Requests("/updateProductsOverridableProperties"), line => line.Contains("\"costPrice\":{\"value\":12500"));
    }

    [Fact]
    public void After_the_products_example_the_price_tags_hold_a_line_per_product_with_a_bar_code_and_from_a_later_date_what_changed()
    {
        // The products example's definition with an EAN column; B-100 and B-200 of products.csv, if kept, have none.
        var remote = ConsoleHost.NewFolder();
        using var sftp = ConsoleHost.StartPython("listening", Path.Combine(AppContext.BaseDirectory, "sftp-server.py"), remote, "calvelio", "secret", "22");
        var csv = Path.Combine(_folder, "eans.csv");
        // Two new products, each with a bar code; only products with a bar code are expected on
        // the price tags.
        File.WriteAllText(csv, "Item no;Name;Price;Category;EAN\nB-300;Road bike;9999;BIKES;5709876543210\nB-400;Gravel bike;8999;BIKES;5709876543227\n");
        File.WriteAllText(Path.Combine(_folder, "eans.ssd"), File.ReadAllText(Path.Combine(_folder, "products.ssd")).Replace("products.csv", "eans.csv")
            .Replace("</DestinationSourceMappings>", "<DestinationSourceMapping><AllowUpdate>true</AllowUpdate><DestinationColumn>Ean</DestinationColumn>"
                + "<SourceColumn>EAN</SourceColumn></DestinationSourceMapping></DestinationSourceMappings>"));
        Run("eans.ssd");

        // The first upload from an early date lists every tagged product. from is taken after it
        // and before the second run, so the later upload must list only B-400, whose price went
        // from 8999 to 8499.
        var tagged = PriceTags(remote, "2024-01-01");
        var from = DateTimeOffset.Now;
        File.WriteAllText(csv, File.ReadAllText(csv).Replace("Gravel bike;8999", "Gravel bike;8499"));
        Run("eans.ssd");

        Assert.Contains("B-300", tagged);
        Assert.Contains("B-400", tagged);
        Assert.DoesNotContain("B-100", tagged);
        // "o" gives the round-trip ISO 8601 form with its offset, passed as -syncFromDate.
        Assert.Equal(["B-400"], PriceTags(remote, from.ToString("o")));
    }

    [Fact]
    public void The_product_export_after_the_products_example_lists_the_products_by_number_A_1_first()
    {
        Run("products.ssd");

        var (code, output) = ConsoleHost.Run(_folder, "ExportProductData", "-misaviaTenantDomain=demo", "-misaviaUser=demo", "-misaviaPassword=demo",
            "-targetPlatform=local", "-organizationalUnit=Main", "-fileName=export.txt");

        Assert.True(code == 0, output);
        // The first ;-separated field, with its quotes stripped, is the product number.
        var numbers = File.ReadAllLines(Path.Combine(_folder, "export.txt")).Select(line => line.Split(';')[0].Trim('"')).ToList();
        Assert.Equal("A-1", numbers[0]);
        // Ordinal order compares character codes, so A-1 sorts before the B- numbers.
        Assert.Equal(numbers.Order(StringComparer.Ordinal), numbers);
    }

    [Fact]
    public void The_customers_example_imported_twice_creates_its_customers_once()
    {
        Run("customers.ssd");
        // The closing quote is part of the pattern, so the operation name matches whole and not as
        // the prefix of a longer operation name.
        var created = Requests("/createActor\"").Count;
        var updated = Requests("/updateActor\"").Count;

        Run("customers.ssd");

        Assert.NotEqual(0, created);
        Assert.Equal(created, Requests("/createActor\"").Count);
        Assert.Equal(updated, Requests("/updateActor\"").Count);
    }

    [Fact]
    public void Two_runs_of_the_customers_example_each_leave_a_summary_with_its_total()
    {
        // Earlier tests leave their own summaries in Folder, so only the files that Except finds
        // new are counted.
        var before = Summaries();
        Run("customers.ssd");
        Thread.Sleep(1000); // the record files are named to the second
        Run("customers.ssd");

        var summaries = Summaries().Except(before).Select(File.ReadAllText).ToList();
        Assert.Equal(2, summaries.Count);
        // The trailing space keeps "Total: 2 " from matching a total such as 20.
        Assert.All(summaries, it => Assert.Contains("Total: 2 ", it));
    }

    [Fact]
    public void The_second_step_of_a_model_summarizes_only_its_own_rows()
    {
        // The customers example's step twice: the second finds both customers as the first left them.
        var ssd = File.ReadAllText(Path.Combine(_folder, "customers.ssd"));
        // Cuts out the first inner step: from the <StepSettings> that is followed by a newline and
        // <ActionName> up to the first closing tag. The match depends on the file's exact
        // indentation; the Replace below then duplicates the step.
        var step = ssd[ssd.IndexOf("<StepSettings>\n      <ActionName>")..(ssd.IndexOf("</StepSettings>") + "</StepSettings>".Length)];
        File.WriteAllText(Path.Combine(_folder, "two-steps.ssd"), ssd.Replace(step, step + step));
        var before = Summaries();
        Thread.Sleep(1000); // the record files are named to the second

        Run("two-steps.ssd");

        var summary = Summaries().Except(before).Single();
        // Each customer's ten unmapped fields, as the detail lists them for this step.
        Assert.EndsWith("New: 0 Modified: 0 Errors: 0 Warnings: 20 => Unchanged: 2 ", File.ReadAllLines(summary)[1]);
        // The detail file lies beside the summary. C-1001 on exactly two lines means one warning
        // line per step, not both steps' warnings repeated.
        var detail = Directory.GetFiles(Path.GetDirectoryName(summary)!, "Detail_*.txt").Single();
        Assert.Equal(2, File.ReadAllLines(detail).Count(line => line.StartsWith("C-1001:"))); // one warning line per step
    }

    [Fact]
    public void The_product_categories_import_runs_on_the_example_data_and_again_without_an_update()
    {
        // The row's account column says 1012, yet the created category is expected to carry 1010,
        // the store's sales account.
        Categories("HELM;Helmets;0;;1012\n");

        Run("categories.ssd");
        var updated = Requests("/updateProductCategory").Count;
        Run("categories.ssd");

        Assert.Contains(Requests("/createProductCategory"), line => line.Contains("\"identifier\":\"HELM\"") && line.Contains("\"salesAccountNumber\":1010"));
        // The second run on the same rows must send no category update.
        Assert.Equal(updated, Requests("/updateProductCategory").Count);
    }

    [Fact]
    public void A_category_row_with_an_empty_code_is_skipped_and_the_other_rows_are_imported()
    {
        // The middle row has an empty code. Run fails on a nonzero exit code or on ERROR in the
        // output, so that row must be skipped quietly.
        Categories("GLOV;Gloves;0;;1012\n;No code;0;;1012\nLOCK;Locks;0;;1012\n");

        Run("categories.ssd");

        Assert.Contains(Requests("/createProductCategory"), line => line.Contains("\"identifier\":\"GLOV\""));
        Assert.Contains(Requests("/createProductCategory"), line => line.Contains("\"identifier\":\"LOCK\""));
    }

    [Fact]
    public void Two_category_rows_naming_the_same_new_template_create_it_once()
    {
        // The fourth column, unused by the categories step, names each row's template.
        Categories("TUBE;Tubes;0;Parts-template;1012\nTYRE;Tyres;0;Parts-template;1012\n");
        // Maps the fourth column to Template, so both rows name Parts-template; Assert.Single
        // proves that the template is created only once.
        var ssd = Path.Combine(_folder, "categories.ssd");
        File.WriteAllText(ssd, File.ReadAllText(ssd).Replace("</DestinationSourceMappings>",
            "<DestinationSourceMapping><DestinationColumn>Template</DestinationColumn><SourceColumn>Category</SourceColumn></DestinationSourceMapping></DestinationSourceMappings>"));

        Run("categories.ssd");

        Assert.Single(Requests("/createProductTemplate"), line => line.Contains("\"Parts-template\""));
        Assert.Contains(Requests("/createProductCategory"), line => line.Contains("\"identifier\":\"TYRE\""));
    }

    /// <summary>The products example's definition, as the categories step, reading these rows as categories.csv, with the store's sales account.</summary>
    private void Categories(string rows)
    {
        // The header names the columns the products definition maps, plus Account for the added
        // mapping.
        File.WriteAllText(Path.Combine(_folder, "categories.csv"), "Item no;Name;Price;Category;Account\n" + rows);
        // Changes the action name and source file, then adds the SalesAccountNumber mapping; some
        // tests edit categories.ssd further after this call.
        File.WriteAllText(Path.Combine(_folder, "categories.ssd"), File.ReadAllText(Path.Combine(_folder, "products.ssd"))
            .Replace("<ActionName>Products</ActionName>", "<ActionName>Product categories</ActionName>").Replace("products.csv", "categories.csv")
            .Replace("</DestinationSourceMappings>", "<DestinationSourceMapping><AllowUpdate>true</AllowUpdate><DestinationColumn>SalesAccountNumber</DestinationColumn>"
                + "<SourceColumn>Account</SourceColumn></DestinationSourceMapping></DestinationSourceMappings>"));
    }

    [Fact]
    public void The_Danloen_ledger_reads_its_batch_back_from_among_the_job_logs()
    {
        // A ModelController over an empty model is built only to resolve the event-log client. An
        // unrelated job record is written first, so the ledger must pick its batch out from among
        // other logs.
        var eventLog = new ModelController(new Model()).Resolve<IEventLogApiServiceClient>();
        eventLog.CreateEventLogRecord(new CreateEventLogRecordCommand { Type = "ProductsImportAction", Subject = "Products started", Content = "Steps: 1".ToOptional() }).UnwrapValue();
        var ledger = new DanloenLedger(eventLog);
        var batch = new DanloenLedgerBatch("b1", "1001", new DateTime(2026, 12, 1), new DateTime(2026, 12, 13), ["p1"], []);

        // Stores batch b1 under 1001; LoadBatches for 1001 must then return exactly that batch id.
        ledger.WriteBatch(1, batch, "1 pay part");

        Assert.Equal(["b1"], ledger.LoadBatches("1001").Select(it => it.BatchId));
    }

    private void Run(string ssd)
    {
        // Logs in before every ExecuteModel. A nonzero code or any ERROR in the printed output
        // fails the test, with the output as the message.
        Assert.Equal(0, ConsoleHost.Run(_folder, "Login", "-environment=local", "-tenant=demo", "-user=demo", "-password=demo").Code);
        var (code, output) = ConsoleHost.Run(_folder, "ExecuteModel", $"-ssdFile={ssd}");
        Assert.True(code == 0 && !output.Contains("ERROR"), output);
    }

    /// <summary>The numbers of the products whose price tags PriceTagsToCalvelioSystems uploads, modified after <paramref name="from"/>.</summary>
    private string[] PriceTags(string remote, string from)
    {
        // Runs the price-tag upload from the given start date to the SFTP server the caller
        // started.
        var (code, output) = ConsoleHost.Run(_folder, "PriceTagsToCalvelioSystems", "-misaviaTenantDomain=demo", "-misaviaUser=demo", "-misaviaPassword=demo",
            "-targetPlatform=local", "-fileName=pricetags.csv", $"-syncFromDate={from}", "-sftpHostName=127.0.0.1", "-sftpUserName=calvelio",
            "-sftpPassword=secret", "-organizationalUnits=Main");
        Assert.True(code == 0, output);
        // Skip(1) drops the header; the first pipe-separated field, without its quotes, is the
        // product number.
        return File.ReadAllLines(Path.Combine(remote, "pricetags.csv")).Skip(1).Select(line => line.Split('|')[0].Trim('"')).ToArray();
    }

    /// <summary>
    /// Recursive, because the summary files lie in subfolders of Folder.
    /// </summary>
    private static string[] Summaries() => Directory.GetFiles(ConsoleHost.Folder, "Summary_*.txt", SearchOption.AllDirectories);

    /// <summary>
    /// Reads the whole shared log on every call, so counts cover every request since the process
    /// started, not only this test's.
    /// </summary>
    private static List<string> Requests(string operation) =>
        File.ReadAllLines(Path.Combine(ConsoleHost.Folder, "gateway.jsonl")).Where(line => line.Contains(operation)).ToList();
}
