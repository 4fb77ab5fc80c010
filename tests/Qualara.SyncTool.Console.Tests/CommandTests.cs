/*
 * Runs each console command in-process through ConsoleHost.Run and checks its exit code, its
 * printed text, and the files or gateway requests it leaves behind. xUnit builds a new instance
 * for each test, so every test gets its own empty folder in _folder. FTP and SFTP servers are
 * python3 child processes that a test starts and stops by disposing them. The gateway and web API
 * servers come from ConsoleHost's static setup and are shared by all tests. Tests that run
 * ExecuteModel call Login first.
 */
namespace Qualara.SyncTool.Console.Tests;

/// <summary>
/// Each command of the console program, run through Program.Main with its arguments against loopback stand-ins.
/// One class, so the runs (which share the console, the working folder and the configuration) follow each other.
/// </summary>
public class CommandTests
{
    /// <summary>
    /// Shared options in the -name=value form the program parses. Login takes its credentials under
    /// other names (-tenant, -user, -password).
    /// </summary>
    private const string Tenant = "-misaviaTenantDomain=demo";
    private const string User = "-misaviaUser=demo";
    private const string Password = "-misaviaPassword=demo";
    private const string Platform = "-targetPlatform=local";
    /// <summary>
    /// Each command runs with this folder as its current directory, so relative names such as
    /// products.ssd or -fileName=x.txt resolve inside it.
    /// </summary>
    private readonly string _folder = ConsoleHost.NewFolder();

    private static IDisposable StartFtp(string root, out string host)
    {
        var port = ConsoleHost.FreePort();
        host = $"ftp://127.0.0.1:{port}";
        // Returns only after pyftpdlib logs its start line, so no command connects before the
        // server listens.
        return ConsoleHost.StartPython("starting FTP server", "-m", "pyftpdlib", "-i", "127.0.0.1", "-p", $"{port}", "-d", root, "-u", "sync", "-P", "secret", "-w");
    }

    [Fact]
    public void Login_prints_a_token_and_refuses_a_wrong_password()
    {
        // On success Login prints only the token, so the trimmed output must be exactly 32
        // lowercase hex characters.
        var (code, output) = ConsoleHost.Run(_folder, "Login", "-environment=local", "-tenant=demo", "-user=demo", "-password=demo");

        Assert.Equal(0, code);
        Assert.Matches("^[0-9a-f]{32}$", output.Trim());
        // Failed credentials give exit code 1, which is distinct from the -1 of a malformed
        // command line tested below.
        Assert.Equal(1, ConsoleHost.Run(_folder, "Login", "-environment=local", "-tenant=demo", "-user=other", "-password=wrong").Code);
    }

    [Fact]
    public void A_wrong_command_line_prints_the_usage_and_fails()
    {
        // No token and no user/password is given, so option validation fails before any work is
        // done: exit code -1 and the usage text, which names the command followed by <options>.
        var (code, output) = ConsoleHost.Run(_folder, "ExportProductData", Tenant, Platform, "-organizationalUnit=Main", "-fileName=x.txt");

        Assert.Equal(-1, code);
        Assert.Contains("You must supply either a token or a user/password", output);
        Assert.Contains(" ExportProductData <options>", output);
    }

    [Fact]
    public void ExecuteModel_imports_the_products_of_the_example_after_a_login()
    {
        // Copies the example definitions and their source files, so -ssdFile=products.ssd and the
        // CSV it names resolve in the test folder.
        var examples = Path.Combine(AppContext.BaseDirectory, "examples");
        foreach (var file in Directory.GetFiles(examples)) File.Copy(file, Path.Combine(_folder, Path.GetFileName(file)));

        // The definition holds no password: the run logs in with the refresh token that Login keeps.
        Assert.Equal(0, ConsoleHost.Run(_folder, "Login", "-environment=local", "-tenant=demo", "-user=demo", "-password=demo").Code);
        var (code, output) = ConsoleHost.Run(_folder, "ExecuteModel", "-ssdFile=products.ssd");

        Assert.True(code == 0, output);
        // The gateway writes one JSON line per request to this shared log. Expecting exactly two
        // creations relies on ExampleImportTests, which also creates products, running after this
        // class.
        var created = File.ReadAllLines(Path.Combine(ConsoleHost.Folder, "gateway.jsonl")).Where(line => line.Contains("/createProduct")).ToList();
        Assert.Equal(2, created.Count);
        // The two lines are concatenated because their order is not checked; B-100 and the amount
        // 2499.5 must each appear in one of them.
        Assert.Contains("\"identifier\":{\"value\":\"B-100\"}", created[0] + created[1]);
        Assert.Contains("\"amount\":2499.5", created[0] + created[1]);
    }

