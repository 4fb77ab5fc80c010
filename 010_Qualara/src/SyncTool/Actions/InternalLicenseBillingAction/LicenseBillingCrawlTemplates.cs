/*
 * Holds the licence-billing crawls as static data. Each CrawlDefinition in All pairs a name, a
 * staging table, a CrawlScope and one T-SQL text. Most public key constants repeat the literal
 * strings those queries write into their feature column, so each pair must be changed together.
 * Private fragments such as JobRuns, BilledJob and the job-name patterns are spliced into queries
 * by $""" interpolation, so editing one changes every query that embeds it. Most keys come in
 * pairs: a Feature_ crawl writes a count to dbo.stg_feature, and a FeatureDetail_ crawl writes
 * explanatory text to dbo.stg_feature_detail. Rows without an OU land under -1 wherever the query
 * applies ISNULL.
 */
namespace Qualara.SyncTool.Actions.InternalLicenseBillingAction;

/// <summary>
/// The crawls of the licence billing, as data: name, target table as [schema].[table], SQL and scope. Per-tenant crawls
/// read every tenant's databases; reference crawls read the billing tenant (OU 1) once.
/// </summary>
internal static class LicenseBillingCrawlTemplates
{
    // The license keys.
    public const string KeyWebshop = "AB-WEBSHOP-MISAVIA";
    /// <summary>
    /// Feature_PaymentLink writes this string as a literal rather than through the constant. It
    /// keeps payment links created in the last 3 months whose LinkState is 2 or 4, groups them by
    /// OU and writes a fixed count of 1. An OU with one qualifying link and an OU with forty both
    /// get count 1. An OU whose links are all older or in another state gets no row. A NULL
    /// OrganizationalUnitId is not mapped to -1 here and forms its own group. No detail crawl
    /// exists for this key.
    /// </summary>
    public const string KeyPaymentLink = "AB-BETALINGSLINK";
    /// <summary>
    /// Feature_Epay reads the callback table and joins each callback to its payment link to find
    /// the OU. A callback whose PaymentLinkId matches no link is dropped by the inner join.
    /// Callbacks from the last 3 months are grouped by the link's OU with a fixed count of 1, so
    /// this works as an on/off flag per OU rather than a usage count. No detail crawl exists for
    /// this key, and the OU is not wrapped in ISNULL.
    /// </summary>
    public const string KeyEpay = "AB-EPAY-MISAVIA";
    /// <summary>
    /// Feature_DigitalInbox has no time window: any inbox row that exists puts its OU on this key
    /// with count 1, and DISTINCT collapses several inboxes of one OU into one row.
    /// FeatureDetail_DigitalInbox lists each inbox's UserName for the same OUs. An OU with three
    /// inboxes therefore gets one count row and up to three detail rows. Neither query wraps the OU
    /// in ISNULL, so an inbox without an OU yields a NULL organizational_unit_id rather than -1.
    /// </summary>
    public const string KeyDigitalInbox = "AB-DIGITAL/INDBAKKE";
    public const string KeyDigitalInboxAutoFirst3 = "AB-INDLÆSNING/3LEV";
    /// <summary>
    /// No query in All writes this string; the sender-domain count is staged under
    /// KeyDigitalInboxAutoFirst3. The string is listed in PricedLicenseKeys. As an identifier
    /// starting with 'AB-', it also matches the Prices crawl's Products.Identifier filter whenever
    /// OU 1 has a sale price for it.
    /// </summary>
    public const string KeyDigitalInboxAutoAddtl = "AB-INDLÆSNING/PR./LEV.";
    /// <summary>
    /// Feature_FinancialModule looks at financial entries booked in the last 3 months whose draft
    /// entry meets every condition below. The draft entry is neither protected nor system and has
    /// no ActorId. It was created by a trustee id above 2 whose name does not contain synctool. Its
    /// creator holds access.accounting.drafts with allow and no deny (HAVING MAX(PermissionValue) =
    /// 1 over values 1 and 2). Rows are grouped by the draft entry's MetadataRecordId and reported
    /// on the lowest OU id of that group with count 1. If OUs 4 and 7 of one accounting record both
    /// qualify, only OU 4 gets the key.
    /// </summary>
    public const string KeyFinancialModule = "AB-FINANS/MODUL/MISAVIA";
    /// <summary>
    /// Feature_MisaviaApp maps every subscription other than 'saperamobile.subscriptions.main' to
    /// this key, and its inner filter admits only the basic and main subscriptions. Each
    /// installation is reduced to its latest registration of the last 3 months (newest
    /// UpdatedInfo_ModifiedAt, then highest Id) before the purchase check. So an installation whose
    /// latest row carries a store purchase is skipped even if an earlier row did not. The count is
    /// installations per the updating user's DefaultOuId, or -1 when no Users row matches.
    /// Registrations updated by a synctool-named trustee are left out.
    /// </summary>
    public const string KeyMisaviaAppSimple = "AB-MOBILE/APP/U/O/MISAVIA";
    /// <summary>
    /// The same Feature_MisaviaApp query writes this key when the chosen registration's
    /// SubscriptionId is 'saperamobile.subscriptions.main'. Grouping by SubscriptionId gives this
    /// key and KeyMisaviaAppSimple separate rows per OU. FeatureDetail_MisaviaApp repeats the same
    /// registration choice. It lists each installation as the trustee name, or 'Ukendt bruger' when
    /// none is found, followed by the registration date in style 105 (dd-mm-yyyy). The detail
    /// excludes synctool names through ISNULL(Trustees.Name, ''), and the count excludes them
    /// through NOT EXISTS. Both let a registration with no trustee through, so counts and details
    /// select the same installations.
    /// </summary>
    public const string KeyMisaviaAppFull = "AB-MOBIL-APP-ORDRE";
    /// <summary>
    /// Feature_Ean writes one row per OU with count 1 when that OU has at least one qualifying
    /// invoice. A qualifying invoice carries an EanRequisitionId, is in State 3 or 6, and has a
    /// CreatedInfo_ModifiedAt in the last 3 months; the 'm' in dateadd is the month datepart.
    /// DISTINCT over the constant columns collapses many invoices into that single row. There is no
    /// detail crawl, and a NULL invoice OU stays NULL.
    /// </summary>
    public const string KeyEan = "AB-EAN/MISAVIA";
    /// <summary>
    /// Feature_Jobs counts COUNT(DISTINCT BilledJob) per OU over the JobRuns rows left after
    /// dropping shelf-label and housekeeping names. Example: OU 5 has runs of gazelle_a.ssd,
    /// gazelle_b.ssd and orders.ssd; BilledJob maps both gazelle jobs to 'Gazelle', giving count 2.
    /// FeatureDetail_Jobs lists the raw Job text, not BilledJob, so the same OU shows three detail
    /// lines. A job name is the leading part of Description cut by SUBSTRING at CHARINDEX('.ssd') +
    /// 4 characters. Runs whose descriptions share that prefix therefore collapse into one job.
    /// </summary>
    public const string KeyJobs = "AB-LEV-UD-1/MISAVIA";
    /// <summary>
    /// Feature_Chain counts distinct TransferOperation_Id per source OU, so an operation spread
    /// over several entry rows counts once. A transfer qualifies when it has an operation id, was
    /// not rejected, is from the last 3 months and was not made by a synctool-named trustee. Its
    /// source and destination OUs must also map to different MetadataRecordId values in
    /// OrganizationalUnitMetadataRecordView. Transfers within one record never count, and only the
    /// sending OU gets the key. FeatureDetail_Chain runs the same WHERE clause and writes that
    /// count as text, so any filter change must be made in both.
    /// </summary>
    public const string KeyChain = "AB-KÆDE-MISAVIA";
    /// <summary>
    /// Feature_StatutoryInspection counts every Surveys row per OU whose CreatedInfo_ModifiedAt or
    /// UpdatedInfo_ModifiedAt falls in the last 3 months. A survey created and edited within the
    /// window therefore counts once, not twice. FeatureDetail_StatutoryInspection repeats the
    /// filter and writes the same COUNT(*) as text. The two WHERE clauses must stay identical, or
    /// the note will state a different number from the staged count.
    /// </summary>
    public const string KeyStatutoryInspection = "AB-LOVPLIGTIGEFTERSYN";
    /// <summary>
    /// Feature_MisaviaGo counts installations whose latest registration in the last 3 months has
    /// AppKind 2 and the MisaviaGoRegister subscription. Each is counted under the updating user's
    /// DefaultOuId, or -1 when none is found. Unlike the AppKind 1 crawls, it checks neither
    /// DeviceKind nor the purchase id and has no synctool-name condition. FeatureDetail_MisaviaGo
    /// lists each chosen installation with 'Android' for DeviceKind 1 and 'Windows' for any other
    /// value, then the user name and the date in style 105.
    /// </summary>
    public const string KeyMisaviaGo = "AB-MISAVIA-GO"; // free (0 DKK) but counted here so it shows on the customer's invoice
    // The registrations' subscription name for the Go app.
    private const string MisaviaGoRegister = "saperago.register";
    /// <summary>
    /// No query in All writes this string into stg_feature. It is listed in PricedLicenseKeys, and
    /// because it starts with 'AB-' it matches the Prices crawl's Products.Identifier LIKE 'AB-%'
    /// filter. A price for it is therefore staged whenever OU 1 has one. Prices writes
    /// ROUND(SalesPrice * 0.8, 2) as monthly_price_ex_vat, so a sale price of 125.00 is staged as
    /// 100.00.
    /// </summary>
    public const string KeyStorage = "AB-PLADS";
    /// <summary>
    /// Info_MediaDuplicates looks at image rows (MediaType image/..., Size not NULL, no
    /// OptimizedFileId) that repeat an earlier row with the same FileName and Size. ROW_NUMBER
    /// ordered by Id gives the first copy 1, and every later copy counts. Sizes are summed as
    /// BIGINT so totals beyond the INT range do not overflow, then integer-divided by 1048576.
    /// Example: three copies of a 2,097,152-byte image add 4,194,304 bytes, written as 4. The
    /// single row goes to OU -1. HAVING drops it when nothing repeats, while less than 1048576
    /// bytes of copies still yields a row with 0.
    /// </summary>
    public const string InfoMediaDuplicatesMb = "INFO/MEDIA-DUP-MB";
    /// <summary>
    /// Feature_Economic stages count 1 for every OU of an accounting metadata record that has an
    /// EconomicIntegrationSettings row and IsEconomicIntegrationSupported = 1. The setting of the
    /// same name must also resolve to 1. The root value (LevelKind 2, ExternalId -1) wins, then the
    /// default level (LevelKind 1), then 0. A level with no rows yields NULL from MAX, so COALESCE
    /// falls through to the next level. OU-specific values are never read, so turning the setting
    /// off on one OU does not remove its row.
    /// </summary>
    public const string KeyEconomic = "AB-ECO/MISAVIA";
    /// <summary>
    /// Feature_Api counts, per DefaultOuId, enabled and unscrambled users whose trustee name
    /// contains 'api' but neither 'synctool' nor 'crs'. FeatureDetail_Api lists those names under
    /// the same filter. The Users and AdmUsers crawls drop names containing 'api', so such a login
    /// is staged here and never as a person. DefaultOuId is not wrapped in ISNULL, so users without
    /// one are grouped under NULL.
    /// </summary>
    public const string KeyApi = "AB-API/MISAVIA";
    /// <summary>
    /// Feature_MobilePayPos counts distinct PosId per store OU, and POS rows without a matching
    /// store are dropped by the inner join. The SELECT maps a NULL OU to -1 while GROUP BY uses the
    /// raw column. All stores without an OU therefore fall into one group, reported as -1.
    /// FeatureDetail_MobilePayPos names each POS by Name, or by PosId cast to text when Name is
    /// NULL or blank. Because of DISTINCT, two POS with the same name in one OU show as one detail
    /// line.
    /// </summary>
    public const string KeyMobilePayPos = "AB-MOBILEPAY-POS/MISAVIA";
    /// <summary>
    /// Feature_SyncTool has no GROUP BY, so it returns one row for the whole tenant. The count is
    /// the distinct trustees of Kind 2 holding financial.import.export.use with value 1 on an
    /// organizational-unit entity, excluding deleted, disabled, scrambled and synctool-named
    /// trustees. The row is placed on the lowest ExternalId among those permission rows: trustees
    /// holding the permission on OUs 3 and 8 give one row on OU 3 with count 2. HAVING removes the
    /// row when nobody qualifies. FeatureDetail_SyncTool uses MIN(ExternalId) OVER () so every name
    /// lands on that same OU.
    /// </summary>
    public const string KeySyncTool = "AB-INDLÆS";
    /// <summary>
    /// The space is part of the key; the MISAVIA BI crawls write the same string.
    /// </summary>
    public const string KeyMisaviaBi = "AB-MISAVIA BI";
    /// <summary>
    /// Feature_DigitalInboxSmart counts IncomingEmailMessages per OU with DataExtractionState 3, 4
    /// or 5 and a CreatedInfo_ModifiedAt in the last 3 months. FeatureDetail_DigitalInboxSmart
    /// repeats the filter and writes the same COUNT(*) into its text, so the two WHERE clauses must
    /// change together. The OU is not wrapped in ISNULL here.
    /// </summary>
    public const string KeyDigitalInboxSmart = "AB-DIGITAL/INDBAKKE/AKTIV";
    /// <summary>
    /// Feature_Aiia counts account connections whose TransactionsLoadedTo lies in the last 3
    /// months. They are grouped by the OU of the import accounting draft they point at, or -1 when
    /// that OU is NULL. A connection whose draft row is missing is dropped by the inner join.
    /// FeatureDetail_Aiia writes one row per connection: 'Bankkonto …' followed by the last four
    /// characters of AccountIbanOrBban. A NULL account number yields the prefix alone. With the
    /// same filter and join in both, count and detail rows match one to one.
    /// </summary>
    public const string KeyAiia = "AB-BANKAFSTEM./VIA/AIIA";
    /// <summary>
    /// Feature_Smtp first collects SMTPServerLogin values that are not NULL, blank or 'apikey'. A
    /// value set at an OU level (LevelKind 2) keeps its ExternalId; a value at any other level
    /// yields NULL. If any NULL entry exists, every OU in OrganizationalUnits gets count 1;
    /// otherwise only OUs whose own Id carries such a login do. Example: a login set only on OU 4
    /// stages OU 4, while the same login at default level stages every OU.
    /// </summary>
    public const string KeySmtp = "AB-SMTP";
    /// <summary>
    /// Feature_SubscriptionManagement counts customer subscriptions that are not deleted, whose
    /// template is neither deleted nor paused, and whose EndAt is NULL or today or later. They are
    /// counted under the template's OU (SalesSubscriptions.OrganizationalUnitId), not the
    /// customer's. A subscription ending today still counts; one that ended yesterday does not.
    /// FeatureDetail_SubscriptionManagement repeats the filter and writes the same count as text,
    /// so both must change together.
    /// </summary>
    public const string KeySubscriptionManagement = "AB-LEJ/ABON.STY-MISAVIA";
    /// <summary>
    /// Feature_Billwerk counts running subscriptions by template OU, but only for templates with
    /// ShouldIntegrateWithBillwerk = 1. It does not check IsPaused, so a paused integrated template
    /// still counts. BillwerkUsage separately sums last quarter's booked invoices linked to
    /// subscriptions with IsIntegratedWithBillwerk = 1. On the reference side, BillwerkLine picks
    /// one line with this product identifier as a template, preferring display names containing
    /// 'forbrug'. SubscriptionInvoices and SubscriptionInvoiceItems leave exactly those lines out
    /// of subscription amounts.
    /// </summary>
    public const string KeyBillwerk = "AB-BILLWERK/FRISBII";
    /// <summary>
    /// Matched on job names containing hylde, calvelio or delfi; the jobs key leaves exactly these
    /// out, so a job is never billed under both.
    /// </summary>
    public const string KeyShelfLabels = "AB-ELEKTRONISKE/HYLDEFOR";
    /// <summary>
    /// Only FeatureDetail_MisaviaAppStore writes this string, and only into stg_feature_detail; no
    /// count is staged. It picks the same latest registration per installation as
    /// Feature_MisaviaApp. It then keeps those whose purchase id is neither NULL, blank nor
    /// AppNotBoughtInStore, the opposite of the count's condition. An installation is therefore
    /// either billed there or described here, never both. Each line gives the user, 'App Store' for
    /// DeviceKind 2 or 'Google Play' otherwise, the plan text and the date. A NULL purchase id
    /// fails both checks, so that installation appears in neither.
    /// </summary>
    public const string InfoMisaviaAppStore = "INFO/APP-BUTIK";
    /// <summary>
    /// FeatureDetail_MisaviaAppStoreHistory writes a single text row on OU -1. It gives the number
    /// of distinct AppKind 1 installations that ever had a store purchase id, and the latest
    /// UpdatedInfo_ModifiedAt among them. It has no time window and no latest-row choice, so an
    /// installation counts if any of its rows ever carried a purchase. HAVING COUNT(*) &gt; 0 is
    /// needed because an aggregate over no rows still returns a row. That row's NULL date would
    /// make the whole detail text NULL.
    /// </summary>
    public const string InfoMisaviaAppStoreHistory = "INFO/APP-BUTIK-HIST";
    // All zeros in the registrations' SubscriptionPurchaseId means bought through QUALARA rather than in a store.
    private const string AppNotBoughtInStore = "00000000-0000-0000-0000-000000000000";

    // Job-name filters for the EventLog runs.
    private const string ShelfLabelJobPattern = "(Job LIKE '%hylde%' OR Job LIKE '%breece%' OR Job LIKE '%delfi%')"; // shelf labels have their own license key (AB-ELEKTRONISKE/HYLDEFOR), not the ordinary jobs one
    // Token refresh and the Power BI export are the server's housekeeping, not the customer's integrations.
    private const string NotHousekeepingJobPattern = "(Job NOT LIKE '%token%' AND Job NOT LIKE '%PowerBI%')";
    /// <summary>
    /// SQL predicate text that keeps only EventLog rows whose Description does not contain 'Started
    /// by: manual'; the leading and trailing % make LIKE a substring test. JobRuns applies the same
    /// phrase so manual starts are never billed. A description with 'Started by:' followed by any
    /// other starter still sets SaysHowStarted, so that job counts even on a single day.
    /// </summary>
    private const string NotManualRun = "Description NOT LIKE '%Started by: manual%'";
    // A job's name as billed, with gazelle matches counted as one - inlined where the SQL needs it.
    private const string BilledJob = "CASE WHEN Job LIKE '%gazelle%' THEN 'Gazelle' ELSE Job END";

    // A job file's runs per OU from the EventLog in the last 3 months, manual starts left out: a job counts when its log
    // says how it was started, or when it ran on more than one day.
    private const string JobRuns = """
                                   (
                                       SELECT Job, OrganizationalUnitId
                                       FROM (
                                           SELECT SUBSTRING(Description, 1, charindex('.ssd', Description) + 4) AS Job, ISNULL(OrganizationalUnitId, -1) AS OrganizationalUnitId,
                                                  CASE WHEN Description LIKE '%Started by:%' THEN 1 ELSE 0 END AS SaysHowStarted,
                                                  CAST(CreatedInfo_ModifiedAt AS DATE) AS RunDay
                                           FROM Qualara#Prod02#master#ApplicationBuilder._s_.EventLogRecords
                                           WHERE CreatedInfo_ModifiedAt > DATEADD(month, -3, getdate())
                                             AND Description LIKE '%.ssd%' AND Description NOT LIKE '%REFRESH%' AND Description NOT LIKE '%digital%' AND Description NOT LIKE '%Started by: manual%'
                                       ) r
                                       GROUP BY Job, OrganizationalUnitId
                                       HAVING MAX(SaysHowStarted) = 1 OR COUNT(DISTINCT RunDay) > 1
                                   )
                                   """;

    // The products we hold a price for; the Prices crawl reads them from OU 1.
    public static readonly IReadOnlyList<string> PricedLicenseKeys =
    [
        "AB-GRUND-MODUL/1-2", "AB-GRUND-MODUL/3-5", "AB-GRUND-MODUL/6-10", "AB-GRUND-MODUL/11-15",
        "AB-GRUND-MODUL/16-20", "AB-GRUND-MODUL/PR./BRUGE", "AB-SUP/OPD/MISAVIA", "AB-ADM./UDOVER/3/BRUGERE",
        "AB-POS-STANDARD", "AB-POS-AVANCERET", "AB-FINANS/MODUL/MISAVIA", "AB-DIGITAL/INDBAKKE",
        "AB-INDLÆSNING/3LEV", "AB-INDLÆSNING/PR./LEV.", "AB-EAN/MISAVIA", "AB-MOBILE/APP/U/O/MISAVIA",
        "AB-MOBIL-APP-ORDRE", "AB-EKSTRA-LAGER", "AB-LEV-UD-1/MISAVIA", "AB-ECO/MISAVIA", "AB-KÆDE-MISAVIA",
        "AB-INDLÆS", "AB-API/MISAVIA", "AB-MOBILEPAY-POS/MISAVIA", "AB-WEBSHOP-MISAVIA", "AB-EPAY-MISAVIA",
        "AB-BETALINGSLINK", "AB-LOVPLIGTIGEFTERSYN", "AB-PLADS", "AB-MISAVIA-GO"
    ];