    [Fact]
    public void DownloadFromFtp_fetches_the_files_that_match()
    {
        // One file matches prices_*.csv and one does not, so the download must select only
        // prices_1.csv.
        var remote = ConsoleHost.NewFolder();
        File.WriteAllText(Path.Combine(remote, "prices_1.csv"), "A-1;10");
        File.WriteAllText(Path.Combine(remote, "notes.txt"), "-");
        using var ftp = StartFtp(remote, out var host);

        var (code, output) = ConsoleHost.Run(_folder, "DownloadFromFtp", $"-hostName={host}", "-userName=sync", "-password=secret", "-pattern=prices_*.csv");

        Assert.True(code == 0, output);
        // The folder was empty, so this list proves that notes.txt was not fetched.
        Assert.Equal(["prices_1.csv"], Directory.GetFiles(_folder).Select(Path.GetFileName));
        Assert.Equal("A-1;10", File.ReadAllText(Path.Combine(_folder, "prices_1.csv")));
    }

    [Fact]
    public void DownloadFromFtp_fetches_the_files_that_match_from_a_remote_folder()
    {
        var remote = ConsoleHost.NewFolder();
        Directory.CreateDirectory(Path.Combine(remote, "in"));
        File.WriteAllText(Path.Combine(remote, "in", "prices_2.csv"), "B-1;20");
        using var ftp = StartFtp(remote, out var host);

        // Calls the download action directly, without Program.Main. The mask applies inside
        // RemoteFilePath (the in subfolder), and the file lands under its own name in
        // LocalFilePath.
        new Qualara.SyncTool.Actions.FtpDownloadAction.DownloadFromFtp(new Qualara.SyncTool.Sync.BaseClasses.ExportCustomSqlOptions
        {
            FtpHost = host, FtpUserName = "sync", FtpPassword = "secret", RemoteFilePath = "in", RemoteFileMask = "prices_*.csv", LocalFilePath = _folder
        }).Download();

        Assert.Equal("B-1;20", File.ReadAllText(Path.Combine(_folder, "prices_2.csv")));
    }

    [Fact]
    public void ExecuteModel_uploads_each_file_that_matches_by_ftp_under_its_own_name()
    {
        var remote = ConsoleHost.NewFolder();
        using var ftp = StartFtp(remote, out var host);
        // Two local files match *.csv, while RemoteFileMask names one prices.csv; the assertion
        // expects both files under their own names.
        File.WriteAllText(Path.Combine(_folder, "a.csv"), "A-1;10");
        File.WriteAllText(Path.Combine(_folder, "b.csv"), "B-1;20");
        // A one-step definition written inline. The interpolated _folder and host point its FTP
        // Upload step at this test's folder and FTP server.
        File.WriteAllText(Path.Combine(_folder, "upload.ssd"), $"""
            <?xml version="1.0" encoding="utf-8"?>
            <Settings xmlns:i="http://www.w3.org/2001/XMLSchema-instance" xmlns="http://schemas.datacontract.org/2004/07/Qualara.SyncTool.Sync.BaseClasses">
              <OrganizationalUnit>Main</OrganizationalUnit>
              <OrganizationalUnitId>1</OrganizationalUnitId>
              <ParameterValueSets />
              <Parameters />
              <StepSettings><StepSettings>
                <ActionName>FTP Upload</ActionName>
                <DestinationSourceMappings />
                <Enabled>true</Enabled>
                <ExportCustomSqlOptions>
                  <LocalFileMask>*.csv</LocalFileMask><LocalFilePath>{_folder}</LocalFilePath>
                  <FtpHost>{host}/</FtpHost><FtpPassword>secret</FtpPassword><FtpUserName>sync</FtpUserName><RemoteFileMask>prices.csv</RemoteFileMask>
                </ExportCustomSqlOptions>
                <Parameters />
                <SharePointOptions />
                <StepName>Price files to the FTP server</StepName>
              </StepSettings></StepSettings>
              <TargetPlatform>local</TargetPlatform>
              <Tenant>demo</Tenant>
              <User>demo</User>
            </Settings>
            """);

        Assert.Equal(0, ConsoleHost.Run(_folder, "Login", "-environment=local", "-tenant=demo", "-user=demo", "-password=demo").Code);
        var (code, output) = ConsoleHost.Run(_folder, "ExecuteModel", "-ssdFile=upload.ssd");

        Assert.True(code == 0, output);
        // Order() sorts the names, since the order of a directory listing is not fixed.
        Assert.Equal(["a.csv", "b.csv"], Directory.GetFiles(remote).Select(Path.GetFileName).Order());
    }