    /// <summary>
    /// Entries are positional (name, target table, scope, SQL), and four of them set
    /// TolerateMissingObject through an initializer. Rolling windows use DATEADD(month, -3,
    /// GETDATE()) at run time. BillwerkUsage and SmsUsage instead take the previous calendar
    /// quarter: a run in month 5 gives quarterStart on the first of month 4 and previousStart on
    /// the first of month 1. SmsUsage bills a 150-character UCS-2 text as CEILING(150/67.0) = 3
    /// parts. A 158-character GSM text with 3 extension characters is CEILING(161/153.0) = 2 parts.
    /// Invoices divides a quarterly line of 300 by 3 months, giving 100.
    /// </summary>
    public static readonly IReadOnlyList<CrawlDefinition> All =
    [
        new("BillingOus", "dbo.stg_billing_ou", CrawlScope.PerTenant, """

            ;WITH OrgUnits AS (
                SELECT
                    ou.OrganizationalUnitId,
                    ou.OrganizationalUnitDisplayName,
                    CASE WHEN StockOu.IsStockOu IS NOT NULL THEN 1 ELSE 0 END AS IsStockOu,
                    ou.OrganizationalIdentifier,
                    Actors.EconomicsCustomerNumber,
                    ou.BusinessAddressLine1,
                    Yearly.YearlyFinancialEntriesCount,
                    CASE WHEN EXISTS (
                        SELECT 1 FROM Qualara#Prod02#master#Accounting._s_.DraftEntries de
                        WHERE de.OrganizationalUnitId = ou.OrganizationalUnitId
                          AND de.FinancialDate > DATEADD(MONTH, -3, GETDATE())
                    ) THEN 1 ELSE 0 END AS IsActive,
                    -- Stock movements on the OU itself in the last 3 months: a stock OU such as a service van rarely posts
                    -- anything, but its stock moves (extra stock counts it).
                    CASE WHEN EXISTS (
                        SELECT 1 FROM Qualara#Prod02#master#Inventory._s_.StockEntries se
                        WHERE se.OrganizationalUnitId = ou.OrganizationalUnitId
                          AND se.StockDate > DATEADD(MONTH, -3, GETDATE())
                    ) THEN 1 ELSE 0 END AS HasStockActivity,
                    Ancestors.AncestorIds
                FROM Qualara#Prod02#master#Pos._s_.view_reports_OrganizationalUnit ou
                -- The OU itself and every OU above it in the tree, as ',-1,2,5,' (extra stock counts a stock OU under its
                -- billing OU).
                OUTER APPLY (
                    SELECT ',' + STRING_AGG(CAST(e.ExpandedOrganizationalUnitId AS VARCHAR(12)), ',') + ',' AS AncestorIds
                    FROM Qualara#Prod02#master#Pos._s_.view_reports_OrganizationalUnitExpanded e
                    WHERE e.OrganizationalUnitId = ou.OrganizationalUnitId
                ) Ancestors
                OUTER APPLY (
                    SELECT TOP 1 1 AS IsStockOu
                    FROM Qualara#Prod02#master#Inventory._s_.StockOuSettings
                    WHERE ou.OrganizationalUnitId = StockOuSettings.StockOrganizationalUnitId
                ) StockOu
                OUTER APPLY (
                    SELECT COUNT(Id) AS YearlyFinancialEntriesCount
                    FROM Qualara#Prod02#master#Accounting._s_.FinancialEntries
                    WHERE FinancialEntries.OrganizationalUnitId = ou.OrganizationalUnitId
                      AND CreatedAt > DATEADD(year, -1, getdate())
                ) Yearly
                LEFT JOIN Qualara#Prod02#master#Actors._s_.Actors
                    ON Actors.RepresentativeOfOrganizationalUnitId = ou.OrganizationalUnitId
            ),
            AddressFirstSeen AS (
                SELECT *,
                    ROW_NUMBER() OVER (
                        -- Unit = (CVR, physical address). Deliberately NOT the customer number: that only decides
                        -- where the charge is attributed in the QUALARA tenant, not which OU is the operating unit — and a
                        -- webshop OU (which carries a NULL customer number) would otherwise split into its own billing
                        -- unit instead of folding into the store it shares a CVR + address with.
                        PARTITION BY REPLACE(OrganizationalIdentifier, 'DK', ''), BusinessAddressLine1
                        -- Per unit pick the MOST ACTIVE OU as the billing OU — the real operating store, not a
                        -- low-activity webshop OU nor an empty root. Tie-break lowest id.
                        ORDER BY YearlyFinancialEntriesCount DESC, OrganizationalUnitId
                    ) AS AddressSeenOrder
                FROM OrgUnits
            )
            SELECT
                OrganizationalUnitId                                     AS organizational_unit_id,
                OrganizationalUnitDisplayName                            AS organizational_unit_display_name,
                REPLACE(OrganizationalIdentifier, 'DK', '')             AS organizational_identifier,
                EconomicsCustomerNumber                                  AS qualara_customer_number,
                IsStockOu                                                AS is_stock_ou,
                CASE WHEN AddressSeenOrder = 1 THEN 1 ELSE 0 END         AS is_billing_ou,
                IsActive                                                 AS is_active,
                0                                                        AS is_disabled,
                YearlyFinancialEntriesCount                              AS yearly_financial_entries_count,
                AddressSeenOrder                                         AS address_seen_order,
                BusinessAddressLine1                                     AS business_address,
                HasStockActivity                                         AS has_stock_activity,
                AncestorIds                                              AS ancestor_ids
            FROM AddressFirstSeen
            ORDER BY OrganizationalUnitId;
            """),

        // Monthly activity per OU: financial entries, stock entries and non-stock entries from a given date.
        new("ActivityMonthly", "dbo.stg_activity_monthly", CrawlScope.PerTenant, """

            SELECT organizational_unit_id, activity_year, activity_month, SUM(cnt) AS entry_count
            FROM (
                SELECT OrganizationalUnitId AS organizational_unit_id, YEAR(CreatedAt) AS activity_year, MONTH(CreatedAt) AS activity_month, COUNT(*) AS cnt
                FROM Qualara#Prod02#master#Accounting._s_.FinancialEntries
                WHERE CreatedAt >= '_ACT_FROM_'
                GROUP BY OrganizationalUnitId, YEAR(CreatedAt), MONTH(CreatedAt)
                UNION ALL
                SELECT OrganizationalUnitId, YEAR(CreatedAt), MONTH(CreatedAt), COUNT(*)
                FROM Qualara#Prod02#master#Inventory._s_.StockEntries
                WHERE CreatedAt >= '_ACT_FROM_'
                GROUP BY OrganizationalUnitId, YEAR(CreatedAt), MONTH(CreatedAt)
                UNION ALL
                SELECT OrganizationalUnitId, YEAR(CreatedInfo_ModifiedAt), MONTH(CreatedInfo_ModifiedAt), COUNT(*)
                FROM Qualara#Prod02#master#Inventory._s_.NonStockEntries
                WHERE CreatedInfo_ModifiedAt >= '_ACT_FROM_'
                GROUP BY OrganizationalUnitId, YEAR(CreatedInfo_ModifiedAt), MONTH(CreatedInfo_ModifiedAt)
            ) u
            GROUP BY organizational_unit_id, activity_year, activity_month;
            """),

        // Users: whoever sold, invoiced, ordered, quoted or counted stock in an OU in the last 3 months, with the latest activity.
        new("Users", "dbo.stg_user", CrawlScope.PerTenant, """

            ;WITH ForceOperator AS (
                SELECT slt.LevelKind, sl.ExternalId, CAST(sv.BoolValue AS INT) AS BoolOn
                FROM Qualara#Prod02#master#ApplicationBuilder._s_.SettingValueEntities sv
                INNER JOIN Qualara#Prod02#master#ApplicationBuilder._s_.SettingValueTypes svt ON sv.Type_Id = svt.Id
                INNER JOIN Qualara#Prod02#master#ApplicationBuilder._s_.SettingLevelEntities sl ON sv.Level_Id = sl.Id
                INNER JOIN Qualara#Prod02#master#ApplicationBuilder._s_.SettingLevelTypes slt ON sl.LevelType_Id = slt.Id
                WHERE svt.SystemName = 'ForceOperatorSelectOnStartSaleScreen'
            ),
            Operators AS (
                SELECT CashRegisters.OrganizationalUnitId AS ou_id, Sales.OperatorId AS user_id, Sales.CreatedAt AS sold_at,
                       N'kassesalg ' + Sales.Identifier AS activity
                FROM Qualara#Prod02#master#PoS._s_.Sales
                INNER JOIN Qualara#Prod02#master#PoS._s_.CashRegisters ON CashRegisters.Id = Sales.CashRegister_Id
                WHERE Sales.CreatedAt > dateadd(month, -3, getdate())
                  AND NOT (Sales.OperatorId = Sales.CreatedBy
                           AND COALESCE((SELECT MAX(BoolOn) FROM ForceOperator WHERE LevelKind = 2 AND ExternalId = CashRegisters.OrganizationalUnitId),
                                        (SELECT MAX(BoolOn) FROM ForceOperator WHERE LevelKind = 2 AND ExternalId = -1),
                                        (SELECT MAX(BoolOn) FROM ForceOperator WHERE LevelKind = 1), 0) = 1)
                UNION ALL
                SELECT Invoices.OrganizationalUnitId, Invoices.CreatedInfo_ModifiedBy, Invoices.CreatedInfo_ModifiedAt,
                       N'faktura ' + Invoices.Identifier
                FROM Qualara#Prod02#master#Financial._s_.Invoices
                WHERE Invoices.CreatedInfo_ModifiedAt > dateadd(month, -3, getdate())
                UNION ALL
                SELECT SalesOrders.OrganizationalUnitId, SalesOrders.CreatedInfo_ModifiedBy, SalesOrders.CreatedInfo_ModifiedAt,
                       N'salgsordre ' + SalesOrders.Identifier
                FROM Qualara#Prod02#master#Financial._s_.SalesOrders
                WHERE SalesOrders.CreatedInfo_ModifiedAt > dateadd(month, -3, getdate())
                -- Besides selling, every user who quotes, orders or counts stock is a user (Anders 30/10-26). Ordering home for one's
                -- own sales orders is a limited user's work; ordering to stock also makes a full user (AdmUsers below).
                UNION ALL
                SELECT SalesOrderQuotes.OrganizationalUnitId, COALESCE(SalesOrderQuotes.Operator_UserId, SalesOrderQuotes.CreatedInfo_ModifiedBy),
                       SalesOrderQuotes.CreatedInfo_ModifiedAt, N'tilbud ' + SalesOrderQuotes.Identifier
                FROM Qualara#Prod02#master#Financial._s_.SalesOrderQuotes
                WHERE SalesOrderQuotes.CreatedInfo_ModifiedAt > dateadd(month, -3, getdate())
                UNION ALL
                SELECT PurchaseOrders.OrganizationalUnitId, COALESCE(PurchaseOrders.Operator_UserId, PurchaseOrders.CreatedInfo_ModifiedBy),
                       PurchaseOrders.CreatedInfo_ModifiedAt, N'indkøbsordre ' + PurchaseOrders.Identifier
                FROM Qualara#Prod02#master#Financial._s_.PurchaseOrders
                WHERE PurchaseOrders.CreatedInfo_ModifiedAt > dateadd(month, -3, getdate())
                UNION ALL
                SELECT StockDraftEntries.OrganizationalUnitId, StockDraftEntries.CreatedBy, StockDraftEntries.CreatedAt,
                       N'statusoptælling ' + ISNULL(StockDrafts.DisplayName, '')
                FROM Qualara#Prod02#master#Inventory._s_.StockDraftEntries
                INNER JOIN Qualara#Prod02#master#Inventory._s_.StockDrafts ON StockDrafts.Id = StockDraftEntries.StockDraft_Id
                WHERE StockDrafts.Kind = 1 AND StockDraftEntries.CreatedAt > dateadd(month, -3, getdate())
            ),
            -- The user's latest activity in the OU (what it was and its number), shown to the customer next to the name.
            Latest AS (
                SELECT ou_id, user_id, sold_at, activity,
                       ROW_NUMBER() OVER (PARTITION BY ou_id, user_id ORDER BY sold_at DESC) AS rn
                FROM Operators
            )
            SELECT Latest.ou_id                   AS organizational_unit_id,
                   Trustees.Name                  AS user_name,
                   MIN(ISNULL(OwnerUser.FirstLoggedInAt, Users.FirstLoggedInAt)) AS first_logged_in_at,
                   MAX(Latest.sold_at)            AS last_sale_at,
                   MAX(Latest.activity)           AS last_activity
            FROM Latest
            INNER JOIN Qualara#Prod02#master#Security._s_.Trustees ON Trustees.Id = Latest.user_id
            LEFT OUTER JOIN Qualara#Prod02#master#Security._s_.Users ON Users.Id = Trustees.Id
            LEFT OUTER JOIN Qualara#Prod02#master#Security._s_.UserOnBehalfReferences ON UserOnBehalfReferences.UserOnBehalfId = Trustees.Id
            LEFT OUTER JOIN Qualara#Prod02#master#Security._s_.Users OwnerUser ON UserOnBehalfReferences.OwnerUserId = OwnerUser.Id
            WHERE Trustees.Id > 0
              -- agentuser (the Misavia Agent), web and webshop are logins of the till agent and the webshop, not people.
              AND Trustees.Name NOT IN ('admin', 'system', 'agentuser', 'web', 'webshop')
              AND Trustees.Name NOT LIKE '%api%'
              AND Trustees.Name NOT LIKE '%synctool%'
              -- The login the Power BI sync reads the customer's data with.
              AND Trustees.Name NOT LIKE '%powerbi%'
              AND Trustees.Name NOT LIKE '%revisor%'
              -- Auditor logins are also named after the audit firm's 'revision'.
              AND Trustees.Name NOT LIKE '%revision%'
              AND Latest.rn = 1
            GROUP BY Latest.ou_id, Trustees.Name;
            """),

        // Full users: purchase invoices, manual bookkeeping, purchase orders and deliveries, with full access to the matching permission.
        new("AdmUsers", "dbo.stg_adm_user", CrawlScope.PerTenant, """

            SELECT ISNULL(Activity.OrganizationalUnitId, -1) AS organizational_unit_id,
                   Trustees.Name                             AS user_name,
                   Activity.Kind                             AS activity,
                   SUM(Activity.Cnt)                         AS activity_count
            FROM Qualara#Prod02#master#Security._s_.Users
            INNER JOIN Qualara#Prod02#master#Security._s_.Trustees ON Users.Id = Trustees.Id
            CROSS APPLY (
                -- Full-user (formerly admin-user) activities: purchase invoices, manual bookkeeping, purchase orders not on the
                -- user's own sales orders and purchase deliveries (back from 30/10-26, after being left out June/September 2026:
                -- the full user is how a large, complicated customer's price reflects what it uses). A user only
                -- counts with full access (no Deny) on the matching navigation permission: HAVING
                -- MAX(PermissionValue)=1 is deny-wins (2=Deny), so putting a blocking group (deny on purchase
                -- invoices / accounting drafts) on a user removes them from the admin-user count.
                -- A purchase invoice counts for the user who created it and for the one who last changed it: the last change
                -- alone is often the system (booking, inbox), which hid the people who entered the invoices.
                SELECT PurchaseInvoices.OrganizationalUnitId, 'purchase_invoices' AS Kind, COUNT(*) AS Cnt
                FROM Qualara#Prod02#master#Financial._s_.PurchaseInvoices
                -- The two in parentheses: the permission check below holds for both (it once applied to the last change only).
                WHERE ((PurchaseInvoices.CreatedInfo_ModifiedBy = Users.Id AND PurchaseInvoices.CreatedInfo_ModifiedAt > dateadd(month, -3, getdate()))
                    OR (PurchaseInvoices.UpdatedInfo_ModifiedBy = Users.Id AND PurchaseInvoices.UpdatedInfo_ModifiedAt > dateadd(month, -3, getdate())))
                  AND EXISTS (SELECT RootTrusteeId FROM Qualara#Prod02#master#Security._s_.MembershipsView
                              INNER JOIN Qualara#Prod02#master#Security._s_.PermissionsView ON PermissionsView.TrusteeId = MembershipsView.TrusteeId
                              WHERE PermissionTypeSystemName = 'navigation.access.purchase.invoices' AND PermissionValue IN (1,2)
                                AND RootTrusteeId = Users.Id
                              GROUP BY RootTrusteeId HAVING MAX(PermissionValue) = 1)
                GROUP BY PurchaseInvoices.OrganizationalUnitId
                UNION ALL
                SELECT DraftEntries.OrganizationalUnitId, 'manual_appendixes' AS Kind, COUNT(DISTINCT Appendixes.Id) AS Cnt
                FROM Qualara#Prod02#master#Accounting._s_.Appendixes
                INNER JOIN Qualara#Prod02#master#Accounting._s_.DraftEntries ON DraftEntries.Appendix_Id = Appendixes.Id
                WHERE DraftEntries.IsSystem = 0 AND DraftEntries.IsProtected = 0 AND DraftEntries.DraftId IS NOT NULL
                  AND NOT EXISTS (SELECT 1 FROM Qualara#Prod02#master#Accounting._s_.AppendixSources
                                  WHERE AppendixSources.Appendix_Id = Appendixes.Id)
                  AND Appendixes.CreatedInfo_ModifiedAt > DATEADD(month, -3, getdate())
                  AND Appendixes.CreatedInfo_ModifiedBy = Users.Id
                  AND EXISTS (SELECT RootTrusteeId FROM Qualara#Prod02#master#Security._s_.MembershipsView
                              INNER JOIN Qualara#Prod02#master#Security._s_.PermissionsView ON PermissionsView.TrusteeId = MembershipsView.TrusteeId
                              WHERE PermissionTypeSystemName = 'access.accounting.drafts' AND PermissionValue IN (1,2)
                                AND RootTrusteeId = Users.Id
                              GROUP BY RootTrusteeId HAVING MAX(PermissionValue) = 1)
                GROUP BY DraftEntries.OrganizationalUnitId
                -- Full users (fuldbrugere, Anders 30/10-26) also order to stock and receive goods: a purchase order with a line
                -- that is not on a sales order the same user made (ordering home for one's own sales is a limited user's work),
                -- and a purchase delivery. Each with full access to its navigation permission, as above.
                UNION ALL
                SELECT po.OrganizationalUnitId, 'purchase_orders' AS Kind, COUNT(*) AS Cnt
                FROM Qualara#Prod02#master#Financial._s_.PurchaseOrders po
                WHERE COALESCE(po.Operator_UserId, po.CreatedInfo_ModifiedBy) = Users.Id
                  AND po.CreatedInfo_ModifiedAt > dateadd(month, -3, getdate())
                  AND EXISTS (SELECT 1 FROM Qualara#Prod02#master#Financial._s_.PurchaseOrderItems poi
                              LEFT JOIN Qualara#Prod02#master#Financial._s_.SalesOrders so
                                  ON so.Id = poi.SaleItemReference_EntityId AND poi.SaleItemReference_EntityType = 'SalesOrder'
                              WHERE poi.PurchaseOrderId = po.Id AND (so.Id IS NULL OR so.CreatedInfo_ModifiedBy <> Users.Id))
                  AND EXISTS (SELECT RootTrusteeId FROM Qualara#Prod02#master#Security._s_.MembershipsView
                              INNER JOIN Qualara#Prod02#master#Security._s_.PermissionsView ON PermissionsView.TrusteeId = MembershipsView.TrusteeId
                              WHERE PermissionTypeSystemName = 'navigation.access.purchase.orders' AND PermissionValue IN (1,2)
                                AND RootTrusteeId = Users.Id
                              GROUP BY RootTrusteeId HAVING MAX(PermissionValue) = 1)
                GROUP BY po.OrganizationalUnitId
                UNION ALL
                SELECT pd.OrganizationalUnitId, 'purchase_deliveries' AS Kind, COUNT(*) AS Cnt
                FROM Qualara#Prod02#master#Financial._s_.PurchaseDeliveries pd
                WHERE COALESCE(pd.Operator_UserId, pd.CreatedInfo_ModifiedBy) = Users.Id
                  AND pd.CreatedInfo_ModifiedAt > dateadd(month, -3, getdate())
                  AND EXISTS (SELECT RootTrusteeId FROM Qualara#Prod02#master#Security._s_.MembershipsView
                              INNER JOIN Qualara#Prod02#master#Security._s_.PermissionsView ON PermissionsView.TrusteeId = MembershipsView.TrusteeId
                              WHERE PermissionTypeSystemName = 'navigation.access.purchase.deliveries' AND PermissionValue IN (1,2)
                                AND RootTrusteeId = Users.Id
                              GROUP BY RootTrusteeId HAVING MAX(PermissionValue) = 1)
                GROUP BY pd.OrganizationalUnitId
            ) Activity
            WHERE '_t_' <> 'kolonihaven'
              AND Users.IsDisabled = 0
              AND Trustees.Id <> -1
              AND Users.ScrambleInfo_At IS NULL
              AND Trustees.Name NOT LIKE '%api%'
              AND Trustees.Name NOT LIKE '%synctool%'
              AND Trustees.Name NOT LIKE '%adm%'
              AND Trustees.Name NOT LIKE '%admin%'
              AND Trustees.Name NOT LIKE '%kasse%'
              -- An auditor is not an admin user, even when posting to the accounting drafts.
              AND Trustees.Name NOT LIKE '%revisor%'
              AND Trustees.Name NOT LIKE '%revision%'
              AND Trustees.Name <> 'system'
              AND (Users.LastLoggedInAt > dateadd(month, -3, getdate())
                   OR Users.LastLoggedInWithRefreshTokenAt > dateadd(month, -3, getdate()))
            GROUP BY ISNULL(Activity.OrganizationalUnitId, -1), Trustees.Name, Activity.Kind;
            """),

        // Advanced sales orders: one row per OU and reason - action codes, line states, signatures, or users with My Day access.
        new("AdvancedSalesOrder", "dbo.stg_adv_salesorder", CrawlScope.PerTenant, """

            ;WITH DefaultSetting AS (
                SELECT svt.SystemName, MAX(CAST(sv.BoolValue AS INT)) AS BoolOn
                FROM Qualara#Prod02#master#ApplicationBuilder._s_.SettingValueEntities sv
                INNER JOIN Qualara#Prod02#master#ApplicationBuilder._s_.SettingValueTypes svt ON sv.Type_Id = svt.Id
                INNER JOIN Qualara#Prod02#master#ApplicationBuilder._s_.SettingLevelEntities sl ON sv.Level_Id = sl.Id
                INNER JOIN Qualara#Prod02#master#ApplicationBuilder._s_.SettingLevelTypes slt ON sl.LevelType_Id = slt.Id
                WHERE slt.LevelKind = 1
                GROUP BY svt.SystemName
            ),
            OuSetting AS (
                SELECT sl.ExternalId AS ou_id, svt.SystemName, MAX(CAST(sv.BoolValue AS INT)) AS BoolOn
                FROM Qualara#Prod02#master#ApplicationBuilder._s_.SettingValueEntities sv
                INNER JOIN Qualara#Prod02#master#ApplicationBuilder._s_.SettingValueTypes svt ON sv.Type_Id = svt.Id
                INNER JOIN Qualara#Prod02#master#ApplicationBuilder._s_.SettingLevelEntities sl ON sv.Level_Id = sl.Id
                INNER JOIN Qualara#Prod02#master#ApplicationBuilder._s_.SettingLevelTypes slt ON sl.LevelType_Id = slt.Id
                WHERE slt.LevelKind = 2
                GROUP BY sl.ExternalId, svt.SystemName
            ),
            Eff AS (
                SELECT OrganizationalUnits.Id AS ou_id,
                    so_action_code = COALESCE((SELECT BoolOn FROM OuSetting WHERE ou_id = OrganizationalUnits.Id AND SystemName = 'SalesOrderShowActionCodeOnItemSetting'),
                                            (SELECT BoolOn FROM OuSetting WHERE ou_id = -1 AND SystemName = 'SalesOrderShowActionCodeOnItemSetting'),
                                            (SELECT BoolOn FROM DefaultSetting WHERE SystemName = 'SalesOrderShowActionCodeOnItemSetting'), 0),
                    so_state       = COALESCE((SELECT BoolOn FROM OuSetting WHERE ou_id = OrganizationalUnits.Id AND SystemName = 'SalesOrderShowItemStateColumnSystemName'),
                                            (SELECT BoolOn FROM OuSetting WHERE ou_id = -1 AND SystemName = 'SalesOrderShowItemStateColumnSystemName'),
                                            (SELECT BoolOn FROM DefaultSetting WHERE SystemName = 'SalesOrderShowItemStateColumnSystemName'), 0),
                    inv_action_code = COALESCE((SELECT BoolOn FROM OuSetting WHERE ou_id = OrganizationalUnits.Id AND SystemName = 'InvoiceShowActionCodeOnItem'),
                                            (SELECT BoolOn FROM OuSetting WHERE ou_id = -1 AND SystemName = 'InvoiceShowActionCodeOnItem'),
                                            (SELECT BoolOn FROM DefaultSetting WHERE SystemName = 'InvoiceShowActionCodeOnItem'), 0),
                    signature      = COALESCE((SELECT BoolOn FROM OuSetting WHERE ou_id = OrganizationalUnits.Id AND SystemName = 'SalesOrderSupportSignatureFeatureSetting'),
                                            (SELECT BoolOn FROM OuSetting WHERE ou_id = -1 AND SystemName = 'SalesOrderSupportSignatureFeatureSetting'),
                                            (SELECT BoolOn FROM DefaultSetting WHERE SystemName = 'SalesOrderSupportSignatureFeatureSetting'), 0)
                FROM Qualara#Prod02#master#Security._s_.OrganizationalUnits
            ),
            -- Active users with access (allow, not denied) to My Day. Technical and shared logins are left out as in the users
            -- and admin-user crawls: they tend to hold every permission without anyone using My Day.
            AccessUsers AS (
                SELECT PermissionTypeSystemName, MembershipsView.RootTrusteeName AS user_name
                FROM Qualara#Prod02#master#Security._s_.MembershipsView
                INNER JOIN Qualara#Prod02#master#Security._s_.PermissionsView ON PermissionsView.TrusteeId = MembershipsView.TrusteeId
                INNER JOIN Qualara#Prod02#master#Security._s_.Users ON MembershipsView.RootTrusteeId = Users.Id
                WHERE PermissionTypeSystemName = 'navigation.access.my.day' AND PermissionValue IN (1,2)
                  AND MembershipsView.RootTrusteeName NOT LIKE '%adm%'
                  AND MembershipsView.RootTrusteeName NOT LIKE '%api%'
                  AND MembershipsView.RootTrusteeName NOT LIKE '%synctool%'
                  AND MembershipsView.RootTrusteeName NOT LIKE '%kasse%'
                  AND MembershipsView.RootTrusteeName NOT LIKE '%revisor%'
                  AND MembershipsView.RootTrusteeName NOT LIKE '%revision%'
                  AND Users.IsDisabled = 0 AND Users.ScrambleInfo_At IS NULL
                GROUP BY PermissionTypeSystemName, MembershipsView.RootTrusteeName HAVING MAX(PermissionValue) = 1
            )
            -- One row per OU and reason (with its count, or the user for My Day), so the explanation can say what makes it advanced.
            SELECT Eff.ou_id AS organizational_unit_id, 1 AS enabled, 'so_action_codes' AS reason, COUNT(DISTINCT SalesOrders.Id) AS reason_count, NULL AS user_name
            FROM Eff
            INNER JOIN Qualara#Prod02#master#Financial._s_.SalesOrders ON SalesOrders.OrganizationalUnitId = Eff.ou_id
            INNER JOIN Qualara#Prod02#master#Financial._s_.SalesOrderItems ON SalesOrders.Id = SalesOrderItems.SalesOrderId
            WHERE Eff.so_action_code = 1 AND SalesOrders.CreatedInfo_ModifiedAt > dateadd(MONTH, -3, GETDATE())
              AND ContraAccountSettings_ActionCodeId IS NOT NULL
            GROUP BY Eff.ou_id
            UNION ALL
            SELECT Eff.ou_id, 1, 'so_line_states', COUNT(DISTINCT SalesOrders.Id), NULL
            FROM Eff
            INNER JOIN Qualara#Prod02#master#Financial._s_.SalesOrders ON SalesOrders.OrganizationalUnitId = Eff.ou_id
            INNER JOIN Qualara#Prod02#master#Financial._s_.SalesOrderItems ON SalesOrders.Id = SalesOrderItems.SalesOrderId
            WHERE Eff.so_state = 1 AND SalesOrders.CreatedInfo_ModifiedAt > dateadd(MONTH, -3, GETDATE())
              AND StateId IS NOT NULL
            GROUP BY Eff.ou_id
            UNION ALL
            SELECT Eff.ou_id, 1, 'invoice_action_codes', COUNT(DISTINCT Invoices.Id), NULL
            FROM Eff
            INNER JOIN Qualara#Prod02#master#Financial._s_.Invoices ON Invoices.OrganizationalUnitId = Eff.ou_id
            INNER JOIN Qualara#Prod02#master#Financial._s_.InvoiceItems ON Invoices.Id = InvoiceItems.InvoiceId
            WHERE Eff.inv_action_code = 1 AND ContraAccountSettings_ActionCodeId IS NOT NULL
              AND Invoices.CreatedInfo_ModifiedAt > dateadd(MONTH, -3, GETDATE())
            GROUP BY Eff.ou_id
            UNION ALL
            SELECT Eff.ou_id, 1, 'so_signatures', COUNT(*), NULL
            FROM Eff
            INNER JOIN Qualara#Prod02#master#Financial._s_.SalesOrders ON SalesOrders.OrganizationalUnitId = Eff.ou_id
            WHERE Eff.signature = 1 AND SalesOrders.CreatedInfo_ModifiedAt > dateadd(MONTH, -3, GETDATE())
              AND SalesOrders.SignatureMediaItemId IS NOT NULL
            GROUP BY Eff.ou_id
            UNION ALL
            -- My Day access is not tied to an OU: every OU counts, as before.
            SELECT Eff.ou_id, 1, 'my_day', 1, AccessUsers.user_name
            FROM Eff
            CROSS JOIN AccessUsers
            WHERE AccessUsers.PermissionTypeSystemName = 'navigation.access.my.day';
            """),

        // Webshop: the webshops with sync operations or order processing in the last 3 months.
        new("Feature_Webshop", "dbo.stg_feature", CrawlScope.PerTenant, """

            SELECT ISNULL(Webshops.OrganizationalUnitId, -1) AS organizational_unit_id,
                   'AB-WEBSHOP-MISAVIA' AS feature,
                   COUNT(DISTINCT Webshops.Id) AS [count]
            FROM Qualara#Prod06#master#WebShop._s_.Webshops
            WHERE EXISTS (SELECT 1 FROM Qualara#Prod06#master#WebShop._s_.WooSyncOperations
                          WHERE WebshopId = Webshops.Id AND CreatedAt > DATEADD(month, -3, GETDATE()))
               OR EXISTS (SELECT 1 FROM Qualara#Prod06#master#WebShop._s_.WooSalesOrderProcessingStates
                          WHERE WebshopId = Webshops.Id AND CreatedAt > DATEADD(month, -3, GETDATE()))
            GROUP BY ISNULL(Webshops.OrganizationalUnitId, -1);
            """) {TolerateMissingObject = true},

        new("Feature_PaymentLink", "dbo.stg_feature", CrawlScope.PerTenant, """

            SELECT OrganizationalUnitId AS organizational_unit_id, 'AB-BETALINGSLINK' AS feature, 1 AS [count]
            FROM Qualara#Prod02#master#Financial._s_.PaymentLinks
            WHERE CreatedAt > dateadd(month, -3, getdate()) AND LinkState IN (2, 4)
            GROUP BY OrganizationalUnitId;
            """),

        new("Feature_Epay", "dbo.stg_feature", CrawlScope.PerTenant, """

            SELECT PaymentLinks.OrganizationalUnitId AS organizational_unit_id, 'AB-EPAY-MISAVIA' AS feature, 1 AS [count]
            FROM Qualara#Prod06#master#Financial._s_.EpayPaymentCallbacks
            INNER JOIN Qualara#Prod06#master#Financial._s_.PaymentLinks ON PaymentLinks.Id = EpayPaymentCallbacks.PaymentLinkId
            WHERE EpayPaymentCallbacks.CreatedAt > DATEADD(month, -3, getdate())
            GROUP BY PaymentLinks.OrganizationalUnitId;
            """),

        new("Feature_DigitalInbox", "dbo.stg_feature", CrawlScope.PerTenant, """

            SELECT DISTINCT OrganizationalUnitId AS organizational_unit_id, 'AB-DIGITAL/INDBAKKE' AS feature, 1 AS [count]
            FROM Qualara#Prod06#master#Communication._s_.IncomingEmailInboxes;
            """),

        // Auto-processing senders, counted by distinct sender domain.
        new("Feature_DigitalInboxAutoSenders", "dbo.stg_feature", CrawlScope.PerTenant, """

            SELECT OrganizationalUnitId AS organizational_unit_id,
                   'AB-INDLÆSNING/3LEV' AS feature,
                   COUNT(DISTINCT LOWER(LTRIM(RTRIM(SUBSTRING(IncomingEmailInboxAutoProcessingSenderEmails.Address,
                       CHARINDEX('@', IncomingEmailInboxAutoProcessingSenderEmails.Address) + 1, 255))))) AS [count]
            FROM Qualara#Prod06#master#Communication._s_.IncomingEmailInboxes
            INNER JOIN Qualara#Prod06#master#Communication._s_.IncomingEmailInboxAutoProcessingSenderEmails
                ON IncomingEmailInboxes.Id = IncomingEmailInboxAutoProcessingSenderEmails.InboxId
            GROUP BY OrganizationalUnitId;
            """),

        // Financial module: manual bookkeeping in the last 3 months by a user with full access to the accounting drafts.
        new("Feature_FinancialModule", "dbo.stg_feature", CrawlScope.PerTenant, """

            SELECT MIN(DraftEntries.OrganizationalUnitId) AS organizational_unit_id, 'AB-FINANS/MODUL/MISAVIA' AS feature, 1 AS [count]
            FROM Qualara#Prod02#master#Accounting._s_.FinancialEntries
            INNER JOIN Qualara#Prod02#master#Accounting._s_.DraftEntries ON DraftEntries.Id = FinancialEntries.DraftEntry_Id
            WHERE FinancialEntries.BookedAt > DATEADD(month, -3, getdate())
              AND DraftEntries.IsProtected = 0 AND DraftEntries.IsSystem = 0 AND DraftEntries.ActorId IS NULL AND DraftEntries.CreatedBy > 2
              AND NOT EXISTS (SELECT 1 FROM Qualara#Prod02#master#Security._s_.Trustees t WHERE t.Id = DraftEntries.CreatedBy AND t.Name LIKE '%synctool%')
              AND EXISTS (
                    SELECT RootTrusteeId
                    FROM Qualara#Prod02#master#Security._s_.MembershipsView
                    INNER JOIN Qualara#Prod02#master#Security._s_.PermissionsView ON PermissionsView.TrusteeId = MembershipsView.TrusteeId
                    WHERE PermissionTypeSystemName = 'access.accounting.drafts' AND PermissionValue IN (1,2)
                      AND RootTrusteeId = DraftEntries.CreatedBy
                    GROUP BY RootTrusteeId HAVING MAX(PermissionValue) = 1)
            GROUP BY DraftEntries.MetadataRecordId;
            """),

        // The app: each installation's latest registration in the last 3 months (AppKind 1, Android or iOS), billed on its plan -
        // 'main' with order handling, 'basic' without - when not bought in a store. Synctool logins are left out.
        new("Feature_MisaviaApp", "dbo.stg_feature", CrawlScope.PerTenant, """

            SELECT ISNULL(Users.DefaultOuId, -1) AS organizational_unit_id,
                   CASE x.SubscriptionId WHEN 'saperamobile.subscriptions.main' THEN 'AB-MOBIL-APP-ORDRE' ELSE 'AB-MOBILE/APP/U/O/MISAVIA' END AS feature,
                   COUNT(*) AS [count]
            FROM (
                SELECT AppInstallationId, SubscriptionId, SubscriptionPurchaseId, UpdatedInfo_ModifiedBy,
                       ROW_NUMBER() OVER (PARTITION BY AppInstallationId ORDER BY UpdatedInfo_ModifiedAt DESC, Id DESC) AS rn
                FROM Qualara#Prod03#master#ApplicationBuilder._s_.AppRegistrations
                WHERE UpdatedInfo_ModifiedAt > dateadd(month, -3, getdate())
                  AND AppKind = 1 AND DeviceKind IN (1,2)
                  AND SubscriptionId IN ('saperamobile.subscriptions.basic', 'saperamobile.subscriptions.main')
            ) x
            LEFT JOIN Qualara#Prod03#master#Security._s_.Users ON Users.Id = x.UpdatedInfo_ModifiedBy
            WHERE x.rn = 1 AND x.SubscriptionPurchaseId = '00000000-0000-0000-0000-000000000000'
              AND NOT EXISTS (SELECT 1 FROM Qualara#Prod03#master#Security._s_.Trustees t WHERE t.Id = x.UpdatedInfo_ModifiedBy AND t.Name LIKE '%synctool%')
            GROUP BY ISNULL(Users.DefaultOuId, -1), x.SubscriptionId;
            """),

        // QUALARA Go: free (0 DKK) but counted per active installation, so the invoice shows which units use it.
        new("Feature_MisaviaGo", "dbo.stg_feature", CrawlScope.PerTenant, $"""

            SELECT ISNULL(Users.DefaultOuId, -1) AS organizational_unit_id, 'AB-MISAVIA-GO' AS feature, COUNT(*) AS [count]
            FROM (
                SELECT AppInstallationId, UpdatedInfo_ModifiedBy,
                       ROW_NUMBER() OVER (PARTITION BY AppInstallationId ORDER BY UpdatedInfo_ModifiedAt DESC, Id DESC) AS rn
                FROM Qualara#Prod03#master#ApplicationBuilder._s_.AppRegistrations
                WHERE UpdatedInfo_ModifiedAt > dateadd(month, -3, getdate())
                  AND AppKind = 2 AND SubscriptionId = '{MisaviaGoRegister}'
            ) x
            LEFT JOIN Qualara#Prod03#master#Security._s_.Users ON Users.Id = x.UpdatedInfo_ModifiedBy
            WHERE x.rn = 1
            GROUP BY ISNULL(Users.DefaultOuId, -1);
            """),

        new("Feature_Ean", "dbo.stg_feature", CrawlScope.PerTenant, """

            SELECT DISTINCT Invoices.OrganizationalUnitId AS organizational_unit_id, 'AB-EAN/MISAVIA' AS feature, 1 AS [count]
            FROM Qualara#Prod02#master#Financial._s_.Invoices
            WHERE EanRequisitionId IS NOT NULL
              AND State IN (3,6)
              AND CreatedInfo_ModifiedAt > dateadd(m, -3, GETDATE());
            """),

        // Jobs: the distinct job files per OU, gazelle jobs counted as one.
        new("Feature_Jobs", "dbo.stg_feature", CrawlScope.PerTenant, $"""

            SELECT OrganizationalUnitId AS organizational_unit_id, 'AB-LEV-UD-1/MISAVIA' AS feature, COUNT(DISTINCT {BilledJob}) AS [count]
            FROM {JobRuns} e
            -- Shelf-label jobs have their own license key (AB-ELEKTRONISKE/HYLDEFOR) and are not counted as ordinary jobs.
            -- Token-refresh and Power BI jobs are QUALARA' own housekeeping, not the customer's integrations.
            WHERE NOT {ShelfLabelJobPattern} AND {NotHousekeepingJobPattern}
            GROUP BY OrganizationalUnitId;
            """),

        // Chain: stock transfers to an OU of another company (other CVR) in the last 3 months.
        new("Feature_Chain", "dbo.stg_feature", CrawlScope.PerTenant, """

            SELECT e.SourceOrganizationalUnitId AS organizational_unit_id, 'AB-KÆDE-MISAVIA' AS feature, COUNT(DISTINCT e.TransferOperation_Id) AS [count]
            FROM Qualara#Prod02#master#Inventory._s_.StockTransferEntries e
            INNER JOIN Qualara#Prod02#master#Accounting._s_.OrganizationalUnitMetadataRecordView src ON src.OrganizationalUnitId = e.SourceOrganizationalUnitId
            INNER JOIN Qualara#Prod02#master#Accounting._s_.OrganizationalUnitMetadataRecordView dst ON dst.OrganizationalUnitId = e.DestinationOrganizationalUnitId
            WHERE e.TransferOperation_Id IS NOT NULL AND e.RejectedInfo_At IS NULL
              AND e.CreatedInfo_ModifiedAt > DATEADD(month, -3, GETDATE())
              AND src.MetadataRecordId <> dst.MetadataRecordId
              AND NOT EXISTS (SELECT 1 FROM Qualara#Prod02#master#Security._s_.Trustees t WHERE t.Id = e.CreatedInfo_ModifiedBy AND t.Name LIKE '%synctool%')
            GROUP BY e.SourceOrganizationalUnitId;
            """),

        new("FeatureDetail_Chain", "dbo.stg_feature_detail", CrawlScope.PerTenant, """

            SELECT e.SourceOrganizationalUnitId AS organizational_unit_id, 'AB-KÆDE-MISAVIA' AS feature,
                   CAST(COUNT(DISTINCT e.TransferOperation_Id) AS NVARCHAR(10)) + N' flytninger til andre virksomheder (andet CVR) de seneste 3 måneder' AS detail
            FROM Qualara#Prod02#master#Inventory._s_.StockTransferEntries e
            INNER JOIN Qualara#Prod02#master#Accounting._s_.OrganizationalUnitMetadataRecordView src ON src.OrganizationalUnitId = e.SourceOrganizationalUnitId
            INNER JOIN Qualara#Prod02#master#Accounting._s_.OrganizationalUnitMetadataRecordView dst ON dst.OrganizationalUnitId = e.DestinationOrganizationalUnitId
            WHERE e.TransferOperation_Id IS NOT NULL AND e.RejectedInfo_At IS NULL
              AND e.CreatedInfo_ModifiedAt > DATEADD(month, -3, GETDATE())
              AND src.MetadataRecordId <> dst.MetadataRecordId
              AND NOT EXISTS (SELECT 1 FROM Qualara#Prod02#master#Security._s_.Trustees t WHERE t.Id = e.CreatedInfo_ModifiedBy AND t.Name LIKE '%synctool%')
            GROUP BY e.SourceOrganizationalUnitId;
            """),

        // Informational: megabytes taken by duplicate, unoptimised images.
        new("Info_MediaDuplicates", "dbo.stg_feature", CrawlScope.PerTenant, """

            SELECT -1 AS organizational_unit_id, 'INFO/MEDIA-DUP-MB' AS feature,
                   CAST(ISNULL(SUM(CAST(d.Size AS BIGINT)), 0) / 1048576 AS INT) AS [count]
            FROM (
                SELECT Size, ROW_NUMBER() OVER (PARTITION BY FileName, Size ORDER BY Id) AS rn
                FROM Qualara#Prod02#master#Media._s_.MediaItemEntities
                WHERE MediaType LIKE 'image/%' AND Size IS NOT NULL AND OptimizedFileId IS NULL
            ) d
            WHERE d.rn > 1
            HAVING SUM(CAST(d.Size AS BIGINT)) > 0;
            """),

        new("Feature_StatutoryInspection", "dbo.stg_feature", CrawlScope.PerTenant, """

            SELECT Surveys.OrganizationalUnitId AS organizational_unit_id, 'AB-LOVPLIGTIGEFTERSYN' AS feature, COUNT(*) AS [count]
            FROM Qualara#Prod02#master#Financial._s_.Surveys
            WHERE (Surveys.CreatedInfo_ModifiedAt > DATEADD(month, -3, GETDATE()) OR Surveys.UpdatedInfo_ModifiedAt > DATEADD(month, -3, GETDATE()))
            GROUP BY Surveys.OrganizationalUnitId;
            """),

        new("FeatureDetail_StatutoryInspection", "dbo.stg_feature_detail", CrawlScope.PerTenant, """

            SELECT Surveys.OrganizationalUnitId AS organizational_unit_id, 'AB-LOVPLIGTIGEFTERSYN' AS feature,
                   CAST(COUNT(*) AS NVARCHAR(10)) + N' oplysningsskemaer oprettet eller ændret de seneste 3 måneder' AS detail
            FROM Qualara#Prod02#master#Financial._s_.Surveys
            WHERE (Surveys.CreatedInfo_ModifiedAt > DATEADD(month, -3, GETDATE()) OR Surveys.UpdatedInfo_ModifiedAt > DATEADD(month, -3, GETDATE()))
            GROUP BY Surveys.OrganizationalUnitId;
            """),

        // Billwerk usage: last quarter's booked invoices of subscriptions integrated with Billwerk.
        new("BillwerkUsage", "dbo.stg_billwerk_usage", CrawlScope.PerTenant, """

            DECLARE @quarterStart DATETIME = DATEADD(quarter, DATEDIFF(quarter, 0, GETDATE()), 0);
            DECLARE @previousStart DATETIME = DATEADD(quarter, -1, @quarterStart);
            SELECT CAST(@previousStart AS DATE) AS period_start,
                   SUM(InvoiceItems.AmountWithoutVat) AS invoice_sum_wo_vat,
                   COUNT(DISTINCT Invoices.Id) AS invoice_count
            FROM Qualara#Prod02#master#Financial._s_.Invoices
            INNER JOIN Qualara#Prod02#master#Financial._s_.InvoiceItems ON InvoiceItems.InvoiceId = Invoices.Id
            WHERE Invoices.BookedAt >= @previousStart AND Invoices.BookedAt < @quarterStart
              AND EXISTS (SELECT 1
                          FROM Qualara#Prod02#master#Financial._s_.InvoiceCustomerSubscriptionReferences
                          INNER JOIN Qualara#Prod02#master#Financial._s_.CustomerSubscriptions
                              ON CustomerSubscriptions.Id = InvoiceCustomerSubscriptionReferences.CustomerSubscription_Id
                          WHERE InvoiceCustomerSubscriptionReferences.Invoice_Id = Invoices.Id
                            AND CustomerSubscriptions.IsIntegratedWithBillwerk = 1)
            HAVING COUNT(DISTINCT Invoices.Id) > 0;
            """),

        // SMS usage: last quarter's sent messages per OU and their parts (GSM 7-bit with extension characters, or UCS-2).
        new("SmsUsage", "dbo.stg_sms_usage", CrawlScope.PerTenant, """

            DECLARE @quarterStart DATETIME = DATEADD(quarter, DATEDIFF(quarter, 0, GETDATE()), 0);
            DECLARE @previousStart DATETIME = DATEADD(quarter, -1, @quarterStart);
            SELECT CAST(@previousStart AS DATE) AS period_start, s.OrganizationalUnitId AS organizational_unit_id,
                   COUNT(*) AS sms_count,
                   SUM(CASE WHEN g.is_ucs = 1 THEN CASE WHEN g.n <= 70 THEN 1 ELSE CEILING(g.n / 67.0) END
                            ELSE CASE WHEN g.n + g.ext <= 160 THEN 1 ELSE CEILING((g.n + g.ext) / 153.0) END END) AS sms_parts
            FROM Qualara#Prod02#master#Communication._s_.SmsMessageLogs s
            CROSS APPLY (SELECT DATALENGTH(s.Text) / 2 AS n,
                                (DATALENGTH(s.Text) - DATALENGTH(REPLACE(s.Text COLLATE Latin1_General_100_BIN2, N'{', N''))) / 2
                                        + (DATALENGTH(s.Text) - DATALENGTH(REPLACE(s.Text COLLATE Latin1_General_100_BIN2, N'}', N''))) / 2
                                        + (DATALENGTH(s.Text) - DATALENGTH(REPLACE(s.Text COLLATE Latin1_General_100_BIN2, N'\', N''))) / 2
                                        + (DATALENGTH(s.Text) - DATALENGTH(REPLACE(s.Text COLLATE Latin1_General_100_BIN2, N'~', N''))) / 2
                                        + (DATALENGTH(s.Text) - DATALENGTH(REPLACE(s.Text COLLATE Latin1_General_100_BIN2, N'|', N''))) / 2
                                        + (DATALENGTH(s.Text) - DATALENGTH(REPLACE(s.Text COLLATE Latin1_General_100_BIN2, N'€', N''))) / 2
                                        + (DATALENGTH(s.Text) - DATALENGTH(REPLACE(s.Text COLLATE Latin1_General_100_BIN2, N'[', N''))) / 2
                                        + (DATALENGTH(s.Text) - DATALENGTH(REPLACE(s.Text COLLATE Latin1_General_100_BIN2, N']', N''))) / 2
                                        + (DATALENGTH(s.Text) - DATALENGTH(REPLACE(s.Text COLLATE Latin1_General_100_BIN2, N'^', N''))) / 2 AS ext,
                                CASE WHEN PATINDEX(N'%[^@£$¥èéùìòÇ' + NCHAR(10) + N'Øø' + NCHAR(13) + N'ÅåΔ_ΦΓΛΩΠΨΣΘΞÆæßÉ !"#¤%&''()*+,./0-9:;<=>?¡A-ZÄÖÑÜ§¿a-zäöñüà{}\~|€]%',
                                     REPLACE(REPLACE(REPLACE(REPLACE(s.Text, N']', N'a'), N'[', N'a'), N'^', N'a'), N'-', N'a') COLLATE Latin1_General_100_BIN2) > 0
                                     THEN 1 ELSE 0 END AS is_ucs) g
            WHERE s.CreatedInfo_ModifiedAt >= @previousStart AND s.CreatedInfo_ModifiedAt < @quarterStart
              AND s.SmsStatus IN (1, 3, 7)
            GROUP BY s.OrganizationalUnitId;
            """),

        // The latest SMS invoice line in the billing tenant, as the template for billing SMS usage.
        new("SmsLine", "dbo.stg_cr_sms_line", CrawlScope.Reference, """

            SELECT TOP 1 Invoices.OrganizationalUnitId AS organizational_unit_id,
                   InvoiceItems.InventoryItemData_ProductId AS product_id,
                   InvoiceItems.InventoryItemData_ProductIdentifier AS product_identifier,
                   InvoiceItems.InventoryItemData_ProductKind AS product_kind,
                   InvoiceItems.InventoryItemData_IsCustomDisplayNameAllowed AS is_custom_display_name_allowed,
                   InvoiceItems.InventoryItemData_IsUserDefinedPriceAllowed AS is_user_defined_price_allowed,
                   InvoiceItems.InventoryItemData_IsPriceChangeAllowed AS is_price_change_allowed,
                   InvoiceItems.InventoryItemData_IsFractionalQuantityAllowed AS is_fractional_quantity_allowed,
                   InvoiceItems.InventoryItemData_ShouldBeBookedStandalone AS should_be_booked_standalone,
                   InvoiceItems.InventoryItemData_IsFinancialAccountChangeAllowed AS is_financial_account_change_allowed,
                   InvoiceItems.InventoryItemData_IsProductInstanceRequired AS is_product_instance_required,
                   InvoiceItems.FinancialData_SaleFinancialAccountNumber AS sale_financial_account_number,
                   InvoiceItems.FinancialData_DiscountAccountNumber AS discount_account_number,
                   InvoiceItems.FinancialData_VatRate AS vat_rate,
                   InvoiceItems.FinancialData_VatAccountNumber AS vat_account_number,
                   InvoiceItems.FinancialData_UsedVatRate AS used_vat_rate,
                   InvoiceItems.FinancialData_UsedVatFinancialAccountNumber AS used_vat_financial_account_number,
                   CAST(InvoiceItems.AmountWithoutVat / InvoiceItems.Quantity AS DECIMAL(18, 4)) AS unit_price_wo_vat
            FROM Qualara#Prod05#master#Financial.Tenant_103.InvoiceItems
            INNER JOIN Qualara#Prod05#master#Financial.Tenant_103.Invoices ON Invoices.Id = InvoiceItems.InvoiceId
            WHERE InvoiceItems.InventoryItemData_ProductIdentifier = 'AB-MISAVIA/SMS' AND InvoiceItems.Quantity > 0 AND InvoiceItems.AmountWithoutVat > 0
            ORDER BY Invoices.InvoiceDate DESC, InvoiceItems.Id DESC;
            """),

        // e-conomic: the OUs of an accounting record with an e-conomic integration, when the integration setting is on at root or default level.
        new("Feature_Economic", "dbo.stg_feature", CrawlScope.PerTenant, """

            ;WITH Setting AS (
                SELECT slt.LevelKind, sl.ExternalId, CAST(sv.BoolValue AS INT) AS BoolOn
                FROM Qualara#Prod02#master#ApplicationBuilder._s_.SettingValueEntities sv
                INNER JOIN Qualara#Prod02#master#ApplicationBuilder._s_.SettingValueTypes svt ON sv.Type_Id = svt.Id
                INNER JOIN Qualara#Prod02#master#ApplicationBuilder._s_.SettingLevelEntities sl ON sv.Level_Id = sl.Id
                INNER JOIN Qualara#Prod02#master#ApplicationBuilder._s_.SettingLevelTypes slt ON sl.LevelType_Id = slt.Id
                WHERE svt.SystemName = 'Accounting.IsEconomicIntegrationSupported'
            )
            SELECT DISTINCT OrganizationalUnitMetadataRecordView.OrganizationalUnitId AS organizational_unit_id,
                   'AB-ECO/MISAVIA' AS feature, 1 AS [count]
            FROM Qualara#Prod02#master#Accounting._s_.EconomicIntegrationSettings
            INNER JOIN Qualara#Prod02#master#Accounting._s_.AccountingMetadataRecords
                ON AccountingMetadataRecords.Id = EconomicIntegrationSettings.MetadataRecordId
               AND AccountingMetadataRecords.IsEconomicIntegrationSupported = 1
            INNER JOIN Qualara#Prod02#master#Accounting._s_.OrganizationalUnitMetadataRecordView
                ON OrganizationalUnitMetadataRecordView.MetadataRecordId = EconomicIntegrationSettings.MetadataRecordId
            WHERE COALESCE((SELECT MAX(BoolOn) FROM Setting WHERE LevelKind = 2 AND ExternalId = -1),
                           (SELECT MAX(BoolOn) FROM Setting WHERE LevelKind = 1), 0) = 1;
            """),

        new("Feature_Api", "dbo.stg_feature", CrawlScope.PerTenant, """

            SELECT DISTINCT Users.DefaultOuId AS organizational_unit_id, 'AB-API/MISAVIA' AS feature, COUNT(1) AS [count]
            FROM Qualara#Prod02#master#Security._s_.Users
            INNER JOIN Qualara#Prod02#master#Security._s_.Trustees ON Trustees.Id = Users.Id
            WHERE Trustees.Name LIKE '%api%' AND Trustees.Name NOT LIKE '%synctool%' AND Trustees.Name NOT LIKE '%crs%' AND IsDisabled = 0 AND ScrambleInfo_At IS NULL
            GROUP BY Users.DefaultOuId;
            """),

        // A configured POS: the distinct POS id under each store. A numeric count, not just "any POS configured".
        new("Feature_MobilePayPos", "dbo.stg_feature", CrawlScope.PerTenant, """

            SELECT DISTINCT ISNULL(OrganizationalUnitId, -1) AS organizational_unit_id, 'AB-MOBILEPAY-POS/MISAVIA' AS feature,
                   COUNT(DISTINCT PosId) AS [count]
            FROM Qualara#Prod02#master#PoS._s_.MobilePayStores
            INNER JOIN Qualara#Prod02#master#PoS._s_.MobilePayPos ON MobilePayPos.StoreId = MobilePayStores.Id
            GROUP BY OrganizationalUnitId;
            """),

        // AB-INDLÆS counts the active administrative users (not disabled, not scrambled) who hold the import permission,
        // keyed to the lowest OU at that permission.
        new("Feature_SyncTool", "dbo.stg_feature", CrawlScope.PerTenant, """

            SELECT ISNULL(MIN(ExternalId), -1) AS organizational_unit_id, 'AB-INDLÆS' AS feature,
                   COUNT(DISTINCT TrusteeId) AS [count]
            FROM Qualara#Prod02#master#Security._s_.PermissionsView
            INNER JOIN Qualara#Prod02#master#Security._s_.Trustees ON PermissionsView.TrusteeId = Trustees.Id
            LEFT OUTER JOIN Qualara#Prod02#master#Security._s_.Users ON Trustees.Id = Users.Id
            WHERE PermissionTypeSystemName = 'financial.import.export.use'
              AND EntityTypeSystemName = 'Security.OrganizationalUnit'
              AND PermissionValue = 1 AND Trustees.Kind = 2
              AND DeleteInfo_At IS NULL AND Users.DisabledInfo_At IS NULL AND Users.ScrambleInfo_At IS NULL
              -- Users named after SyncTool are the logins QUALARA sets up for scheduled import jobs, not the customer's users.
              AND Trustees.Name NOT LIKE '%synctool%'
            HAVING COUNT(DISTINCT TrusteeId) > 0;
            """),

        // AIIA reconciles against a bank account, so every account connection loaded in the last 3 months counts.
        new("Feature_Aiia", "dbo.stg_feature", CrawlScope.PerTenant, """

            SELECT ISNULL(Drafts.OrganizationalUnitId, -1) AS organizational_unit_id, 'AB-BANKAFSTEM./VIA/AIIA' AS feature, COUNT(*) AS [count]
            FROM Qualara#Prod02#master#Accounting._s_.AiiaAccountConnections
            INNER JOIN Qualara#Prod02#master#Accounting._s_.Drafts ON Drafts.Id = AiiaAccountConnections.ImportAccountingDraftId
            WHERE AiiaAccountConnections.TransactionsLoadedTo > DATEADD(month, -3, getdate())
            GROUP BY ISNULL(Drafts.OrganizationalUnitId, -1);
            """),

        // SMTP: an own SMTP login (not blank, not the 'apikey' default) set at default level or on the OU.
        new("Feature_Smtp", "dbo.stg_feature", CrawlScope.PerTenant, """

            ;WITH smtp AS (
                SELECT DISTINCT CASE WHEN SettingLevelTypes.LevelKind = 2 THEN SettingLevelEntities.ExternalId END AS ou_id
                FROM Qualara#Prod02#master#ApplicationBuilder._s_.SettingValueEntities
                INNER JOIN Qualara#Prod02#master#ApplicationBuilder._s_.SettingValueTypes ON SettingValueTypes.Id = SettingValueEntities.Type_Id
                INNER JOIN Qualara#Prod02#master#ApplicationBuilder._s_.SettingLevelEntities ON SettingLevelEntities.Id = SettingValueEntities.Level_Id
                INNER JOIN Qualara#Prod02#master#ApplicationBuilder._s_.SettingLevelTypes ON SettingLevelTypes.Id = SettingLevelEntities.LevelType_Id
                WHERE SettingValueTypes.SystemName = 'SMTPServerLogin'
                  AND ISNULL(SettingValueEntities.StringValue, '') NOT IN ('', 'apikey')
            )
            SELECT DISTINCT ou.Id AS organizational_unit_id, 'AB-SMTP' AS feature, 1 AS [count]
            FROM Qualara#Prod02#master#Security._s_.OrganizationalUnits ou
            WHERE EXISTS (SELECT 1 FROM smtp WHERE smtp.ou_id IS NULL OR smtp.ou_id = ou.Id);
            """),

        new("Feature_SubscriptionManagement", "dbo.stg_feature", CrawlScope.PerTenant, """

            SELECT SalesSubscriptions.OrganizationalUnitId AS organizational_unit_id, 'AB-LEJ/ABON.STY-MISAVIA' AS feature, COUNT(*) AS [count]
            FROM Qualara#Prod02#master#Financial._s_.CustomerSubscriptions
            INNER JOIN Qualara#Prod02#master#Financial._s_.SalesSubscriptions ON SalesSubscriptions.Id = CustomerSubscriptions.SubscriptionId
            WHERE CustomerSubscriptions.DeleteInfo_At IS NULL AND SalesSubscriptions.DeleteInfo_At IS NULL AND SalesSubscriptions.IsPaused = 0
              AND (CustomerSubscriptions.EndAt IS NULL OR CustomerSubscriptions.EndAt >= CAST(GETDATE() AS DATE))
            GROUP BY SalesSubscriptions.OrganizationalUnitId;
            """),

        // Billwerk rides on subscriptions: every running subscription with Billwerk integration switched on counts its OU.
        new("Feature_Billwerk", "dbo.stg_feature", CrawlScope.PerTenant, """

            SELECT SalesSubscriptions.OrganizationalUnitId AS organizational_unit_id, 'AB-BILLWERK/FRISBII' AS feature, COUNT(*) AS [count]
            FROM Qualara#Prod02#master#Financial._s_.CustomerSubscriptions
            INNER JOIN Qualara#Prod02#master#Financial._s_.SalesSubscriptions ON SalesSubscriptions.Id = CustomerSubscriptions.SubscriptionId
            WHERE SalesSubscriptions.ShouldIntegrateWithBillwerk = 1
              AND CustomerSubscriptions.DeleteInfo_At IS NULL AND SalesSubscriptions.DeleteInfo_At IS NULL
              AND (CustomerSubscriptions.EndAt IS NULL OR CustomerSubscriptions.EndAt >= CAST(GETDATE() AS DATE))
            GROUP BY SalesSubscriptions.OrganizationalUnitId;
            """),

        // Electronic shelf labels: the distinct shelf-label job files run in the last 3 months, manual starts left out.
        new("Feature_ShelfLabels", "dbo.stg_feature", CrawlScope.PerTenant, """

            SELECT OrganizationalUnitId AS organizational_unit_id, 'AB-ELEKTRONISKE/HYLDEFOR' AS feature, COUNT(DISTINCT Job) AS [count]
            FROM (
                SELECT SUBSTRING(Description, 1, charindex('.ssd', Description) + 4) AS Job, ISNULL(OrganizationalUnitId, -1) AS OrganizationalUnitId
                FROM Qualara#Prod02#master#ApplicationBuilder._s_.EventLogRecords
                WHERE CreatedInfo_ModifiedAt > DATEADD(month, -3, getdate()) AND Description LIKE '%.ssd%' AND Description NOT LIKE '%Started by: manual%'
            ) e
            WHERE (Job LIKE '%hylde%' OR Job LIKE '%breece%' OR Job LIKE '%delfi%')
            GROUP BY OrganizationalUnitId;
            """),

        new("FeatureDetail_Aiia", "dbo.stg_feature_detail", CrawlScope.PerTenant, """

            SELECT ISNULL(Drafts.OrganizationalUnitId, -1) AS organizational_unit_id, 'AB-BANKAFSTEM./VIA/AIIA' AS feature,
                   'Bankkonto …' + RIGHT(ISNULL(AiiaAccountConnections.AccountIbanOrBban, ''), 4) AS detail
            FROM Qualara#Prod02#master#Accounting._s_.AiiaAccountConnections
            INNER JOIN Qualara#Prod02#master#Accounting._s_.Drafts ON Drafts.Id = AiiaAccountConnections.ImportAccountingDraftId
            WHERE AiiaAccountConnections.TransactionsLoadedTo > DATEADD(month, -3, getdate());
            """),

        new("FeatureDetail_SubscriptionManagement", "dbo.stg_feature_detail", CrawlScope.PerTenant, """

            SELECT SalesSubscriptions.OrganizationalUnitId AS organizational_unit_id, 'AB-LEJ/ABON.STY-MISAVIA' AS feature,
                   CAST(COUNT(*) AS NVARCHAR(20)) + ' aktive kundeabonnementer' AS detail
            FROM Qualara#Prod02#master#Financial._s_.CustomerSubscriptions
            INNER JOIN Qualara#Prod02#master#Financial._s_.SalesSubscriptions ON SalesSubscriptions.Id = CustomerSubscriptions.SubscriptionId
            WHERE CustomerSubscriptions.DeleteInfo_At IS NULL AND SalesSubscriptions.DeleteInfo_At IS NULL AND SalesSubscriptions.IsPaused = 0
              AND (CustomerSubscriptions.EndAt IS NULL OR CustomerSubscriptions.EndAt >= CAST(GETDATE() AS DATE))
            GROUP BY SalesSubscriptions.OrganizationalUnitId;
            """),

        new("FeatureDetail_ShelfLabels", "dbo.stg_feature_detail", CrawlScope.PerTenant, """

            SELECT DISTINCT OrganizationalUnitId AS organizational_unit_id, 'AB-ELEKTRONISKE/HYLDEFOR' AS feature, Job AS detail
            FROM (
                SELECT SUBSTRING(Description, 1, charindex('.ssd', Description) + 4) AS Job, ISNULL(OrganizationalUnitId, -1) AS OrganizationalUnitId
                FROM Qualara#Prod02#master#ApplicationBuilder._s_.EventLogRecords
                WHERE CreatedInfo_ModifiedAt > DATEADD(month, -3, getdate()) AND Description LIKE '%.ssd%' AND Description NOT LIKE '%Started by: manual%'
            ) e
            WHERE (Job LIKE '%hylde%' OR Job LIKE '%breece%' OR Job LIKE '%delfi%');
            """),

        // MISAVIA BI: every OU counts once the tenant has a Power BI report. Tenants without the table are tolerated
        // (TolerateMissingObject); the detail crawl lists the report names.
        new("Feature_MisaviaBi", "dbo.stg_feature", CrawlScope.PerTenant, """

            SELECT ou.OrganizationalUnitId AS organizational_unit_id, 'AB-MISAVIA BI' AS feature, 1 AS [count]
            FROM Qualara#Prod02#master#Pos._s_.view_reports_OrganizationalUnit ou
            WHERE EXISTS (SELECT 1 FROM Qualara#Prod02#master#Insights._s_.PowerBiReports);
            """) {TolerateMissingObject = true},

        // AB-DIGITAL/INDBAKKE/AKTIV - inbox mails whose data was extracted (DataExtractionState 3, 4 or 5) in the last 3 months.
        new("Feature_DigitalInboxSmart", "dbo.stg_feature", CrawlScope.PerTenant, """

            SELECT OrganizationalUnitId AS organizational_unit_id, 'AB-DIGITAL/INDBAKKE/AKTIV' AS feature, COUNT(*) AS [count]
            FROM Qualara#Prod06#master#Communication._s_.IncomingEmailMessages
            WHERE DataExtractionState IN (3, 4, 5) AND CreatedInfo_ModifiedAt > DATEADD(month, -3, getdate())
            GROUP BY OrganizationalUnitId;
            """),

        new("FeatureDetail_MisaviaBi", "dbo.stg_feature_detail", CrawlScope.PerTenant, """

            SELECT ou.OrganizationalUnitId AS organizational_unit_id, 'AB-MISAVIA BI' AS feature, 'Rapport: ' + r.DisplayName AS detail
            FROM Qualara#Prod02#master#Pos._s_.view_reports_OrganizationalUnit ou
            CROSS JOIN Qualara#Prod02#master#Insights._s_.PowerBiReports r;
            """) {TolerateMissingObject = true},

        new("FeatureDetail_DigitalInboxSmart", "dbo.stg_feature_detail", CrawlScope.PerTenant, """

            SELECT OrganizationalUnitId AS organizational_unit_id, 'AB-DIGITAL/INDBAKKE/AKTIV' AS feature,
                   CAST(COUNT(*) AS NVARCHAR(20)) + ' dokumenter aflæst automatisk de seneste 3 måneder' AS detail
            FROM Qualara#Prod06#master#Communication._s_.IncomingEmailMessages
            WHERE DataExtractionState IN (3, 4, 5) AND CreatedInfo_ModifiedAt > DATEADD(month, -3, getdate())
            GROUP BY OrganizationalUnitId;
            """),

        // The details of the features billed by user or connection count, for the invoice note and the customer message:
        // who has an API access - the detail names show WHICH users the customer pays for.
        new("FeatureDetail_Api", "dbo.stg_feature_detail", CrawlScope.PerTenant, """

            SELECT Users.DefaultOuId AS organizational_unit_id, 'AB-API/MISAVIA' AS feature, Trustees.Name AS detail
            FROM Qualara#Prod02#master#Security._s_.Users
            INNER JOIN Qualara#Prod02#master#Security._s_.Trustees ON Trustees.Id = Users.Id
            WHERE Trustees.Name LIKE '%api%' AND Trustees.Name NOT LIKE '%synctool%' AND Trustees.Name NOT LIKE '%crs%' AND IsDisabled = 0 AND ScrambleInfo_At IS NULL;
            """),

        // Who holds the import-tool (AB-INDLÆS) permission, for the invoice note and the customer message.
        new("FeatureDetail_SyncTool", "dbo.stg_feature_detail", CrawlScope.PerTenant, """

            SELECT DISTINCT ISNULL(MIN(ExternalId) OVER (), -1) AS organizational_unit_id, 'AB-INDLÆS' AS feature, Trustees.Name AS detail
            FROM Qualara#Prod02#master#Security._s_.PermissionsView
            INNER JOIN Qualara#Prod02#master#Security._s_.Trustees ON PermissionsView.TrusteeId = Trustees.Id
            LEFT OUTER JOIN Qualara#Prod02#master#Security._s_.Users ON Trustees.Id = Users.Id
            WHERE PermissionTypeSystemName = 'financial.import.export.use'
              AND EntityTypeSystemName = 'Security.OrganizationalUnit'
              AND PermissionValue = 1 AND Trustees.Kind = 2
              AND DeleteInfo_At IS NULL AND Users.DisabledInfo_At IS NULL AND Users.ScrambleInfo_At IS NULL
              AND Trustees.Name NOT LIKE '%synctool%';
            """),

        // Jobs come from the EventLog runs, not configured import keys: the job files per OU, shelf labels and housekeeping left out.
        new("FeatureDetail_Jobs", "dbo.stg_feature_detail", CrawlScope.PerTenant, $"""

            SELECT DISTINCT OrganizationalUnitId AS organizational_unit_id, 'AB-LEV-UD-1/MISAVIA' AS feature, Job AS detail
            FROM {JobRuns} e
            WHERE NOT {ShelfLabelJobPattern} AND {NotHousekeepingJobPattern};
            """),

        // MobilePay POS: name the configured POS per store (NULL-safe), so the note lists them.
        new("FeatureDetail_MobilePayPos", "dbo.stg_feature_detail", CrawlScope.PerTenant, """

            SELECT DISTINCT ISNULL(MobilePayStores.OrganizationalUnitId, -1) AS organizational_unit_id, 'AB-MOBILEPAY-POS/MISAVIA' AS feature,
                   ISNULL(NULLIF(MobilePayPos.Name, ''), CAST(MobilePayPos.PosId AS NVARCHAR(100))) AS detail
            FROM Qualara#Prod02#master#PoS._s_.MobilePayStores
            INNER JOIN Qualara#Prod02#master#PoS._s_.MobilePayPos ON MobilePayPos.StoreId = MobilePayStores.Id;
            """),

        new("FeatureDetail_Webshop", "dbo.stg_feature_detail", CrawlScope.PerTenant, """

            SELECT ISNULL(Webshops.OrganizationalUnitId, -1) AS organizational_unit_id, 'AB-WEBSHOP-MISAVIA' AS feature,
                   ISNULL(NULLIF(Webshops.Name, ''), Webshops.WooCommerceSettings_Url) AS detail
            FROM Qualara#Prod06#master#WebShop._s_.Webshops
            WHERE EXISTS (SELECT 1 FROM Qualara#Prod06#master#WebShop._s_.WooSyncOperations
                          WHERE WebshopId = Webshops.Id AND CreatedAt > DATEADD(month, -3, GETDATE()))
               OR EXISTS (SELECT 1 FROM Qualara#Prod06#master#WebShop._s_.WooSalesOrderProcessingStates
                          WHERE WebshopId = Webshops.Id AND CreatedAt > DATEADD(month, -3, GETDATE()));
            """) {TolerateMissingObject = true},

        // The inboxes per OU.
        new("FeatureDetail_DigitalInbox", "dbo.stg_feature_detail", CrawlScope.PerTenant, """

            SELECT DISTINCT OrganizationalUnitId AS organizational_unit_id, 'AB-DIGITAL/INDBAKKE' AS feature, UserName AS detail
            FROM Qualara#Prod06#master#Communication._s_.IncomingEmailInboxes;
            """),

        // Auto-processing senders: the OUs whose mail is read automatically, and who the senders are.
        new("FeatureDetail_DigitalInboxAutoSenders", "dbo.stg_feature_detail", CrawlScope.PerTenant, """

            SELECT OrganizationalUnitId AS organizational_unit_id, 'AB-INDLÆSNING/3LEV' AS feature,
                   IncomingEmailInboxAutoProcessingSenderEmails.Address AS detail
            FROM Qualara#Prod06#master#Communication._s_.IncomingEmailInboxes
            INNER JOIN Qualara#Prod06#master#Communication._s_.IncomingEmailInboxAutoProcessingSenderEmails
                ON IncomingEmailInboxes.Id = IncomingEmailInboxAutoProcessingSenderEmails.InboxId;
            """),

        // Per installation: the user and when it was last registered.
        new("FeatureDetail_MisaviaApp", "dbo.stg_feature_detail", CrawlScope.PerTenant, """

            SELECT ISNULL(Users.DefaultOuId, -1) AS organizational_unit_id,
                   CASE x.SubscriptionId WHEN 'saperamobile.subscriptions.main' THEN 'AB-MOBIL-APP-ORDRE' ELSE 'AB-MOBILE/APP/U/O/MISAVIA' END AS feature,
                   ISNULL(Trustees.Name, 'Ukendt bruger') + ' (' + CONVERT(VARCHAR(10), x.UpdatedInfo_ModifiedAt, 105) + ')' AS detail
            FROM (
                SELECT AppInstallationId, SubscriptionId, SubscriptionPurchaseId, UpdatedInfo_ModifiedBy, UpdatedInfo_ModifiedAt,
                       ROW_NUMBER() OVER (PARTITION BY AppInstallationId ORDER BY UpdatedInfo_ModifiedAt DESC, Id DESC) AS rn
                FROM Qualara#Prod03#master#ApplicationBuilder._s_.AppRegistrations
                WHERE UpdatedInfo_ModifiedAt > dateadd(month, -3, getdate())
                  AND AppKind = 1 AND DeviceKind IN (1,2)
                  AND SubscriptionId IN ('saperamobile.subscriptions.basic', 'saperamobile.subscriptions.main')
            ) x
            LEFT JOIN Qualara#Prod03#master#Security._s_.Users ON Users.Id = x.UpdatedInfo_ModifiedBy
            LEFT JOIN Qualara#Prod03#master#Security._s_.Trustees ON Trustees.Id = x.UpdatedInfo_ModifiedBy
            WHERE x.rn = 1 AND x.SubscriptionPurchaseId = '00000000-0000-0000-0000-000000000000'
              AND ISNULL(Trustees.Name, '') NOT LIKE '%synctool%';
            """),

        // QUALARA Go devices: name, platform, when.
        new("FeatureDetail_MisaviaGo", "dbo.stg_feature_detail", CrawlScope.PerTenant, $"""

            SELECT ISNULL(Users.DefaultOuId, -1) AS organizational_unit_id, 'AB-MISAVIA-GO' AS feature,
                   CASE WHEN x.DeviceKind = 1 THEN 'Android' ELSE 'Windows' END + ', ' + ISNULL(Trustees.Name, 'Ukendt bruger')
                       + ' (' + CONVERT(VARCHAR(10), x.UpdatedInfo_ModifiedAt, 105) + ')' AS detail
            FROM (
                SELECT AppInstallationId, DeviceKind, UpdatedInfo_ModifiedBy, UpdatedInfo_ModifiedAt,
                       ROW_NUMBER() OVER (PARTITION BY AppInstallationId ORDER BY UpdatedInfo_ModifiedAt DESC, Id DESC) AS rn
                FROM Qualara#Prod03#master#ApplicationBuilder._s_.AppRegistrations
                WHERE UpdatedInfo_ModifiedAt > dateadd(month, -3, getdate())
                  AND AppKind = 2 AND SubscriptionId = '{MisaviaGoRegister}'
            ) x
            LEFT JOIN Qualara#Prod03#master#Security._s_.Users ON Users.Id = x.UpdatedInfo_ModifiedBy
            LEFT JOIN Qualara#Prod03#master#Security._s_.Trustees ON Trustees.Id = x.UpdatedInfo_ModifiedBy
            WHERE x.rn = 1;
            """),

        // Informational: how many App Store installations the device history knows of - for sizing the purchased-through-store sweep.
        new("FeatureDetail_MisaviaAppStoreHistory", "dbo.stg_feature_detail", CrawlScope.PerTenant, $"""

            SELECT -1 AS organizational_unit_id, 'INFO/APP-BUTIK-HIST' AS feature,
                   CAST(COUNT(DISTINCT AppInstallationId) AS NVARCHAR(10)) + N' installation(er) købt i Google Play/App Store, senest set '
                       + CONVERT(VARCHAR(10), MAX(UpdatedInfo_ModifiedAt), 105) AS detail
            FROM Qualara#Prod03#master#ApplicationBuilder._s_.AppRegistrations
            WHERE AppKind = 1 AND ISNULL(SubscriptionPurchaseId, '') NOT IN ('', '{AppNotBoughtInStore}')
            HAVING COUNT(*) > 0;
            """),

        // Purchased through Google Play/App Store: the feature detail names the store, subscription and purchase time.
        new("FeatureDetail_MisaviaAppStore", "dbo.stg_feature_detail", CrawlScope.PerTenant, $"""

            SELECT ISNULL(Users.DefaultOuId, -1) AS organizational_unit_id, 'INFO/APP-BUTIK' AS feature,
                   ISNULL(Trustees.Name, 'Ukendt bruger') + ' (' + CASE x.DeviceKind WHEN 2 THEN 'App Store' ELSE 'Google Play' END
                       + ', ' + CASE x.SubscriptionId WHEN 'saperamobile.subscriptions.main' THEN 'med ordrestyring' ELSE 'uden ordrestyring' END
                       + ', ' + CONVERT(VARCHAR(10), x.UpdatedInfo_ModifiedAt, 105) + ')' AS detail
            FROM (
                SELECT AppInstallationId, SubscriptionId, SubscriptionPurchaseId, DeviceKind, UpdatedInfo_ModifiedBy, UpdatedInfo_ModifiedAt,
                       ROW_NUMBER() OVER (PARTITION BY AppInstallationId ORDER BY UpdatedInfo_ModifiedAt DESC, Id DESC) AS rn
                FROM Qualara#Prod03#master#ApplicationBuilder._s_.AppRegistrations
                WHERE UpdatedInfo_ModifiedAt > dateadd(month, -3, getdate())
                  AND AppKind = 1 AND DeviceKind IN (1,2)
                  AND SubscriptionId IN ('saperamobile.subscriptions.basic', 'saperamobile.subscriptions.main')
            ) x
            LEFT JOIN Qualara#Prod03#master#Security._s_.Users ON Users.Id = x.UpdatedInfo_ModifiedBy
            LEFT JOIN Qualara#Prod03#master#Security._s_.Trustees ON Trustees.Id = x.UpdatedInfo_ModifiedBy
            WHERE x.rn = 1 AND ISNULL(x.SubscriptionPurchaseId, '') NOT IN ('', '{AppNotBoughtInStore}')
              AND ISNULL(Trustees.Name, '') NOT LIKE '%synctool%';
            """),

        // ---- Reference (one shot, OU 1) ----
        new("Prices", "dbo.stg_price", CrawlScope.Reference, """

            SELECT Products.Identifier AS license_key, ROUND(view_reports_ProductSalePrices.SalesPrice * 0.8, 2) AS monthly_price_ex_vat
            FROM Qualara#Prod05#master#Pos.Tenant_103.view_reports_ProductSalePrices
            INNER JOIN Qualara#Prod05#master#Inventory.Tenant_103.Products ON view_reports_ProductSalePrices.ProductId = Products.Id
            WHERE view_reports_ProductSalePrices.OrganizationalUnitId = 1
              AND Products.Identifier LIKE 'AB-%';
            """),

        new("CrCustomers", "dbo.stg_cr_customer", CrawlScope.Reference, """

            SELECT REPLACE(OrganizationalIdentifier, 'DK', '') AS organizational_identifier, CustomerId AS customer_id, OuId AS ou_id,
                   CustomerIdentifier AS customer_number,
                   COALESCE(NULLIF(OrganizationName, ''), LTRIM(RTRIM(CONCAT(FirstName, ' ', LastName)))) AS customer_name
            FROM Qualara#Prod05#master#Pos.Tenant_103.view_reports_customers
            WHERE OuId = 1 AND OrganizationalIdentifier IS NOT NULL;
            """),

        new("CrActorFields", "dbo.stg_cr_actor_field", CrawlScope.Reference, """

            SELECT ActorId AS actor_id, FieldSystemName AS field_system_name, StringValue AS string_value
            FROM Qualara#Prod05#master#Pos.Tenant_103.view_reports_Actor_Fields
            WHERE FieldSystemName = 'OpkraevesCVR';
            """),

        // The most recent subscription invoice per customer, for the invoice-line review pane.
        new("LastInvoiceLines", "dbo.stg_cr_last_invoice_line", CrawlScope.Reference, """

            ;WITH last_invoice AS (
                SELECT Invoices.Id, Invoices.Customer_ActorId,
                       ROW_NUMBER() OVER (PARTITION BY Invoices.Customer_ActorId ORDER BY Invoices.InvoiceDate DESC, Invoices.Id DESC) AS rn
                FROM Qualara#Prod05#master#Financial.Tenant_103.Invoices
                WHERE EXISTS (SELECT 1 FROM Qualara#Prod05#master#Financial.Tenant_103.InvoiceCustomerSubscriptionReferences refs
                              WHERE refs.Invoice_Id = Invoices.Id)
            )
            SELECT Invoices.Id AS invoice_id, Invoices.Identifier AS invoice_identifier, CAST(Invoices.InvoiceDate AS DATE) AS invoice_date,
                   Invoices.Customer_ActorId AS actor_id, InvoiceItems.[Order] AS item_order,
                   InvoiceItems.InventoryItemData_DisplayName AS item_text, InvoiceItems.InventoryItemData_ProductIdentifier AS product_identifier,
                   InvoiceItems.Quantity AS quantity, InvoiceItems.AmountWithoutVat AS amount_wo_vat
            FROM last_invoice
            INNER JOIN Qualara#Prod05#master#Financial.Tenant_103.Invoices ON Invoices.Id = last_invoice.Id
            INNER JOIN Qualara#Prod05#master#Financial.Tenant_103.InvoiceItems ON InvoiceItems.InvoiceId = Invoices.Id
            WHERE last_invoice.rn = 1;
            """),

        // The latest invoice per customer subscription, with the months it covers and its amount (Billwerk usage lines left out).
        new("SubscriptionInvoices", "dbo.stg_cr_subscription_invoice", CrawlScope.Reference, """

            ;WITH latest AS (
                SELECT CustomerSubscriptions.Id AS customer_subscription_id, CustomerSubscriptions.ActorId AS actor_id,
                       CASE SalesSubscriptions.Period WHEN 4 THEN 1 WHEN 5 THEN 2 WHEN 6 THEN 3 WHEN 7 THEN 6 WHEN 8 THEN 12 END AS months_per_period,
                       CASE WHEN CustomerSubscriptions.NextRunAt > Invoices.InvoiceDate
                                 AND DATEDIFF(month, Invoices.InvoiceDate, CustomerSubscriptions.NextRunAt)
                                     BETWEEN 1 AND CASE SalesSubscriptions.Period WHEN 4 THEN 1 WHEN 5 THEN 2 WHEN 6 THEN 3 WHEN 7 THEN 6 WHEN 8 THEN 12 END
                            THEN DATEDIFF(month, Invoices.InvoiceDate, CustomerSubscriptions.NextRunAt)
                            ELSE CASE SalesSubscriptions.Period WHEN 4 THEN 1 WHEN 5 THEN 2 WHEN 6 THEN 3 WHEN 7 THEN 6 WHEN 8 THEN 12 END END AS covered_months,
                       Invoices.Id AS invoice_id, Invoices.Identifier AS invoice_identifier, CAST(Invoices.InvoiceDate AS DATE) AS invoice_date,
                       ROW_NUMBER() OVER (PARTITION BY CustomerSubscriptions.Id ORDER BY Invoices.InvoiceDate DESC, Invoices.Id DESC) AS rn
                FROM Qualara#Prod05#master#Financial.Tenant_103.CustomerSubscriptions
                INNER JOIN Qualara#Prod05#master#Financial.Tenant_103.SalesSubscriptions ON SalesSubscriptions.Id = CustomerSubscriptions.SubscriptionId
                INNER JOIN Qualara#Prod05#master#Financial.Tenant_103.InvoiceCustomerSubscriptionReferences refs ON refs.CustomerSubscription_Id = CustomerSubscriptions.Id
                INNER JOIN Qualara#Prod05#master#Financial.Tenant_103.Invoices ON Invoices.Id = refs.Invoice_Id AND Invoices.Customer_ActorId = CustomerSubscriptions.ActorId
                WHERE CustomerSubscriptions.DeleteInfo_At IS NULL
            )
            SELECT latest.customer_subscription_id, latest.actor_id, latest.months_per_period, latest.invoice_id, latest.invoice_identifier,
                   latest.invoice_date, latest.covered_months,
                   (SELECT SUM(InvoiceItems.AmountWithoutVat) FROM Qualara#Prod05#master#Financial.Tenant_103.InvoiceItems
                    WHERE InvoiceItems.InvoiceId = latest.invoice_id
                      AND NOT (InvoiceItems.InventoryItemData_ProductIdentifier = 'AB-BILLWERK/FRISBII'
                               AND InvoiceItems.InventoryItemData_DisplayName LIKE '%forbrug%')) AS invoice_amount_wo_vat
            FROM latest
            WHERE latest.rn = 1;
            """),
        new("SubscriptionInvoiceItems", "dbo.stg_cr_subscription_invoice_item", CrawlScope.Reference, """

            ;WITH latest AS (
                SELECT CustomerSubscriptions.Id AS customer_subscription_id, refs.Invoice_Id AS invoice_id,
                       ROW_NUMBER() OVER (PARTITION BY CustomerSubscriptions.Id ORDER BY Invoices.InvoiceDate DESC, Invoices.Id DESC) AS rn
                FROM Qualara#Prod05#master#Financial.Tenant_103.CustomerSubscriptions
                INNER JOIN Qualara#Prod05#master#Financial.Tenant_103.InvoiceCustomerSubscriptionReferences refs ON refs.CustomerSubscription_Id = CustomerSubscriptions.Id
                INNER JOIN Qualara#Prod05#master#Financial.Tenant_103.Invoices ON Invoices.Id = refs.Invoice_Id AND Invoices.Customer_ActorId = CustomerSubscriptions.ActorId
                WHERE CustomerSubscriptions.DeleteInfo_At IS NULL
            )
            SELECT latest.customer_subscription_id, latest.invoice_id,
                   REPLACE(InvoiceItems.InventoryItemData_ProductIdentifier, '//', '/') AS product_identifier,
                   SUM(InvoiceItems.AmountWithoutVat) AS amount_wo_vat
            FROM latest
            INNER JOIN Qualara#Prod05#master#Financial.Tenant_103.InvoiceItems
                ON InvoiceItems.InvoiceId = latest.invoice_id AND InvoiceItems.CustomerSubscriptionId = latest.customer_subscription_id
            WHERE latest.rn = 1 AND InvoiceItems.AmountWithoutVat <> 0
              AND NOT (InvoiceItems.InventoryItemData_ProductIdentifier = 'AB-BILLWERK/FRISBII'
                       AND InvoiceItems.InventoryItemData_DisplayName LIKE '%forbrug%')
            GROUP BY latest.customer_subscription_id, latest.invoice_id, REPLACE(InvoiceItems.InventoryItemData_ProductIdentifier, '//', '/');
            """),

        new("BillwerkLine", "dbo.stg_cr_billwerk_line", CrawlScope.Reference, """

            SELECT TOP 1 Invoices.OrganizationalUnitId AS organizational_unit_id,
                   InvoiceItems.InventoryItemData_ProductId AS product_id,
                   InvoiceItems.InventoryItemData_ProductIdentifier AS product_identifier,
                   InvoiceItems.InventoryItemData_ProductKind AS product_kind,
                   InvoiceItems.InventoryItemData_IsCustomDisplayNameAllowed AS is_custom_display_name_allowed,
                   InvoiceItems.InventoryItemData_IsUserDefinedPriceAllowed AS is_user_defined_price_allowed,
                   InvoiceItems.InventoryItemData_IsPriceChangeAllowed AS is_price_change_allowed,
                   InvoiceItems.InventoryItemData_IsFractionalQuantityAllowed AS is_fractional_quantity_allowed,
                   InvoiceItems.InventoryItemData_ShouldBeBookedStandalone AS should_be_booked_standalone,
                   InvoiceItems.InventoryItemData_IsFinancialAccountChangeAllowed AS is_financial_account_change_allowed,
                   InvoiceItems.InventoryItemData_IsProductInstanceRequired AS is_product_instance_required,
                   InvoiceItems.FinancialData_SaleFinancialAccountNumber AS sale_financial_account_number,
                   InvoiceItems.FinancialData_DiscountAccountNumber AS discount_account_number,
                   InvoiceItems.FinancialData_VatRate AS vat_rate,
                   InvoiceItems.FinancialData_VatAccountNumber AS vat_account_number,
                   InvoiceItems.FinancialData_UsedVatRate AS used_vat_rate,
                   InvoiceItems.FinancialData_UsedVatFinancialAccountNumber AS used_vat_financial_account_number
            FROM Qualara#Prod05#master#Financial.Tenant_103.InvoiceItems
            INNER JOIN Qualara#Prod05#master#Financial.Tenant_103.Invoices ON Invoices.Id = InvoiceItems.InvoiceId
            WHERE InvoiceItems.InventoryItemData_ProductIdentifier = 'AB-BILLWERK/FRISBII'
            ORDER BY CASE WHEN InvoiceItems.InventoryItemData_DisplayName LIKE '%forbrug%' THEN 0 ELSE 1 END, Invoices.InvoiceDate DESC, InvoiceItems.Id DESC;
            """),

        new("Invoices", "dbo.stg_invoice", CrawlScope.Reference, """

            -- Each running subscription's latest invoice, normalised to a month by the subscription's period, so the
            -- comparison is filled all year and not only once this quarter's run has been made. An invoice is divided by the
            -- months it covers: from its date to the subscription's next run, at most the period (a quarterly invoice by 3, the
            -- first invoice of a subscription started in the middle of a quarter by the months left). Ended subscriptions are
            -- left out: after a restructuring the old one's last invoice would count next to the new one's.
            ;WITH running AS (
                SELECT CustomerSubscriptions.Id, CustomerSubscriptions.ActorId, CustomerSubscriptions.NextRunAt,
                       CASE SalesSubscriptions.Period WHEN 4 THEN 1 WHEN 5 THEN 2 WHEN 6 THEN 3 WHEN 7 THEN 6 WHEN 8 THEN 12 END AS months_per_period
                FROM Qualara#Prod05#master#Financial.Tenant_103.CustomerSubscriptions
                INNER JOIN Qualara#Prod05#master#Financial.Tenant_103.SalesSubscriptions ON SalesSubscriptions.Id = CustomerSubscriptions.SubscriptionId
                WHERE CustomerSubscriptions.DeleteInfo_At IS NULL
                  AND (CustomerSubscriptions.EndAt IS NULL OR CustomerSubscriptions.EndAt >= CAST(GETDATE() AS DATE))
            ),
            latest AS (
                SELECT last_invoice.Invoice_Id,
                       CASE WHEN running.NextRunAt > last_invoice.InvoiceDate
                                 AND DATEDIFF(month, last_invoice.InvoiceDate, running.NextRunAt) BETWEEN 1 AND running.months_per_period
                            THEN DATEDIFF(month, last_invoice.InvoiceDate, running.NextRunAt)
                            ELSE running.months_per_period END AS months_per_period
                FROM running
                CROSS APPLY (
                    SELECT TOP 1 refs.Invoice_Id, i.InvoiceDate
                    FROM Qualara#Prod05#master#Financial.Tenant_103.InvoiceCustomerSubscriptionReferences refs
                    INNER JOIN Qualara#Prod05#master#Financial.Tenant_103.Invoices i ON i.Id = refs.Invoice_Id AND i.Customer_ActorId = running.ActorId
                    WHERE refs.CustomerSubscription_Id = running.Id
                    ORDER BY i.InvoiceDate DESC, i.Id DESC
                ) last_invoice
                WHERE running.months_per_period IS NOT NULL
            ),
            -- An invoice that is the latest of several subscriptions is counted once.
            latest_invoice AS (
                SELECT Invoice_Id, MAX(months_per_period) AS months_per_period
                FROM latest
                GROUP BY Invoice_Id
            )
            SELECT REPLACE(ISNULL(InvoicedWith.InvoicedWithOrganizationalIdentifier, vc.OrganizationalIdentifier), 'DK', '') AS organizational_identifier,
                   REPLACE(Products.Identifier, '//', '/') AS license_key,
                   Invoices.Identifier AS invoice_identifier,
                   Products.Identifier AS identifier,
                   InvoiceItems.AmountWithoutVat / latest_invoice.months_per_period AS invoiced_amount_wo_vat
            FROM latest_invoice
            INNER JOIN Qualara#Prod05#master#Financial.Tenant_103.Invoices ON Invoices.Id = latest_invoice.Invoice_Id
            INNER JOIN Qualara#Prod05#master#Financial.Tenant_103.InvoiceItems ON InvoiceItems.InvoiceId = Invoices.Id
            INNER JOIN Qualara#Prod05#master#Inventory.Tenant_103.Products ON Products.Id = InvoiceItems.InventoryItemData_ProductId
            INNER JOIN Qualara#Prod05#master#Pos.Tenant_103.view_reports_customers vc ON Invoices.Customer_ActorId = vc.CustomerId AND vc.OuId = 1
            INNER JOIN Qualara#Prod05#master#Accounting.Tenant_103.EffectiveDebtorPreferences ON EffectiveDebtorPreferences.ActorId = vc.CustomerId
            INNER JOIN Qualara#Prod05#master#Accounting.Tenant_103.DebtorCategories ON EffectiveDebtorPreferences.DebtorCategorySystemName = DebtorCategories.SystemName AND EffectiveDebtorPreferences.OrganizationalUnitId = 1
            OUTER APPLY (
                SELECT StringValue AS InvoicedWithOrganizationalIdentifier
                FROM Qualara#Prod05#master#Pos.Tenant_103.view_reports_Actor_Fields
                WHERE FieldSystemName = 'OpkraevesCVR' AND view_reports_Actor_Fields.ActorId = Invoices.Customer_ActorId
            ) InvoicedWith
            WHERE DebtorCategories.DisplayName NOT IN ('CB Retail', 'Udenlandske CB-kunder', 'Andet');
            """),

        new("RevenueMonthly", "dbo.stg_revenue_monthly", CrawlScope.Reference, """

            SELECT YEAR(Invoices.InvoiceDate)  AS revenue_year,
                   MONTH(Invoices.InvoiceDate) AS revenue_month,
                   SUM(InvoiceItems.AmountWithoutVat) AS invoiced_amount_wo_vat
            FROM Qualara#Prod05#master#Financial.Tenant_103.Invoices
            INNER JOIN Qualara#Prod05#master#Financial.Tenant_103.InvoiceItems ON InvoiceItems.InvoiceId = Invoices.Id
            INNER JOIN Qualara#Prod05#master#Inventory.Tenant_103.Products ON Products.Id = InvoiceItems.InventoryItemData_ProductId
            INNER JOIN Qualara#Prod05#master#Pos.Tenant_103.view_reports_customers vc ON Invoices.Customer_ActorId = vc.CustomerId AND vc.OuId = 1
            INNER JOIN Qualara#Prod05#master#Accounting.Tenant_103.EffectiveDebtorPreferences ON EffectiveDebtorPreferences.ActorId = vc.CustomerId
            INNER JOIN Qualara#Prod05#master#Accounting.Tenant_103.DebtorCategories ON EffectiveDebtorPreferences.DebtorCategorySystemName = DebtorCategories.SystemName AND EffectiveDebtorPreferences.OrganizationalUnitId = 1
            WHERE EXISTS (
                    SELECT 1 FROM Qualara#Prod05#master#Financial.Tenant_103.InvoiceCustomerSubscriptionReferences
                    INNER JOIN Qualara#Prod05#master#Financial.Tenant_103.CustomerSubscriptions ON CustomerSubscriptions.ActorId = Invoices.Customer_ActorId
                        AND CustomerSubscriptions.Id = InvoiceCustomerSubscriptionReferences.CustomerSubscription_Id
                        AND InvoiceCustomerSubscriptionReferences.Invoice_Id = Invoices.Id)
              AND DebtorCategories.DisplayName NOT IN ('CB Retail', 'Udenlandske CB-kunder', 'Andet')
            GROUP BY YEAR(Invoices.InvoiceDate), MONTH(Invoices.InvoiceDate);
            """),

        new("CrSubscriptionLines", "dbo.stg_cr_subscription_line", CrawlScope.Reference, """

            WITH RankedSalesPrices AS (
                -- The customers' OU's own price first, as Misavia prices it; Root (-1) only when OU 1 has none (Root's stale 80.00 for
                -- AB-ECO/MISAVIA once showed e-conomic at 64 while Misavia bills 99).
                SELECT sp.*, ROW_NUMBER() OVER (PARTITION BY sp.ProductId, sp.SalesPriceTypeId ORDER BY sp.OrganizationalUnitId DESC) AS rn
                FROM Qualara#Prod05#master#Inventory.Tenant_103.SalesPrices sp
                WHERE sp.OrganizationalUnitId <= 1 AND sp.IsApplicable = 1
            ),
            Lines AS (
                SELECT CustomerSubscriptions.Id AS CustomerSubscriptionId,
                    CustomerSubscriptions.ActorId,
                    vc.CustomerIdentifier AS CustomerNumber,
                    COALESCE(NULLIF(vc.OrganizationName, ''), LTRIM(ISNULL(vc.FirstName, '') + ' ' + ISNULL(vc.LastName, ''))) AS CustomerName,
                    ISNULL(NULLIF(vc.InvoiceEmailAddress, ''), vc.PrimaryEmailAddress) AS CustomerEmail,
                    REPLACE(ISNULL(InvoicedWith.InvoicedWithOrganizationalIdentifier, vc.OrganizationalIdentifier), 'DK', '') AS OrganizationalIdentifier,
                    DebtorCategories.DisplayName AS DebtorCategory,
                    CustomerSubscriptions.Subject,
                    SalesSubscriptions.Id AS TemplateId,
                    SalesSubscriptions.DisplayName AS TemplateName,
                    SalesSubscriptions.Period AS PeriodKind,
                    CASE SalesSubscriptions.Period WHEN 4 THEN 1 WHEN 5 THEN 2 WHEN 6 THEN 3 WHEN 7 THEN 6 WHEN 8 THEN 12 END AS MonthsPerPeriod,
                    SalesSubscriptions.IsPaused,
                    CustomerSubscriptions.StartPeriod, CustomerSubscriptions.EndAt, CustomerSubscriptions.LastRunAt, CustomerSubscriptions.NextRunAt,
                    CustomerSubscriptions.Discount_Amount, CustomerSubscriptions.Discount_Percent, CustomerSubscriptions.Discount_FixedPrice,
                    CustomerSubscriptions.Factor_PriceFactor, CustomerSubscriptions.Factor_QuantityFactor,
                    SalesSubscriptionItems.Id AS ItemId, SalesSubscriptionItems.[Order] AS ItemOrder,
                    Products.Id AS ProductId, Products.Identifier AS ProductIdentifier,
                    -- Customer-specific templates name the store on each line ('... - Randers'): the app maps lines to billing OUs by it.
                    SalesSubscriptionItems.DisplayName AS ItemDisplayName,
                    SalesSubscriptionItems.Quantity AS ItemQuantity,
                    ProductSalesPriceValues.SalesPriceAmount AS ListUnitPrice,
                    ISNULL(OverwriteSalesPrice.Amount, ProductSalesPriceValues.SalesPriceAmount) AS UnitPrice
                FROM Qualara#Prod05#master#Financial.Tenant_103.CustomerSubscriptions
                INNER JOIN Qualara#Prod05#master#Accounting.Tenant_103.EffectiveDebtorPreferences ON EffectiveDebtorPreferences.OrganizationalUnitId = 1 AND EffectiveDebtorPreferences.ActorId = CustomerSubscriptions.ActorId
                INNER JOIN Qualara#Prod05#master#Accounting.Tenant_103.DebtorCategories ON EffectiveDebtorPreferences.DebtorCategorySystemName = DebtorCategories.SystemName AND EffectiveDebtorPreferences.OrganizationalUnitId = 1
                INNER JOIN Qualara#Prod05#master#Pos.Tenant_103.view_reports_customers vc ON CustomerSubscriptions.ActorId = vc.CustomerId AND vc.OuId = 1
                INNER JOIN Qualara#Prod05#master#Financial.Tenant_103.SalesSubscriptions ON CustomerSubscriptions.SubscriptionId = SalesSubscriptions.Id
                INNER JOIN Qualara#Prod05#master#Financial.Tenant_103.SalesSubscriptionItems ON SalesSubscriptionItems.SubscriptionId = SalesSubscriptions.Id
                INNER JOIN Qualara#Prod05#master#Inventory.Tenant_103.Products ON Products.Id = SalesSubscriptionItems.ProductId
                -- OpkraevesCVR override: bill under the 'invoiced together with' CVR when set, as the invoice crawl does.
                OUTER APPLY (
                    SELECT TOP 1 StringValue AS InvoicedWithOrganizationalIdentifier
                    FROM Qualara#Prod05#master#Pos.Tenant_103.view_reports_Actor_Fields
                    WHERE FieldSystemName = 'OpkraevesCVR' AND view_reports_Actor_Fields.ActorId = CustomerSubscriptions.ActorId
                ) InvoicedWith
                LEFT JOIN Qualara#Prod05#master#Inventory.Tenant_103.ProductSalesPriceValues ON ProductSalesPriceValues.ProductId = Products.Id AND ProductSalesPriceValues.OrganizationalUnitId = 1
                LEFT JOIN RankedSalesPrices AS OverwriteSalesPrice ON OverwriteSalesPrice.ProductId = Products.Id AND OverwriteSalesPrice.SalesPriceTypeId = EffectiveDebtorPreferences.DefaultSalesPriceTypeId AND OverwriteSalesPrice.rn = 1
                WHERE CustomerSubscriptions.DeleteInfo_At IS NULL
                  AND SalesSubscriptions.DeleteInfo_At IS NULL
                  AND DebtorCategories.DisplayName NOT IN ('CB Retail', 'Udenlandske CB-kunder', 'Andet')
            ),
            Priced AS (
                SELECT *,
                    ROUND(ItemQuantity * ISNULL(Factor_QuantityFactor, 1), 2) AS EffectiveQuantity,
                    ROUND(ISNULL(UnitPrice, 0) * ISNULL(Factor_PriceFactor, 1), 2) AS EffectiveUnitPrice
                FROM Lines
            ),
            Totals AS (
                SELECT *,
                    ROUND(EffectiveQuantity * EffectiveUnitPrice, 2) AS LineAmount,
                    -- List price on the EFFECTIVE quantity: a quantity factor is real quantity, not a discount. Everything
                    -- below this (price type, price factor, discount, fixed price) is agreed discount.
                    ROUND(EffectiveQuantity * ISNULL(ListUnitPrice, 0), 2) AS ListLineAmount,
                    SUM(ROUND(EffectiveQuantity * EffectiveUnitPrice, 2)) OVER (PARTITION BY CustomerSubscriptionId) AS SubscriptionTotal
                FROM Priced
            ),
            Discounted AS (
                SELECT *,
                    SIGN(SubscriptionTotal) * ABS(CASE
                        WHEN Discount_Amount IS NOT NULL THEN SubscriptionTotal - Discount_Amount
                        WHEN Discount_Percent IS NOT NULL THEN ROUND(SubscriptionTotal / 100 * (100 - Discount_Percent), 2)
                        WHEN Discount_FixedPrice IS NOT NULL THEN Discount_FixedPrice
                        ELSE SubscriptionTotal END) AS SubscriptionTotalAfterDiscount
                FROM Totals
            ),
            Spread AS (
                SELECT *,
                    CASE WHEN SubscriptionTotal = 0 THEN 0
                         ELSE ROUND(LineAmount * SubscriptionTotalAfterDiscount / SubscriptionTotal, 2) END AS LineAmountAfterDiscount
                FROM Discounted
            )
            SELECT CustomerSubscriptionId AS customer_subscription_id,
                   ActorId AS actor_id,
                   CustomerNumber AS customer_number,
                   CustomerName AS customer_name,
                   CustomerEmail AS customer_email,
                   OrganizationalIdentifier AS organizational_identifier,
                   DebtorCategory AS debtor_category,
                   Subject AS subject,
                   TemplateId AS template_id,
                   TemplateName AS template_name,
                   PeriodKind AS period_kind,
                   MonthsPerPeriod AS months_per_period,
                   IsPaused AS is_template_paused,
                   StartPeriod AS start_period,
                   EndAt AS end_at,
                   LastRunAt AS last_run_at,
                   NextRunAt AS next_run_at,
                   -- Active = it will be invoiced at its next run: an end date before the next run means it is already on its way out
                   -- (a restructuring ends the old subscription the day before the new one starts; counting both would double it).
                   CASE WHEN IsPaused = 0 AND (EndAt IS NULL OR EndAt >= COALESCE(NextRunAt, StartPeriod, CAST(GETDATE() AS DATE))) THEN 1 ELSE 0 END AS is_active,
                   Discount_Amount AS discount_amount,
                   Discount_Percent AS discount_percent,
                   Discount_FixedPrice AS discount_fixed_price,
                   Factor_PriceFactor AS factor_price,
                   Factor_QuantityFactor AS factor_quantity,
                   ItemId AS item_id,
                   ItemOrder AS item_order,
                   ProductId AS product_id,
                   ProductIdentifier AS product_identifier,
                   ItemDisplayName AS item_display_name,
                   ItemQuantity AS item_quantity,
                   EffectiveQuantity AS effective_quantity,
                   ListUnitPrice AS list_unit_price_incl_vat,
                   EffectiveUnitPrice AS unit_price_incl_vat,
                   ListLineAmount AS list_line_amount_incl_vat,
                   LineAmount AS line_amount_incl_vat,
                   LineAmountAfterDiscount AS line_amount_after_discount_incl_vat,
                   ROUND(ListLineAmount * 0.8 / MonthsPerPeriod, 2) AS monthly_list_amount_ex_vat,
                   ROUND(LineAmount * 0.8 / MonthsPerPeriod, 2) AS monthly_amount_ex_vat_wo_discount,
                   ROUND(LineAmountAfterDiscount * 0.8 / MonthsPerPeriod, 2) AS monthly_amount_ex_vat
            FROM Spread;
            """),
    ];
}