    [Fact]
    public void DownloadFromUrlTokenBased_saves_the_file_under_its_name()
    {
        // The loopback server answers every request with status 200 and the body A-1;10, and it
        // records each request for the header check.
        using var server = new Qualara.Tests.Loopback.LoopbackServer(_ => (200, "A-1;10"));

        // The saved file takes its name, stock.csv, from the last path segment of the URL. The
        // token must arrive as an Authorization header with the Token scheme.
        var (code, output) = ConsoleHost.Run(_folder, "DownloadFromUrlTokenBased", $"-url={server.BaseUrl}files/stock.csv", "-token=abc");

        Assert.True(code == 0, output);
        Assert.Equal("A-1;10", File.ReadAllText(Path.Combine(_folder, "stock.csv")));
        Assert.Equal("Token abc", server.Requests.Single().Headers["Authorization"]);
    }

    [Fact]
    public void ExportProductData_writes_the_products_and_uploads_them()
    {
        var remote = ConsoleHost.NewFolder();
        using var ftp = StartFtp(remote, out var host);

        // The file is written in the test folder and then uploaded to the FTP root, so the check
        // reads it from remote.
        var (code, output) = ConsoleHost.Run(_folder, "ExportProductData", Tenant, User, Password, Platform, "-organizationalUnit=Main",
            "-fileName=products.txt", $"-ftpHostName={host}", "-ftpUserName=sync", "-ftpPassword=secret");

        Assert.True(code == 0, output);
        // Each line holds the quoted number, name and bar code, then the price with a decimal
        // comma (1999,5) and an unquoted stock of 3.
        Assert.Equal("\"A-1\";\"City bike\";\"5701234567890\";1999,5;3", File.ReadAllText(Path.Combine(remote, "products.txt")).Trim());
    }

    [Fact]
    public void PriceTagsToCalvelioSystems_uploads_the_price_tags_by_sftp()
    {
        // The command connects to port 22 (SSH.NET's default): the test runs as root, as CI does.
        var remote = ConsoleHost.NewFolder();
        // The script gets the remote folder as root, a user, a password and the port, and it
        // prints "listening" once ready.
        using var sftp = ConsoleHost.StartPython("listening", Path.Combine(AppContext.BaseDirectory, "sftp-server.py"), remote, "calvelio", "secret", "22");

        var (code, output) = ConsoleHost.Run(_folder, "PriceTagsToCalvelioSystems", Tenant, User, Password, Platform, "-fileName=pricetags.csv",
            "-syncFromDate=2024-01-01", "-sftpHostName=127.0.0.1", "-sftpUserName=calvelio", "-sftpPassword=secret", "-organizationalUnits=Main");

        Assert.True(code == 0, output);
        // Read as Latin-1 so that the non-ASCII letter in the last header column compares equal.
        // Here the separator is a pipe and prices carry two decimals (1999,50), unlike the 1999,5
        // of the product export.
        Assert.Equal(["Varenummer|Varenavn|EAN|Salgspris|Tilbudspris|Template|Vejl_Salgspris|Stregkoder|Tilgængelig",
                "\"A-1\"|\"City bike\"|\"5701234567890\"|\"1999,50\"|\"1999,50\"|\"Normal\"|\"1999,50\"|\"5701234567890\"|3"],
            File.ReadAllLines(Path.Combine(remote, "pricetags.csv"), System.Text.Encoding.Latin1));
    }
}
