/*
 * Holds the license-billing pipeline as T-SQL batches in string constants, and Statements lists
 * each one with its name in the order they run against the destination database. The early batches
 * rewrite staging data in place: the job feature counts, the billing-OU classification with the OU
 * each OU bills under, and the added full users. The later batches truncate and refill the lic_
 * dimension and fact tables from that staging data. Later batches read what earlier ones wrote;
 * for example, the license-line fact feeds both the unknown-invoice fact and the license-key
 * dimension. Batches that stamp rows use @synced_at, which must be bound when they run.
 */
namespace Qualara.SyncTool.Actions.InternalLicenseBillingAction;

/// <summary>
/// SQL for the license-billing pipeline, run on the destination database.
/// </summary>
internal static class LicenseBillingTransform
{
    /// <summary>The SQL statements in build order, with each block's name.</summary>
    public static readonly IReadOnlyList<(string Name, string Sql)> Statements =
    [
        ("ApplyJobExcludes", ApplyJobExcludes),
        ("ClassifyBillingOus", ClassifyBillingOus),
        ("AddFullUsersToUsers", AddFullUsersToUsers),
        ("BuildDimBillingOu", BuildDimBillingOu),
        ("BuildDimTenant", BuildDimTenant),
        ("BuildDimPrice", BuildDimPrice),
        ("BuildFactLicenseLine", BuildFactLicenseLine),
        ("BuildStgNextSubscription", BuildStgNextSubscription),
        ("BuildCrSubscriptionLine", BuildCrSubscriptionLine),
        ("BuildFactNextSubscription", BuildFactNextSubscription),
        ("BuildFactUser", BuildFactUser),
        ("BuildFactUnknownInvoice", BuildFactUnknownInvoice),
        ("BuildDimLicenseKey", BuildDimLicenseKey)
    ];

    // Drops the jobs listed in lic_job_exclude from the job feature details and recounts the job feature
    // for the tenants that have exclusions.
    public const string ApplyJobExcludes = """

        DELETE d
        FROM dbo.stg_feature_detail d
        INNER JOIN dbo.lic_job_exclude x ON x.platform = d.platform AND x.tenant = d.tenant_name AND x.job = d.detail
        WHERE d.feature = 'AB-LEV-UD-1/SAPERA';

        UPDATE f SET [count] = c.n
        FROM dbo.stg_feature f
        CROSS APPLY (
            SELECT COUNT(DISTINCT CASE WHEN d.detail LIKE '%gazelle%' THEN 'Gazelle' ELSE d.detail END) AS n
            FROM dbo.stg_feature_detail d
            WHERE d.platform = f.platform AND d.tenant_name = f.tenant_name AND d.organizational_unit_id = f.organizational_unit_id
              AND d.feature = f.feature
        ) c
        WHERE f.feature = 'AB-LEV-UD-1/SAPERA'
          AND EXISTS (SELECT 1 FROM dbo.lic_job_exclude x WHERE x.platform = f.platform AND x.tenant = f.tenant_name);
        """;

    /// <summary>
    /// Runs as one batch over stg_billing_ou, and the order of its steps matters. Holdings are
    /// demoted before any election, so the election's is_holding_ou guard sees them.
    /// billing_organizational_identifier is settled before the exclusions and the Root insert,
    /// which copies it from the tenant's first billing OU that carries a customer number. Primary
    /// flags are reset and re-ranked only after overrides, and billing_ou_id is mapped last.
    /// Example of the election: two matching OUs share one identifier, id 3 with 200 entries and id
    /// 5 with 800; id 5 wins, because more entries rank first and the lower id only breaks ties.
    /// </summary>
    public const string ClassifyBillingOus = """

        SET NOCOUNT ON;

        -- Holding companies: demote billing OUs with little financial activity and a holding-ish name.
        UPDATE stg_billing_ou
        SET is_billing_ou = 0, is_holding_ou = 1
        WHERE is_billing_ou = 1
          AND ISNULL(yearly_financial_entries_count, 0) < 500
          AND (organizational_unit_display_name LIKE '%Holding%'
               OR organizational_unit_display_name LIKE '%Ejendom%'
               OR organizational_unit_display_name IN ('Example Owner Holdco', 'Sample Family Rentals Ltd'));

        -- billing_organizational_identifier = OpkraevesCVR override when present, else own CVR.
        UPDATE bo
        SET billing_organizational_identifier =
            ISNULL(REPLACE(InvoicedWith.string_value, 'DK', ''), bo.organizational_identifier)
        FROM stg_billing_ou bo
        OUTER APPLY (
            SELECT af.string_value
            FROM stg_cr_actor_field af
            INNER JOIN stg_cr_customer vc ON af.actor_id = vc.customer_id
            WHERE bo.organizational_identifier LIKE '%' + vc.organizational_identifier
              AND af.field_system_name = 'OpkraevesCVR'
        ) InvoicedWith;

        UPDATE stg_billing_ou SET billing_organizational_identifier = organizational_identifier
        WHERE billing_organizational_identifier IS NULL;

        -- QUALARA Kundenummer bridge (matching only — does NOT touch is_billing_ou): when an OU carries a QUALARA
        -- customer number (EconomicsCustomerNumber, repurposed as the 'QUALARA Kundenummer' field), bill it under
        -- that QUALARA customer's CVR. Links operating OUs to their QUALARA-Sapera billing customer when the operating
        -- CVR differs (foreign customers) or when several OUs share one owner/number (billed together). The
        -- QUALARA Kundenummer is the explicit, authoritative link, so it wins over plain CVR; we only skip the
        -- update when it resolves to the OU's own CVR (a no-op). NB: do NOT guard on "own CVR is a known QUALARA
        -- customer" — a reseller's operating CVR can itself be a QUALARA customer, which would wrongly block the
        -- per-OU end-customer link (e.g. the Greenland 'gl' tenant).
        UPDATE bo
        SET billing_organizational_identifier = c.cvr
        FROM stg_billing_ou bo
        INNER JOIN (
            SELECT customer_number, MIN(organizational_identifier) AS cvr
            FROM stg_cr_customer
            WHERE customer_number IS NOT NULL AND organizational_identifier IS NOT NULL
            GROUP BY customer_number
        ) c ON c.customer_number = bo.qualara_customer_number
        WHERE bo.qualara_customer_number IS NOT NULL
          AND c.cvr <> bo.organizational_identifier;

        -- Tenant exclusions — maintained in dbo.lic_tenant_exclude (platform NULL = all platforms). Covers
        -- the legacy hardcoded list plus non-customers (the prod05 white-label pizza pilot), demo tenants and
        -- stale cross-platform duplicate schemas. Edit that table to add/remove exclusions.
        DELETE bo FROM stg_billing_ou bo
        WHERE EXISTS (
            SELECT 1 FROM dbo.lic_tenant_exclude e
            WHERE e.tenant_name = bo.tenant_name AND (e.platform IS NULL OR e.platform = bo.platform));

        -- Insert a synthetic Root (-1) OU per tenant for tenant-wide setup (jobs etc.), if none exists.
        INSERT INTO stg_billing_ou (platform, schema_name, tenant_name, organizational_unit_id,
            organizational_unit_display_name, organizational_identifier, billing_organizational_identifier,
            qualara_customer_number, is_stock_ou, is_billing_ou, is_active, is_disabled)
        SELECT DISTINCT bo.platform, bo.schema_name, bo.tenant_name, -1, 'Root',
            FirstBillingOu.organizational_identifier, FirstBillingOu.billing_organizational_identifier,
            FirstBillingOu.qualara_customer_number, 0,
            CASE WHEN NOT EXISTS (
                SELECT 1 FROM stg_billing_ou r
                WHERE r.platform = bo.platform AND r.schema_name = bo.schema_name AND r.is_billing_ou = 1
            ) THEN 1 ELSE 0 END,
            1, 0
        FROM stg_billing_ou bo
        OUTER APPLY (
            SELECT TOP 1 f.organizational_identifier, f.billing_organizational_identifier, f.qualara_customer_number
            FROM stg_billing_ou f
            WHERE f.platform = bo.platform AND f.tenant_name = bo.tenant_name
              AND f.is_billing_ou = 1 AND f.qualara_customer_number IS NOT NULL
            ORDER BY f.organizational_unit_id ASC
        ) FirstBillingOu
        WHERE NOT EXISTS (
            SELECT 1 FROM stg_billing_ou r
            WHERE r.platform = bo.platform AND r.schema_name = bo.schema_name AND r.organizational_unit_id = -1)
        GROUP BY bo.platform, bo.schema_name, bo.tenant_name,
            FirstBillingOu.organizational_identifier, FirstBillingOu.billing_organizational_identifier,
            FirstBillingOu.qualara_customer_number;

        -- CVR-based billing-OU election: the first OU (by id) that matches a QUALARA customer becomes a billing OU.
        WITH RankedMatches AS (
            SELECT bo.platform, bo.schema_name, bo.organizational_unit_id, bo.is_billing_ou, bo.is_webshop_ou,
                ROW_NUMBER() OVER (
                    -- Same unit as the crawl: per (platform, schema, CVR) — NOT per customer number, so a webshop
                    -- OU (NULL customer) cannot form its own partition and get re-promoted to billing here.
                    PARTITION BY bo.platform, bo.schema_name, bo.organizational_identifier
                    ORDER BY bo.yearly_financial_entries_count DESC, bo.organizational_unit_id) AS rn
            FROM stg_billing_ou bo
            INNER JOIN stg_cr_customer vc ON (
                    bo.organizational_identifier = vc.organizational_identifier
                    OR vc.customer_id IN (
                        SELECT af.actor_id FROM stg_cr_actor_field af
                        WHERE af.field_system_name = 'OpkraevesCVR' AND af.string_value = bo.organizational_identifier))
            -- Exclude only the SYNTHETIC Root: it is inserted with no financial-entry count (NULL), whereas a
            -- REAL OU with id -1 (old-style tenants where the root IS the shop, e.g. shopalpha's 'Butik') has a
            -- real count and is a legitimate — often the best — billing candidate.
            WHERE NOT (bo.organizational_unit_id = -1 AND bo.yearly_financial_entries_count IS NULL)
        )
        UPDATE rm SET is_billing_ou = 1
        FROM stg_billing_ou rm
        INNER JOIN RankedMatches m ON m.platform = rm.platform AND m.schema_name = rm.schema_name
            AND m.organizational_unit_id = rm.organizational_unit_id
        WHERE m.rn = 1 AND ISNULL(rm.is_billing_ou, 0) = 0 AND ISNULL(rm.is_webshop_ou, 0) = 0
          AND ISNULL(rm.is_holding_ou, 0) = 0;

        -- Mark webshop OUs (informational only). We no longer demote them from billing here: billing is now
        -- chosen by activity per CVR group, so a low-activity webshop never wins anyway — and when the webshop
        -- points at the live store (the 'Butik is the webshop' case) demoting it would wrongly strip the store.
        UPDATE bo
        SET is_webshop_ou = 1
        FROM stg_billing_ou bo
        INNER JOIN (
            SELECT DISTINCT platform, tenant_name, organizational_unit_id
            FROM stg_feature WHERE feature = 'AB-WEBSHOP-SAPERA'
        ) wf ON wf.platform = bo.platform AND wf.tenant_name = bo.tenant_name AND wf.organizational_unit_id = bo.organizational_unit_id;

        -- Baseline correctness: a billing OU must be ACTIVE. Classification can otherwise leave billing on
        -- a dormant webshop OU while the live store carries none — illogical and unbillable. Two passes:
        --   (a) promote: a (platform, tenant, billing-CVR) group with no active billing OU but an active,
        --       non-holding, non-webshop OU -> make the lowest-id such OU billing.
        --   (b) demote: once the group has an active billing OU, drop billing from any inactive OU in it.
        ;WITH grp AS (
            SELECT platform, tenant_name, billing_organizational_identifier AS bcvr,
                MAX(CASE WHEN is_billing_ou = 1 AND is_active = 1 AND ISNULL(is_disabled,0)=0 THEN 1 ELSE 0 END) AS has_active_billing
            FROM stg_billing_ou
            GROUP BY platform, tenant_name, billing_organizational_identifier
        )
        UPDATE bo SET is_billing_ou = 1
        FROM stg_billing_ou bo
        INNER JOIN grp ON grp.platform = bo.platform AND grp.tenant_name = bo.tenant_name
            AND grp.bcvr = bo.billing_organizational_identifier AND grp.has_active_billing = 0
        WHERE bo.organizational_unit_id = (
            SELECT TOP 1 c.organizational_unit_id FROM stg_billing_ou c
            WHERE c.platform = bo.platform AND c.tenant_name = bo.tenant_name
              AND c.billing_organizational_identifier = bo.billing_organizational_identifier
              AND c.is_active = 1 AND ISNULL(c.is_disabled,0)=0 AND ISNULL(c.is_holding_ou,0)=0
              -- NB: do NOT exclude is_webshop_ou — the webshop feature's OrganizationalUnitId can land the
              -- webshop flag on the live store, so excluding it would skip the very OU we need to promote.
              -- Exclude only the synthetic Root (NULL financial-entry count); a real -1 is a valid candidate.
              AND NOT (c.organizational_unit_id = -1 AND c.yearly_financial_entries_count IS NULL)
            ORDER BY c.yearly_financial_entries_count DESC, c.organizational_unit_id);

        UPDATE bo SET is_billing_ou = 0, is_primary_billing_ou = 0
        FROM stg_billing_ou bo
        WHERE bo.is_billing_ou = 1 AND ISNULL(bo.is_active,0) = 0
          AND EXISTS (
              SELECT 1 FROM stg_billing_ou a
              WHERE a.platform = bo.platform AND a.tenant_name = bo.tenant_name
                AND a.billing_organizational_identifier = bo.billing_organizational_identifier
                AND a.is_billing_ou = 1 AND a.is_active = 1 AND ISNULL(a.is_disabled,0)=0);

        -- Manual classification override (lic_ou_override): explicit, human-maintained holding/billing decision
        -- per OU. Generalises the hardcoded holding-name list above — billability is a business fact, so a
        -- human-declared table is the sanctioned place to set it. Applied after automatic classification but
        -- before the primary election, so the result stays consistent downstream.
        UPDATE bo
        SET is_holding_ou = CASE WHEN ovr.force_is_holding IS NOT NULL THEN ovr.force_is_holding ELSE bo.is_holding_ou END,
            is_billing_ou = CASE WHEN ISNULL(ovr.force_is_holding, 0) = 1 THEN 0
                                 WHEN ovr.force_is_billing_ou IS NOT NULL THEN ovr.force_is_billing_ou
                                 ELSE bo.is_billing_ou END,
            is_primary_billing_ou = CASE WHEN ISNULL(ovr.force_is_holding, 0) = 1 OR ovr.force_is_billing_ou = 0
                                         THEN 0 ELSE bo.is_primary_billing_ou END
        FROM stg_billing_ou bo
        INNER JOIN dbo.lic_ou_override ovr
            ON ovr.platform = bo.platform AND ovr.tenant = bo.tenant_name
           AND ovr.organizational_unit_id = bo.organizational_unit_id;

        -- Primary billing OU: the first active billing OU per (platform, tenant, billing CVR).
        UPDATE stg_billing_ou SET is_primary_billing_ou = 0;
        WITH RankedBillingOus AS (
            SELECT platform, tenant_name, organizational_unit_id,
                ROW_NUMBER() OVER (PARTITION BY platform, tenant_name, billing_organizational_identifier
                                   ORDER BY yearly_financial_entries_count DESC, organizational_unit_id) AS RowNum
            FROM stg_billing_ou
            WHERE is_billing_ou = 1 AND is_active = 1
        )
        UPDATE bo SET is_primary_billing_ou = CASE WHEN r.RowNum = 1 THEN 1 ELSE 0 END
        FROM stg_billing_ou bo
        INNER JOIN RankedBillingOus r ON bo.platform = r.platform AND bo.tenant_name = r.tenant_name
            AND bo.organizational_unit_id = r.organizational_unit_id
        WHERE bo.is_billing_ou = 1 AND bo.is_active = 1;

        -- Attribution fallback (matching only): a billing-CVR group with NO active billing OU — e.g. a
        -- Read-Only / data-retention customer that pays but has no operational activity — still needs one
        -- attribution point so its subscription/invoice can land. Elect the lowest-id billing OU as primary.
        -- This only sets where billing attributes; it never changes whether an OU is billable.
        ;WITH NoActivePrimary AS (
            SELECT platform, tenant_name, billing_organizational_identifier AS bcvr
            FROM stg_billing_ou
            WHERE ISNULL(is_disabled,0)=0
            GROUP BY platform, tenant_name, billing_organizational_identifier
            HAVING MAX(CASE WHEN is_primary_billing_ou = 1 THEN 1 ELSE 0 END) = 0
               AND MAX(CASE WHEN is_billing_ou = 1 THEN 1 ELSE 0 END) = 1
        )
        UPDATE bo SET is_primary_billing_ou = 1
        FROM stg_billing_ou bo
        INNER JOIN NoActivePrimary np ON np.platform = bo.platform AND np.tenant_name = bo.tenant_name
            AND np.bcvr = bo.billing_organizational_identifier
        WHERE bo.is_billing_ou = 1 AND ISNULL(bo.is_disabled,0)=0
          AND bo.organizational_unit_id = (
              SELECT MIN(c.organizational_unit_id) FROM stg_billing_ou c
              WHERE c.platform = bo.platform AND c.tenant_name = bo.tenant_name
                AND c.billing_organizational_identifier = bo.billing_organizational_identifier
                AND c.is_billing_ou = 1 AND ISNULL(c.is_disabled,0)=0);

        -- Map every OU to its governing billing OU: a billing OU of the same company (billing CVR) — the one above it in
        -- the tree, else the nearest at or below its id, else the nearest; else a billing OU above it in the tree, the
        -- deepest. By id alone an OU fell to whichever billing OU came before it (shopbeta: Skive's webshop, id 32, was
        -- billed on Rødovre, id 31, e-conomic and all).
        -- An OU of another company (both CVRs known and different) never falls to a billing OU it is not under: it is left
        -- without one, so nothing of it is charged and the app shows it (shopbeta: Haderslev, its own company with no
        -- billing OU, had its 11 users billed on Silkeborg).
        UPDATE bo
        SET billing_ou_id = BillOu.BillOuId, billing_ou_display_name = BillOu.BillOuName
        FROM stg_billing_ou bo
        OUTER APPLY (
            SELECT TOP 1 b.organizational_unit_id AS BillOuId, b.organizational_unit_display_name AS BillOuName
            FROM stg_billing_ou b
            WHERE b.platform = bo.platform AND b.tenant_name = bo.tenant_name AND b.is_billing_ou = 1 AND ISNULL(b.is_disabled, 0) = 0
              AND (b.billing_organizational_identifier = bo.billing_organizational_identifier
                   OR bo.billing_organizational_identifier IS NULL OR b.billing_organizational_identifier IS NULL
                   OR bo.ancestor_ids LIKE '%,' + CAST(b.organizational_unit_id AS VARCHAR(12)) + ',%')
            ORDER BY
                CASE WHEN b.billing_organizational_identifier = bo.billing_organizational_identifier THEN 0 ELSE 1 END,
                CASE WHEN bo.ancestor_ids LIKE '%,' + CAST(b.organizational_unit_id AS VARCHAR(12)) + ',%' THEN 0 ELSE 1 END,
                -- The deepest billing OU above it (ancestor_ids lists the OU itself first, then upwards).
                CHARINDEX(',' + CAST(b.organizational_unit_id AS VARCHAR(12)) + ',', ISNULL(bo.ancestor_ids, '')),
                CASE WHEN b.organizational_unit_id <= bo.organizational_unit_id THEN 0 ELSE 1 END,
                ABS(bo.organizational_unit_id - b.organizational_unit_id)
        ) BillOu
        WHERE ISNULL(bo.is_disabled, 0) = 0;

        UPDATE bo
        SET billing_ou_id = BillOu.BillOuId, billing_ou_display_name = BillOu.BillOuName
        FROM stg_billing_ou bo
        CROSS APPLY (
            SELECT b.organizational_unit_id AS BillOuId, b.organizational_unit_display_name AS BillOuName
            FROM stg_billing_ou b
            WHERE b.platform = bo.platform AND b.tenant_name = bo.tenant_name
              AND b.organizational_unit_id = (
                  SELECT MIN(organizational_unit_id) FROM stg_billing_ou bb
                  WHERE bb.is_billing_ou = 1 AND bb.platform = bo.platform AND bb.tenant_name = bo.tenant_name)
              -- Not across companies either (see above).
              AND (b.billing_organizational_identifier = bo.billing_organizational_identifier
                   OR bo.billing_organizational_identifier IS NULL OR b.billing_organizational_identifier IS NULL)
        ) BillOu
        WHERE bo.billing_ou_id IS NULL;
        """;

    // Adds each admin user (full user) who is not yet a user of the OU, with the admin work done there as the
    // user's activity.
    public const string AddFullUsersToUsers = """

        INSERT INTO dbo.stg_user (platform, tenant_name, organizational_unit_id, user_name, first_logged_in_at, last_sale_at, last_activity)
        SELECT a.platform, a.tenant_name, a.organizational_unit_id, a.user_name, NULL, NULL,
            N'fuldbruger: ' + STRING_AGG(CASE a.activity WHEN 'purchase_invoices' THEN N'købsfakturaer' WHEN 'manual_appendixes' THEN N'manuel bogføring'
                                                         WHEN 'purchase_orders' THEN N'indkøbsordrer' WHEN 'purchase_deliveries' THEN N'modtagelser'
                                                         ELSE a.activity END, N', ')
        FROM dbo.stg_adm_user a
        INNER JOIN dbo.stg_billing_ou bo
            ON bo.platform = a.platform AND bo.tenant_name = a.tenant_name AND bo.organizational_unit_id = a.organizational_unit_id
        WHERE ISNULL(bo.is_holding_ou, 0) = 0
          AND NOT EXISTS (SELECT 1 FROM dbo.stg_user u
                          WHERE u.platform = a.platform AND u.tenant_name = a.tenant_name
                            AND u.organizational_unit_id = a.organizational_unit_id AND u.user_name = a.user_name)
        GROUP BY a.platform, a.tenant_name, a.organizational_unit_id, a.user_name;
        """;

    /// <summary>
    /// Truncates lic_dim_billing_ou and copies every stg_billing_ou row into it, so the dimension
    /// mirrors the classification exactly. tenant_key is platform + '|' + tenant_name, the same key
    /// the fact tables build; platform 'p1' with tenant 't1' gives 'p1|t1'. Each flag is ISNULL'd
    /// to 0, so readers only ever see 0 or 1. billing_ou_id passes through unchanged and is NULL
    /// for an OU that ClassifyBillingOus left without a billing OU.
    /// </summary>
    public const string BuildDimBillingOu = """

        TRUNCATE TABLE dbo.lic_dim_billing_ou;
        INSERT INTO dbo.lic_dim_billing_ou (tenant_key, platform, tenant, organizational_unit_id, organizational_unit_display_name,
            organizational_identifier, billing_organizational_identifier, billing_ou_display_name,
            is_stock_ou, is_webshop_ou, is_holding_ou, is_billing_ou, is_primary_billing_ou, is_active, is_disabled,
            qualara_customer_number, synced_at, billing_ou_id)
        SELECT platform + '|' + tenant_name, platform, tenant_name, organizational_unit_id, organizational_unit_display_name,
            organizational_identifier, billing_organizational_identifier, billing_ou_display_name,
            ISNULL(is_stock_ou,0), ISNULL(is_webshop_ou,0), ISNULL(is_holding_ou,0), ISNULL(is_billing_ou,0),
            ISNULL(is_primary_billing_ou,0), ISNULL(is_active,0), ISNULL(is_disabled,0), qualara_customer_number, @synced_at, billing_ou_id
        FROM dbo.stg_billing_ou;
        """;

    /// <summary>
    /// Builds one row per (tenant, platform) found in stg_billing_ou, so a tenant with no OU rows
    /// gets no row. qualara_customer_number is the MIN over the tenant's OUs: NULLs are ignored,
    /// and when OUs carry different numbers the lowest one is kept. is_cb_origin is 1 when any
    /// lic_tenant_cb_origin row matches, where a NULL platform there matches every platform. Taking
    /// MAX over the LEFT JOIN keeps a single row even when both a platform-specific row and a
    /// NULL-platform row match.
    /// </summary>
    public const string BuildDimTenant = """

        TRUNCATE TABLE dbo.lic_dim_tenant;
        INSERT INTO dbo.lic_dim_tenant (tenant_key, tenant, platform, qualara_customer_number, is_cb_origin, synced_at)
        SELECT bo.platform + '|' + bo.tenant_name, bo.tenant_name, bo.platform, MIN(bo.qualara_customer_number),
               MAX(CASE WHEN cb.tenant_name IS NOT NULL THEN 1 ELSE 0 END),
               @synced_at
        FROM dbo.stg_billing_ou bo
        LEFT JOIN dbo.lic_tenant_cb_origin cb
            ON cb.tenant_name = bo.tenant_name AND (cb.platform IS NULL OR cb.platform = bo.platform)
        GROUP BY bo.tenant_name, bo.platform;
        """;

    /// <summary>
    /// Copies stg_price row for row into lic_dim_price with the sync stamp. BuildFactLicenseLine
    /// reads its prices from stg_price directly, not from this dimension, so the two batches do not
    /// depend on each other's order.
    /// </summary>
    public const string BuildDimPrice = """

        TRUNCATE TABLE dbo.lic_dim_price;
        INSERT INTO dbo.lic_dim_price (license_key, monthly_price_ex_vat, synced_at)
        SELECT license_key, monthly_price_ex_vat, @synced_at FROM dbo.stg_price;
        """;

    /// <summary>
    /// Gathers every rule line per billing OU into #unioned_features and feeds three tables from
    /// it: lic_fact_license_line (together with the invoice lines), lic_fact_billing_key and
    /// lic_fact_billing_evidence. Only OUs that have a billing_ou_id, with neither side disabled,
    /// reach #ou_billing, so an unmapped OU is charged nothing. Users example: 23 users with 2
    /// agreed free leaves 21 paid, priced at the 16-20 tier plus one extra-user price, and
    /// free_amount is two extra-user prices. Storage example: 50 + 60 + 0 - 5 = 105 GB, and (105 -
    /// 50) / 50 = 1.1, which CEILING turns into 2 blocks.
    /// </summary>
    public const string BuildFactLicenseLine = """

        SET NOCOUNT ON;

        DECLARE @price_basemodule_1_2_users   DECIMAL(18,2) = (SELECT monthly_price_ex_vat FROM dbo.stg_price WHERE license_key = 'AB-GRUND-MODUL/1-2');
        DECLARE @price_basemodule_3_5_users   DECIMAL(18,2) = (SELECT monthly_price_ex_vat FROM dbo.stg_price WHERE license_key = 'AB-GRUND-MODUL/3-5');
        DECLARE @price_basemodule_6_10_users  DECIMAL(18,2) = (SELECT monthly_price_ex_vat FROM dbo.stg_price WHERE license_key = 'AB-GRUND-MODUL/6-10');
        DECLARE @price_basemodule_11_15_users DECIMAL(18,2) = (SELECT monthly_price_ex_vat FROM dbo.stg_price WHERE license_key = 'AB-GRUND-MODUL/11-15');
        DECLARE @price_basemodule_16_20_users DECIMAL(18,2) = (SELECT monthly_price_ex_vat FROM dbo.stg_price WHERE license_key = 'AB-GRUND-MODUL/16-20');
        DECLARE @price_additional_users       DECIMAL(18,2) = (SELECT monthly_price_ex_vat FROM dbo.stg_price WHERE license_key = 'AB-GRUND-MODUL/PR./BRUGE');
        DECLARE @price_adm_users              DECIMAL(18,2) = (SELECT monthly_price_ex_vat FROM dbo.stg_price WHERE license_key = 'AB-ADM./UDOVER/3/BRUGERE');
        DECLARE @price_std_salesorder         DECIMAL(18,2) = (SELECT monthly_price_ex_vat FROM dbo.stg_price WHERE license_key = 'AB-POS-STANDARD');
        DECLARE @price_adv_salesorder         DECIMAL(18,2) = (SELECT monthly_price_ex_vat FROM dbo.stg_price WHERE license_key = 'AB-POS-AVANCERET');
        DECLARE @price_di_auto_first3         DECIMAL(18,2) = (SELECT monthly_price_ex_vat FROM dbo.stg_price WHERE license_key = 'AB-INDLÆSNING/3LEV');
        DECLARE @price_di_auto_additional     DECIMAL(18,2) = (SELECT monthly_price_ex_vat FROM dbo.stg_price WHERE license_key = 'AB-INDLÆSNING/PR./LEV.');
        DECLARE @price_additional_stock       DECIMAL(18,2) = (SELECT monthly_price_ex_vat FROM dbo.stg_price WHERE license_key = 'AB-EKSTRA-LAGER');
        DECLARE @price_storage                DECIMAL(18,2) = ISNULL((SELECT monthly_price_ex_vat FROM dbo.stg_price WHERE license_key = 'AB-PLADS'), 0);
        DECLARE @storage_included_gb          DECIMAL(18,2) = 50;
        DECLARE @storage_block_gb             DECIMAL(18,2) = 50;

        -- Feature license keys, all charged per billing OU (opkrævningsenhed). per_unit = 1 multiplies the
        -- price by the summed count (users, terminals, jobs, apps); 0 charges the price once per billing OU
        -- however many OUs/instances use it. requires_active = 1 charges only an active billing OU: everything but the
        -- import/export jobs, which run whether or not anyone books (an inactive customer's jobs are for us to take down).
        -- once_per_tenant = 1 (ePay, Frisbii): one charge for the whole customer, on its top billing OU, whichever billing
        -- OUs use it — there is only one agreement with the provider.
        DECLARE @feature_rules TABLE (license_key NVARCHAR(100) PRIMARY KEY, per_unit BIT NOT NULL, requires_active BIT NOT NULL,
            once_per_tenant BIT NOT NULL DEFAULT 0);
        INSERT INTO @feature_rules (license_key, per_unit, requires_active) VALUES
            ('AB-EPAY-SAPERA',           0, 1),
            ('AB-FINANS/MODUL/SAPERA',   0, 1),
            ('AB-EAN/SAPERA',            0, 1),
            ('AB-WEBSHOP-SAPERA',        0, 1),
            ('AB-BETALINGSLINK',         0, 1),
            ('AB-DIGITAL/INDBAKKE',      0, 1),
            ('AB-KÆDE-SAPERA',           0, 1),
            ('AB-ECO/SAPERA',            0, 1),
            ('AB-MOBILEPAY-POS/SAPERA',  1, 1),
            ('AB-INDLÆS',                1, 1),
            ('AB-API/SAPERA',            1, 1),
            ('AB-LEV-UD-1/SAPERA',       1, 0),
            ('AB-MOBILE/APP/U/O/SAPERA', 1, 1),
            ('AB-MOBIL-APP-ORDRE',       1, 1),
            ('AB-SAPERA BI',             0, 1),
            ('AB-DIGITAL/INDBAKKE/AKTIV', 0, 1),
            ('AB-BANKAFSTEM./VIA/AIIA',  0, 1),
            ('AB-SMTP',                  0, 1),
            ('AB-LEJ/ABON.STY-SAPERA',   0, 1),
            ('AB-BILLWERK/FRISBII',      0, 1),
            ('AB-ELEKTRONISKE/HYLDEFOR', 0, 1),
            ('AB-LOVPLIGTIGEFTERSYN',    0, 1);
        UPDATE @feature_rules SET once_per_tenant = 1 WHERE license_key IN ('AB-EPAY-SAPERA', 'AB-BILLWERK/FRISBII');

        -- Every OU-level signal resolved to the billing OU that governs it (stg_billing_ou.billing_ou_id).
        -- Carrying the billing OU through explicitly replaces the former join-back on display name, which
        -- fanned out when two OUs in a tenant shared a name.
        IF OBJECT_ID('tempdb..#ou_billing') IS NOT NULL DROP TABLE #ou_billing;
        SELECT ou.platform, ou.tenant_name, ou.organizational_unit_id,
            bill.organizational_unit_id AS billing_ou_id, bill.organizational_unit_display_name AS billing_ou_display_name,
            bill.organizational_identifier, bill.is_active AS billing_is_active
        INTO #ou_billing
        FROM dbo.stg_billing_ou ou
        INNER JOIN dbo.stg_billing_ou bill
            ON bill.platform = ou.platform AND bill.tenant_name = ou.tenant_name AND bill.organizational_unit_id = ou.billing_ou_id
        WHERE ISNULL(ou.is_disabled,0) = 0 AND ISNULL(bill.is_disabled,0) = 0;

        -- Each tenant's top billing OU: the primary one, active first, then the lowest OU id. Carries the once-per-tenant
        -- features (and their evidence).
        IF OBJECT_ID('tempdb..#tenant_top_billing_ou') IS NOT NULL DROP TABLE #tenant_top_billing_ou;
        SELECT platform, tenant_name, organizational_unit_id AS billing_ou_id, organizational_unit_display_name AS billing_ou_display_name,
            organizational_identifier
        INTO #tenant_top_billing_ou
        FROM (
            SELECT bo.*, ROW_NUMBER() OVER (PARTITION BY bo.platform, bo.tenant_name
                ORDER BY ISNULL(bo.is_primary_billing_ou, 0) DESC, ISNULL(bo.is_active, 0) DESC, bo.organizational_unit_id) AS rn
            FROM dbo.stg_billing_ou bo
            WHERE bo.is_billing_ou = 1 AND ISNULL(bo.is_disabled, 0) = 0
        ) ranked
        WHERE rn = 1;

        -- Storage per customer (tenant): its databases and its files on disk, each platform's latest weekly measurement
        -- (InternalTenantStorageAction / tools\TenantStorage), less the images it has uploaded more than once. Empty until
        -- the measurements exist; the rule then charges nothing.
        IF OBJECT_ID('tempdb..#storage') IS NOT NULL DROP TABLE #storage;
        CREATE TABLE #storage (platform VARCHAR(50) NOT NULL, tenant_name VARCHAR(255) NOT NULL,
            database_gb DECIMAL(18,2) NOT NULL DEFAULT 0, media_gb DECIMAL(18,2) NOT NULL DEFAULT 0,
            other_files_gb DECIMAL(18,2) NOT NULL DEFAULT 0, duplicates_gb DECIMAL(18,2) NOT NULL DEFAULT 0);
        IF OBJECT_ID('dbo.storage_tenant_db', 'U') IS NOT NULL
            INSERT INTO #storage (platform, tenant_name, database_gb)
            SELECT d.platform, d.tenant, SUM(d.reserved_mb) / 1024.0
            FROM dbo.storage_tenant_db d
            INNER JOIN (SELECT platform, MAX(measured_at) AS measured_at FROM dbo.storage_tenant_db GROUP BY platform) l
                ON l.platform = d.platform AND l.measured_at = d.measured_at
            WHERE d.tenant IS NOT NULL
            GROUP BY d.platform, d.tenant;
        IF OBJECT_ID('dbo.storage_tenant_files', 'U') IS NOT NULL
            MERGE #storage AS s
            USING (
                SELECT f.platform, f.tenant,
                    SUM(CASE WHEN f.module = 'Media' THEN f.bytes ELSE 0 END) / 1073741824.0 AS media_gb,
                    SUM(CASE WHEN f.module <> 'Media' THEN f.bytes ELSE 0 END) / 1073741824.0 AS other_gb
                FROM dbo.storage_tenant_files f
                INNER JOIN (SELECT platform, MAX(measured_at) AS measured_at FROM dbo.storage_tenant_files GROUP BY platform) l
                    ON l.platform = f.platform AND l.measured_at = f.measured_at
                GROUP BY f.platform, f.tenant
            ) AS f ON s.platform = f.platform AND s.tenant_name = f.tenant
            WHEN MATCHED THEN UPDATE SET media_gb = f.media_gb, other_files_gb = f.other_gb
            WHEN NOT MATCHED THEN INSERT (platform, tenant_name, media_gb, other_files_gb) VALUES (f.platform, f.tenant, f.media_gb, f.other_gb);
        UPDATE s SET duplicates_gb = CASE WHEN dup.gb > s.media_gb THEN s.media_gb ELSE dup.gb END
        FROM #storage s
        INNER JOIN (SELECT platform, tenant_name, SUM([count]) / 1024.0 AS gb FROM dbo.stg_feature
                    WHERE feature = 'INFO/MEDIA-DUP-MB' GROUP BY platform, tenant_name) dup
            ON dup.platform = s.platform AND dup.tenant_name = s.tenant_name;

        IF OBJECT_ID('tempdb..#feature_per_billing_ou') IS NOT NULL DROP TABLE #feature_per_billing_ou;
        SELECT ob.platform, ob.tenant_name, ob.billing_ou_id, ob.billing_ou_display_name, ob.organizational_identifier,
            ob.billing_is_active, f.feature, SUM(f.[count]) AS [count]
        INTO #feature_per_billing_ou
        FROM dbo.stg_feature f
        INNER JOIN #ou_billing ob
            ON ob.platform = f.platform AND ob.tenant_name = f.tenant_name AND ob.organizational_unit_id = f.organizational_unit_id
        GROUP BY ob.platform, ob.tenant_name, ob.billing_ou_id, ob.billing_ou_display_name, ob.organizational_identifier,
            ob.billing_is_active, f.feature;

        IF OBJECT_ID('tempdb..#unioned_features') IS NOT NULL DROP TABLE #unioned_features;

        SELECT
            e.platform, e.tenant_name,
            e.organizational_unit_display_name,
            ISNULL(e.billing_ou_display_name, 'Ukendt') AS billing_ou_display_name,
            e.billing_ou_id,
            e.license_key,
            ISNULL(e.organizational_identifier, 'Ukendt') AS organizational_identifier,
            e.quantity, e.price AS calculated_amount,
            -- What the rules give beyond calculated_amount for users, admin users and extra stock agreed free (lic_ou_override):
            -- an agreed discount, not a change of the rules, so the app shows the rules' amount and the free part next to it.
            e.free AS free_amount
        INTO #unioned_features
        FROM (
            -- Users (tier pricing by distinct user count per billing OU), less any users agreed free for the billing OU
            -- (lic_ou_override.extra_free_users — e.g. a shared adm or till login the customer is not to pay for). The tier
            -- is the paid count's; all users free keeps the line (at 0) under the tier of all users.
            SELECT uc.platform, uc.tenant_name, uc.billing_ou_display_name AS organizational_unit_display_name, uc.billing_ou_display_name,
                uc.billing_ou_id, uc.organizational_identifier,
                CASE WHEN tier.n BETWEEN 1 AND 2 THEN 'AB-GRUND-MODUL/1-2'
                     WHEN tier.n BETWEEN 3 AND 5 THEN 'AB-GRUND-MODUL/3-5'
                     WHEN tier.n BETWEEN 6 AND 10 THEN 'AB-GRUND-MODUL/6-10'
                     WHEN tier.n BETWEEN 11 AND 15 THEN 'AB-GRUND-MODUL/11-15'
                     WHEN tier.n BETWEEN 16 AND 20 THEN 'AB-GRUND-MODUL/16-20'
                     WHEN tier.n > 20 THEN 'AB-GRUND-MODUL/PR./BRUGE' END AS license_key,
                paid.n AS quantity,
                paid.price,
                all_users.price - paid.price AS free
            FROM (
                SELECT ob.platform, ob.tenant_name, ob.billing_ou_id, ob.billing_ou_display_name,
                    MIN(ob.organizational_identifier) AS organizational_identifier,
                    COUNT(DISTINCT u.user_name) AS AllUsers, ISNULL(MAX(extra.extra_free_users), 0) AS FreeUsers
                FROM dbo.stg_user u
                INNER JOIN #ou_billing ob ON u.platform = ob.platform AND u.tenant_name = ob.tenant_name AND u.organizational_unit_id = ob.organizational_unit_id
                LEFT JOIN dbo.lic_ou_override extra
                    ON extra.platform = ob.platform AND extra.tenant = ob.tenant_name AND extra.organizational_unit_id = ob.billing_ou_id
                GROUP BY ob.platform, ob.tenant_name, ob.billing_ou_id, ob.billing_ou_display_name
            ) uc
            CROSS APPLY (SELECT IIF(uc.AllUsers > uc.FreeUsers, uc.AllUsers - uc.FreeUsers, 0) AS n) paid_count
            CROSS APPLY (SELECT IIF(paid_count.n > 0, paid_count.n, uc.AllUsers) AS n) tier
            CROSS APPLY (
                SELECT paid_count.n AS n,
                    CASE WHEN paid_count.n BETWEEN 1 AND 2 THEN @price_basemodule_1_2_users
                         WHEN paid_count.n BETWEEN 3 AND 5 THEN @price_basemodule_3_5_users
                         WHEN paid_count.n BETWEEN 6 AND 10 THEN @price_basemodule_6_10_users
                         WHEN paid_count.n BETWEEN 11 AND 15 THEN @price_basemodule_11_15_users
                         WHEN paid_count.n BETWEEN 16 AND 20 THEN @price_basemodule_16_20_users
                         WHEN paid_count.n > 20 THEN @price_basemodule_16_20_users + (paid_count.n - 20) * @price_additional_users
                         ELSE 0 END AS price
            ) paid
            CROSS APPLY (
                SELECT CASE WHEN uc.AllUsers BETWEEN 1 AND 2 THEN @price_basemodule_1_2_users
                            WHEN uc.AllUsers BETWEEN 3 AND 5 THEN @price_basemodule_3_5_users
                            WHEN uc.AllUsers BETWEEN 6 AND 10 THEN @price_basemodule_6_10_users
                            WHEN uc.AllUsers BETWEEN 11 AND 15 THEN @price_basemodule_11_15_users
                            WHEN uc.AllUsers BETWEEN 16 AND 20 THEN @price_basemodule_16_20_users
                            WHEN uc.AllUsers > 20 THEN @price_basemodule_16_20_users + (uc.AllUsers - 20) * @price_additional_users
                            ELSE 0 END AS price
            ) all_users
            WHERE uc.AllUsers > 0

            UNION ALL
            -- Standard sales order (one per active billing OU)
            SELECT platform, tenant_name, organizational_unit_display_name, organizational_unit_display_name, organizational_unit_id, organizational_identifier,
                'AB-POS-STANDARD', 1, @price_std_salesorder, 0
            FROM dbo.stg_billing_ou WHERE is_billing_ou = 1 AND ISNULL(is_disabled,0)=0 AND is_active = 1

            UNION ALL
            -- Admin users above the first 3 per billing OU, counted on the OUs where they did the admin work
            -- (a user active in two billing OUs counts in both). Admin work in holding OUs is not charged.
            -- The free number is 3, plus any extra agreed for the billing OU (lic_ou_override.extra_free_adm_users).
            SELECT au.platform, au.tenant_name, au.billing_ou_display_name, au.billing_ou_display_name, au.billing_ou_id, au.organizational_identifier,
                'AB-ADM./UDOVER/3/BRUGERE',
                paid.n, paid.n * @price_adm_users, (au.AdmUserCount - 3 - paid.n) * @price_adm_users
            FROM (
                SELECT ob.platform, ob.tenant_name, ob.billing_ou_id, ob.billing_ou_display_name,
                    MIN(ob.organizational_identifier) AS organizational_identifier, COUNT(DISTINCT a.user_name) AS AdmUserCount
                FROM dbo.stg_adm_user a
                INNER JOIN dbo.stg_billing_ou bo ON a.platform = bo.platform AND a.tenant_name = bo.tenant_name AND a.organizational_unit_id = bo.organizational_unit_id
                INNER JOIN #ou_billing ob ON ob.platform = bo.platform AND ob.tenant_name = bo.tenant_name AND ob.organizational_unit_id = bo.organizational_unit_id
                WHERE ISNULL(bo.is_holding_ou,0) = 0
                GROUP BY ob.platform, ob.tenant_name, ob.billing_ou_id, ob.billing_ou_display_name
            ) au
            LEFT JOIN dbo.lic_ou_override extra
                ON extra.platform = au.platform AND extra.tenant = au.tenant_name AND extra.organizational_unit_id = au.billing_ou_id
            CROSS APPLY (SELECT IIF(au.AdmUserCount > 3 + ISNULL(extra.extra_free_adm_users, 0),
                                    au.AdmUserCount - 3 - ISNULL(extra.extra_free_adm_users, 0), 0) AS n) paid
            WHERE au.AdmUserCount > 3

            UNION ALL
            -- Advanced sales order: once per active billing OU that has any qualifying OU
            SELECT DISTINCT ob.platform, ob.tenant_name, ob.billing_ou_display_name, ob.billing_ou_display_name, ob.billing_ou_id, ob.organizational_identifier,
                'AB-POS-AVANCERET', 1, @price_adv_salesorder, 0
            FROM dbo.stg_adv_salesorder a
            INNER JOIN #ou_billing ob ON a.platform = ob.platform AND a.tenant_name = ob.tenant_name AND a.organizational_unit_id = ob.organizational_unit_id
            WHERE ob.billing_is_active = 1

            UNION ALL
            -- Feature-priced lines per billing OU (see @feature_rules)
            SELECT fb.platform, fb.tenant_name, fb.billing_ou_display_name, fb.billing_ou_display_name, fb.billing_ou_id, fb.organizational_identifier,
                fb.feature,
                IIF(r.per_unit = 1, fb.[count], 1),
                p.monthly_price_ex_vat * IIF(r.per_unit = 1, fb.[count], 1), 0
            FROM #feature_per_billing_ou fb
            INNER JOIN @feature_rules r ON r.license_key = fb.feature
            INNER JOIN dbo.stg_price p ON p.license_key = fb.feature
            WHERE fb.[count] > 0 AND (r.requires_active = 0 OR fb.billing_is_active = 1) AND r.once_per_tenant = 0
              -- The smart (AI) inbox replaces the plain one on the same billing OU.
              AND NOT (fb.feature = 'AB-DIGITAL/INDBAKKE'
                       AND EXISTS (SELECT 1 FROM #feature_per_billing_ou smart
                                   WHERE smart.platform = fb.platform AND smart.tenant_name = fb.tenant_name
                                     AND smart.billing_ou_id = fb.billing_ou_id AND smart.feature = 'AB-DIGITAL/INDBAKKE/AKTIV'))

            UNION ALL
            -- Once-per-tenant features (ePay, Frisbii): one line on the tenant's top billing OU when any billing OU uses it
            SELECT top_ou.platform, top_ou.tenant_name, top_ou.billing_ou_display_name, top_ou.billing_ou_display_name, top_ou.billing_ou_id,
                top_ou.organizational_identifier, used.feature, 1, p.monthly_price_ex_vat, 0
            FROM (
                SELECT DISTINCT fb.platform, fb.tenant_name, fb.feature
                FROM #feature_per_billing_ou fb
                INNER JOIN @feature_rules r ON r.license_key = fb.feature
                WHERE r.once_per_tenant = 1 AND fb.[count] > 0 AND (r.requires_active = 0 OR fb.billing_is_active = 1)
            ) used
            INNER JOIN #tenant_top_billing_ou top_ou ON top_ou.platform = used.platform AND top_ou.tenant_name = used.tenant_name
            INNER JOIN dbo.stg_price p ON p.license_key = used.feature

            UNION ALL
            -- Automatic invoice reading: the first 3 senders per billing OU at one price, each one beyond at its own
            SELECT fb.platform, fb.tenant_name, fb.billing_ou_display_name, fb.billing_ou_display_name, fb.billing_ou_id, fb.organizational_identifier,
                'AB-INDLÆSNING/3LEV', 1, @price_di_auto_first3, 0
            FROM #feature_per_billing_ou fb
            WHERE fb.feature = 'AB-INDLÆSNING/3LEV' AND fb.[count] > 0 AND fb.billing_is_active = 1

            UNION ALL
            SELECT fb.platform, fb.tenant_name, fb.billing_ou_display_name, fb.billing_ou_display_name, fb.billing_ou_id, fb.organizational_identifier,
                'AB-INDLÆSNING/PR./LEV.', fb.[count] - 3, (fb.[count] - 3) * @price_di_auto_additional, 0
            FROM #feature_per_billing_ou fb
            WHERE fb.feature = 'AB-INDLÆSNING/3LEV' AND fb.[count] > 3 AND fb.billing_is_active = 1

            UNION ALL
            -- Extra stock: OUs used as a stock OU (non-holding) in a billing OU, beyond the first, which is free — whether
            -- that first one is the billing OU itself or another OU. Only an active billing OU pays for it, and only for
            -- stock OUs in use: postings or stock movements on the OU in the last 3 months (a service van posts nothing but
            -- its stock moves). A dormant OU (e.g. a former billing OU demoted into another one) is not counted, nor is a
            -- stock OU that is neither under the billing OU in the tree nor of its company (CVR): another company's OU only
            -- falls to the billing OU because it has no billing OU of its own (shopgamma: Cykler, gone bankrupt, next to Sport).
            -- Extra stock units agreed free for the billing OU (lic_ou_override.extra_free_stock_ous) are subtracted.
            SELECT platform, tenant_name, billing_ou_display_name, billing_ou_display_name, billing_ou_id, organizational_identifier,
                'AB-EKSTRA-LAGER', paid.n, @price_additional_stock * paid.n, @price_additional_stock * (all_extra - paid.n)
            FROM (
                SELECT ob.platform, ob.tenant_name, ob.billing_ou_display_name, ob.billing_ou_id, ob.organizational_identifier,
                    COUNT(DISTINCT bo.organizational_unit_id) - 1 AS all_extra, ISNULL(MAX(free.extra_free_stock_ous), 0) AS free_extra
                FROM dbo.stg_billing_ou bo
                INNER JOIN #ou_billing ob ON ob.platform = bo.platform AND ob.tenant_name = bo.tenant_name AND ob.organizational_unit_id = bo.organizational_unit_id
                LEFT JOIN dbo.lic_ou_override free
                    ON free.platform = ob.platform AND free.tenant = ob.tenant_name AND free.organizational_unit_id = ob.billing_ou_id
                WHERE bo.is_stock_ou = 1 AND ISNULL(bo.is_holding_ou,0)=0 AND ob.billing_is_active = 1
                  AND (bo.is_active = 1 OR bo.has_stock_activity = 1)
                  AND (bo.ancestor_ids LIKE '%,' + CAST(ob.billing_ou_id AS VARCHAR(12)) + ',%'
                       OR ISNULL(bo.organizational_identifier, ob.organizational_identifier) = ob.organizational_identifier)
                GROUP BY ob.platform, ob.tenant_name, ob.billing_ou_id, ob.billing_ou_display_name, ob.organizational_identifier
            ) stock
            CROSS APPLY (SELECT IIF(all_extra > free_extra, all_extra - free_extra, 0) AS n) paid
            WHERE all_extra > 0

            UNION ALL
            -- Storage: once per customer on its top billing OU, per started 50 GB above the 50 GB included; only a customer
            -- with an active billing OU (like every rule but the import/export jobs).
            SELECT top_ou.platform, top_ou.tenant_name, top_ou.billing_ou_display_name, top_ou.billing_ou_display_name, top_ou.billing_ou_id,
                top_ou.organizational_identifier, 'AB-PLADS', blocks.n, @price_storage * blocks.n, 0
            FROM #storage s
            INNER JOIN #tenant_top_billing_ou top_ou ON top_ou.platform = s.platform AND top_ou.tenant_name = s.tenant_name
            CROSS APPLY (SELECT CAST(CEILING((s.database_gb + s.media_gb + s.other_files_gb - s.duplicates_gb - @storage_included_gb) / @storage_block_gb) AS INT) AS n) blocks
            WHERE s.database_gb + s.media_gb + s.other_files_gb - s.duplicates_gb > @storage_included_gb
              AND EXISTS (SELECT 1 FROM #ou_billing ob WHERE ob.platform = s.platform AND ob.tenant_name = s.tenant_name AND ob.billing_is_active = 1)
        ) e
        WHERE e.license_key IS NOT NULL;

        -- Central fact = calculated lines (no invoice) UNION invoiced lines (no calculation), grouped.
        TRUNCATE TABLE dbo.lic_fact_license_line;
        INSERT INTO dbo.lic_fact_license_line (tenant_key, platform, tenant, organizational_unit_names, billing_ou_display_name,
            license_key, organizational_identifier, quantity, calculated_amount, invoice_identifier, invoiced_amount_wo_vat, synced_at)
        SELECT li.platform + '|' + li.tenant, li.platform, li.tenant,
            CASE WHEN NULLIF(ISNULL(li.invoice_identifier, ''), '') <> '' THEN li.billing_ou_display_name
                 ELSE STRING_AGG(CAST(li.organizational_unit_display_name AS NVARCHAR(MAX)), ',') END AS organizational_unit_names,
            li.billing_ou_display_name, li.license_key, ISNULL(li.organizational_identifier, 'Ukendt'),
            SUM(li.quantity), SUM(li.calculated_amount), ISNULL(li.invoice_identifier, ''), SUM(li.invoiced_amount_wo_vat), @synced_at
        FROM (
            SELECT platform, tenant_name AS tenant, organizational_unit_display_name, billing_ou_display_name,
                REPLACE(license_key, '//', '/') AS license_key, organizational_identifier,
                quantity, calculated_amount, '' AS invoice_identifier, CAST(NULL AS DECIMAL(18,2)) AS invoiced_amount_wo_vat
            FROM #unioned_features

            UNION ALL

            SELECT ISNULL(bo.platform, 'Ukendt'), ISNULL(bo.tenant_name, 'Ukendt'), bo.organizational_unit_display_name,
                ISNULL(bo.organizational_unit_display_name, 'Ukendt'),
                REPLACE(inv.license_key, '//', '/'), bo.organizational_identifier,
                0, 0, inv.invoice_identifier, inv.invoiced_amount_wo_vat
            FROM dbo.stg_invoice inv
            -- Match each invoice to exactly ONE primary billing OU. A CVR can be the primary billing CVR of
            -- more than one OU (e.g. when one tenant is invoiced under another's CVR via OpkraevesCVR); a plain
            -- LEFT JOIN fans out and double-counts the invoice. OUTER APPLY TOP 1 picks one deterministically,
            -- preferring the OU whose OWN CVR is the invoice CVR over an OpkraevesCVR-override match.
            OUTER APPLY (
                SELECT TOP 1 b.platform, b.tenant_name, b.organizational_unit_display_name, b.organizational_identifier
                FROM dbo.stg_billing_ou b
                WHERE b.is_primary_billing_ou = 1
                  AND (b.organizational_identifier = inv.organizational_identifier
                       OR b.billing_organizational_identifier = inv.organizational_identifier)
                ORDER BY CASE WHEN b.organizational_identifier = inv.organizational_identifier THEN 0 ELSE 1 END,
                         b.organizational_unit_id
            ) bo
        ) li
        WHERE (li.calculated_amount <> 0 OR li.invoiced_amount_wo_vat <> 0)
        GROUP BY li.platform, li.tenant, li.billing_ou_display_name, li.license_key,
            ISNULL(li.organizational_identifier, 'Ukendt'), ISNULL(li.invoice_identifier, '');

        -- Rule result per billing OU x license key with the billing OU's id, for the subscription app (which links
        -- subscriptions to billing OUs by id; the central fact above only carries the display name). A line all agreed free
        -- is kept (calculated 0), so the app still sees what the rules give.
        TRUNCATE TABLE dbo.lic_fact_billing_key;
        INSERT INTO dbo.lic_fact_billing_key (tenant_key, platform, tenant, billing_ou_id, billing_ou_display_name, license_key,
            organizational_identifier, quantity, calculated_amount, free_amount, synced_at)
        SELECT platform + '|' + tenant_name, platform, tenant_name, billing_ou_id, billing_ou_display_name, REPLACE(license_key, '//', '/'),
            MIN(organizational_identifier), SUM(quantity), SUM(calculated_amount), SUM(free_amount), @synced_at
        FROM #unioned_features
        WHERE calculated_amount <> 0 OR free_amount <> 0
        GROUP BY platform, tenant_name, billing_ou_id, billing_ou_display_name, REPLACE(license_key, '//', '/');

        -- The concrete evidence behind each rule result, for the customer-facing explanation: which users, admin
        -- users, OUs and feature counts the charge rests on. evidence_key = the normalized license key ('Users' for
        -- the base-module tiers), so it lines up with lic_dim_license_key.normalized_key.
        TRUNCATE TABLE dbo.lic_fact_billing_evidence;
        INSERT INTO dbo.lic_fact_billing_evidence (tenant_key, platform, tenant, billing_ou_id, evidence_key,
            organizational_unit_id, organizational_unit_display_name, detail, [count], synced_at)
        -- Users and admin users are counted once per billing OU (COUNT DISTINCT over its OUs), so the evidence lists each
        -- of them once per billing OU, under the billing OU's name: listed per OU, a user active in two OUs of the same
        -- billing OU showed twice, and the second OU looked like a billing OU of its own.
        -- Each user with their latest activity in the billing OU (kind, number and date): the customer sees why the user counts.
        SELECT x.platform + '|' + x.tenant_name, x.platform, x.tenant_name, x.billing_ou_id, 'Users',
            x.billing_ou_id, x.billing_ou_display_name,
            -- A full user added from the full-user work has no date: (fuldbruger: købsfakturaer).
            x.user_name + ISNULL(N' (seneste: ' + x.last_activity + N', ' + CONVERT(VARCHAR(10), x.last_sale_at, 105) + N')',
                                 ISNULL(N' (' + x.last_activity + N')', N'')), 1, @synced_at
        FROM (
            SELECT ob.platform, ob.tenant_name, ob.billing_ou_id, ob.billing_ou_display_name, u.user_name, u.last_activity, u.last_sale_at,
                   ROW_NUMBER() OVER (PARTITION BY ob.platform, ob.tenant_name, ob.billing_ou_id, u.user_name ORDER BY u.last_sale_at DESC) AS rn
            FROM dbo.stg_user u
            INNER JOIN #ou_billing ob ON ob.platform = u.platform AND ob.tenant_name = u.tenant_name AND ob.organizational_unit_id = u.organizational_unit_id
        ) x
        WHERE x.rn = 1

        UNION ALL
        SELECT bo.platform + '|' + bo.tenant_name, bo.platform, bo.tenant_name, bo.organizational_unit_id, 'AB-POS-STANDARD',
            bo.organizational_unit_id, bo.organizational_unit_display_name, 'Aktiv opkrævningsenhed (bogføring de seneste 3 måneder)', 1, @synced_at
        FROM dbo.stg_billing_ou bo
        WHERE bo.is_billing_ou = 1 AND ISNULL(bo.is_disabled, 0) = 0 AND bo.is_active = 1

        UNION ALL
        -- Every active stock OU of an active billing OU that has more than one; the first is free (the explanation says so).
        SELECT ob.platform + '|' + ob.tenant_name, ob.platform, ob.tenant_name, ob.billing_ou_id, 'AB-EKSTRA-LAGER',
            bo.organizational_unit_id, bo.organizational_unit_display_name, N'Lagerenhed', 1, @synced_at
        FROM dbo.stg_billing_ou bo
        INNER JOIN #ou_billing ob ON ob.platform = bo.platform AND ob.tenant_name = bo.tenant_name AND ob.organizational_unit_id = bo.organizational_unit_id
        WHERE bo.is_stock_ou = 1 AND ISNULL(bo.is_holding_ou, 0) = 0 AND ob.billing_is_active = 1
          AND (bo.is_active = 1 OR bo.has_stock_activity = 1)
          AND (bo.ancestor_ids LIKE '%,' + CAST(ob.billing_ou_id AS VARCHAR(12)) + ',%'
                       OR ISNULL(bo.organizational_identifier, ob.organizational_identifier) = ob.organizational_identifier)
          AND (SELECT COUNT(*) FROM dbo.stg_billing_ou s
               INNER JOIN #ou_billing so ON so.platform = s.platform AND so.tenant_name = s.tenant_name AND so.organizational_unit_id = s.organizational_unit_id
               WHERE s.platform = bo.platform AND s.tenant_name = bo.tenant_name AND so.billing_ou_id = ob.billing_ou_id
                 AND s.is_stock_ou = 1 AND ISNULL(s.is_holding_ou, 0) = 0 AND (s.is_active = 1 OR s.has_stock_activity = 1)
                 AND (s.ancestor_ids LIKE '%,' + CAST(so.billing_ou_id AS VARCHAR(12)) + ',%'
                      OR ISNULL(s.organizational_identifier, so.organizational_identifier) = so.organizational_identifier)) > 1

        UNION ALL
        -- Storage: what it is made of, on the top billing OU (e.g. Mediearkiv: 119,7 GB; count is whole GB).
        SELECT top_ou.platform + '|' + top_ou.tenant_name, top_ou.platform, top_ou.tenant_name, top_ou.billing_ou_id, 'AB-PLADS',
            top_ou.billing_ou_id, top_ou.billing_ou_display_name, part.detail + N': ' + FORMAT(part.gb, 'N1', 'da-DK') + N' GB', CAST(ROUND(part.gb, 0) AS INT), @synced_at
        FROM #storage s
        INNER JOIN #tenant_top_billing_ou top_ou ON top_ou.platform = s.platform AND top_ou.tenant_name = s.tenant_name
        CROSS APPLY (VALUES (1, N'Database', s.database_gb), (2, N'Mediearkiv', s.media_gb), (3, N'Andre filer (mails, rapporter …)', s.other_files_gb),
                            (4, N'Dubletter i mediearkivet (tæller ikke)', -s.duplicates_gb), (5, N'Inkluderet', -@storage_included_gb)) part(sort, detail, gb)
        WHERE s.database_gb + s.media_gb + s.other_files_gb - s.duplicates_gb > @storage_included_gb
          AND (part.gb <> 0 OR part.sort = 5)

        UNION ALL
        -- ePay and Frisbii are charged once, on the top billing OU, so their evidence goes there too.
        SELECT ob.platform + '|' + ob.tenant_name, ob.platform, ob.tenant_name,
            CASE WHEN f.feature IN ('AB-EPAY-SAPERA', 'AB-BILLWERK/FRISBII') THEN ISNULL(top_ou.billing_ou_id, ob.billing_ou_id) ELSE ob.billing_ou_id END,
            f.feature,
            ou.organizational_unit_id, ou.organizational_unit_display_name, NULL, f.[count], @synced_at
        FROM dbo.stg_feature f
        INNER JOIN #ou_billing ob ON ob.platform = f.platform AND ob.tenant_name = f.tenant_name AND ob.organizational_unit_id = f.organizational_unit_id
        INNER JOIN dbo.stg_billing_ou ou ON ou.platform = f.platform AND ou.tenant_name = f.tenant_name AND ou.organizational_unit_id = f.organizational_unit_id
        LEFT JOIN #tenant_top_billing_ou top_ou ON top_ou.platform = f.platform AND top_ou.tenant_name = f.tenant_name
        -- Plain counts only where the feature has no named details (EAN, payment link, chain, e-conomic, ePay …).
        WHERE NOT EXISTS (SELECT 1 FROM dbo.stg_feature_detail d
                          WHERE d.platform = f.platform AND d.tenant_name = f.tenant_name AND d.feature = f.feature)

        UNION ALL
        SELECT ob.platform + '|' + ob.tenant_name, ob.platform, ob.tenant_name,
            CASE WHEN d.feature IN ('AB-EPAY-SAPERA', 'AB-BILLWERK/FRISBII') THEN ISNULL(top_ou.billing_ou_id, ob.billing_ou_id) ELSE ob.billing_ou_id END,
            d.feature,
            ou.organizational_unit_id, ou.organizational_unit_display_name, d.detail, 1, @synced_at
        FROM dbo.stg_feature_detail d
        INNER JOIN #ou_billing ob ON ob.platform = d.platform AND ob.tenant_name = d.tenant_name AND ob.organizational_unit_id = d.organizational_unit_id
        INNER JOIN dbo.stg_billing_ou ou ON ou.platform = d.platform AND ou.tenant_name = d.tenant_name AND ou.organizational_unit_id = d.organizational_unit_id
        LEFT JOIN #tenant_top_billing_ou top_ou ON top_ou.platform = d.platform AND top_ou.tenant_name = d.tenant_name
        ;

        -- What makes a billing OU advanced, once per billing OU: each function with its count over the billing OU's OUs,
        -- and each user with My Day access (listed once, although My Day counts for every OU).
        INSERT INTO dbo.lic_fact_billing_evidence (tenant_key, platform, tenant, billing_ou_id, evidence_key,
            organizational_unit_id, organizational_unit_display_name, detail, note, [count], synced_at)
        SELECT ob.platform + '|' + ob.tenant_name, ob.platform, ob.tenant_name, ob.billing_ou_id, 'AB-POS-AVANCERET',
            ob.billing_ou_id, ob.billing_ou_display_name,
            CASE a.reason
                WHEN 'so_action_codes'      THEN N'Forkoder på salgsordrelinjer'
                WHEN 'so_line_states'       THEN N'Linjetilstande på salgsordrer'
                WHEN 'invoice_action_codes' THEN N'Forkoder på fakturalinjer'
                WHEN 'so_signatures'        THEN N'Underskrift på salgsordrer'
                ELSE N'Avancerede salgsordrefunktioner' END,
            CONCAT(SUM(ISNULL(a.reason_count, 0)),
                CASE a.reason
                    WHEN 'invoice_action_codes' THEN N' fakturaer'
                    ELSE N' salgsordrer' END,
                N' de seneste 3 måneder'),
            1, @synced_at
        FROM dbo.stg_adv_salesorder a
        INNER JOIN #ou_billing ob ON ob.platform = a.platform AND ob.tenant_name = a.tenant_name AND ob.organizational_unit_id = a.organizational_unit_id
        WHERE ISNULL(a.reason, '') <> 'my_day'
        GROUP BY ob.platform, ob.tenant_name, ob.billing_ou_id, ob.billing_ou_display_name, a.reason

        UNION ALL
        SELECT DISTINCT ob.platform + '|' + ob.tenant_name, ob.platform, ob.tenant_name, ob.billing_ou_id, 'AB-POS-AVANCERET',
            ob.billing_ou_id, ob.billing_ou_display_name, N'Adgang til Min Dag', a.user_name, 1, @synced_at
        FROM dbo.stg_adv_salesorder a
        INNER JOIN #ou_billing ob ON ob.platform = a.platform AND ob.tenant_name = a.tenant_name AND ob.organizational_unit_id = a.organizational_unit_id
        WHERE a.reason = 'my_day';

        -- Admin users once per billing OU, with what each of them did there (the note), since that is what customers
        -- tend to question: e.g. '12 købsfakturaer, 3 manuelle bilag'.
        WITH adm_activity AS (
            SELECT ob.platform, ob.tenant_name, ob.billing_ou_id, ob.billing_ou_display_name, a.user_name, a.activity,
                SUM(ISNULL(a.activity_count, 0)) AS activity_count
            FROM dbo.stg_adm_user a
            INNER JOIN dbo.stg_billing_ou ou ON ou.platform = a.platform AND ou.tenant_name = a.tenant_name AND ou.organizational_unit_id = a.organizational_unit_id
            INNER JOIN #ou_billing ob ON ob.platform = ou.platform AND ob.tenant_name = ou.tenant_name AND ob.organizational_unit_id = ou.organizational_unit_id
            WHERE ISNULL(ou.is_holding_ou, 0) = 0
            GROUP BY ob.platform, ob.tenant_name, ob.billing_ou_id, ob.billing_ou_display_name, a.user_name, a.activity
        )
        INSERT INTO dbo.lic_fact_billing_evidence (tenant_key, platform, tenant, billing_ou_id, evidence_key,
            organizational_unit_id, organizational_unit_display_name, detail, note, [count], synced_at)
        SELECT platform + '|' + tenant_name, platform, tenant_name, billing_ou_id, 'AB-ADM./UDOVER/3/BRUGERE',
            billing_ou_id, billing_ou_display_name, user_name,
            STRING_AGG(CASE WHEN activity IS NULL THEN NULL
                            ELSE CONCAT(activity_count, CASE activity WHEN 'purchase_invoices' THEN N' købsfakturaer'
                                                                      WHEN 'purchase_orders' THEN N' indkøbsordrer'
                                                                      WHEN 'purchase_deliveries' THEN N' modtagelser'
                                                                      ELSE N' manuelle bilag' END) END, N', ')
                WITHIN GROUP (ORDER BY activity DESC),
            1, @synced_at
        FROM adm_activity
        GROUP BY platform, tenant_name, billing_ou_id, billing_ou_display_name, user_name;
        IF OBJECT_ID('tempdb..#unioned_features') IS NOT NULL DROP TABLE #unioned_features;
        IF OBJECT_ID('tempdb..#feature_per_billing_ou') IS NOT NULL DROP TABLE #feature_per_billing_ou;
        IF OBJECT_ID('tempdb..#ou_billing') IS NOT NULL DROP TABLE #ou_billing;
        IF OBJECT_ID('tempdb..#tenant_top_billing_ou') IS NOT NULL DROP TABLE #tenant_top_billing_ou;
        """;

    /// <summary>
    /// Rebuilds stg_next_subscription from the active subscription lines that have a
    /// months_per_period, with one row per (organizational identifier, product). Quantities are
    /// divided by months_per_period before summing, so 12 items on a 12-month period count as 1.
    /// The amounts are summed as stored. discount_amount is the summed gap between the amount
    /// without discount and the amount. BuildFactNextSubscription does the same grouping per tenant
    /// from the mapped lines instead.
    /// </summary>
    public const string BuildStgNextSubscription = """

        TRUNCATE TABLE dbo.stg_next_subscription;
        INSERT INTO dbo.stg_next_subscription (organizational_identifier, product_identifier, quantity, effective_quantity,
            monthly_amount_ex_vat, monthly_amount_ex_vat_wo_discount, discount_amount)
        SELECT organizational_identifier, product_identifier,
            SUM(item_quantity / months_per_period), SUM(effective_quantity / months_per_period),
            SUM(monthly_amount_ex_vat), SUM(monthly_amount_ex_vat_wo_discount),
            SUM(monthly_amount_ex_vat_wo_discount - monthly_amount_ex_vat)
        FROM dbo.stg_cr_subscription_line
        WHERE is_active = 1 AND months_per_period IS NOT NULL
        GROUP BY organizational_identifier, product_identifier;
        """;

    /// <summary>
    /// Maps each subscription line to one primary billing OU. An OU whose own identifier matches
    /// the line's identifier is preferred over a billing-identifier match, and after that the
    /// lowest id wins. A line with no match gets 'Ukendt' for platform and tenant and a NULL OU.
    /// Because the inserts into lic_cr_subscription_line, lic_cr_billwerk_line and lic_cr_sms_line
    /// use * and no column list, those tables' columns must follow the select order. SMS usage from
    /// an OU with no billing_ou_id, or from an unknown OU, falls to the tenant's lowest-id billing
    /// OU. Rows with no parts are dropped.
    /// </summary>
    public const string BuildCrSubscriptionLine = """

        TRUNCATE TABLE dbo.lic_cr_subscription_line;
        INSERT INTO dbo.lic_cr_subscription_line
        SELECT ISNULL(bo.platform, 'Ukendt') + '|' + ISNULL(bo.tenant_name, 'Ukendt'), ISNULL(bo.platform, 'Ukendt'), ISNULL(bo.tenant_name, 'Ukendt'),
            bo.organizational_unit_id, bo.organizational_unit_display_name,
            l.*, @synced_at
        FROM dbo.stg_cr_subscription_line l
        OUTER APPLY (
            SELECT TOP 1 b.platform, b.tenant_name, b.organizational_unit_id, b.organizational_unit_display_name
            FROM dbo.stg_billing_ou b
            WHERE b.is_primary_billing_ou = 1
              AND (b.organizational_identifier = l.organizational_identifier
                   OR b.billing_organizational_identifier = l.organizational_identifier)
            ORDER BY CASE WHEN b.organizational_identifier = l.organizational_identifier THEN 0 ELSE 1 END, b.organizational_unit_id
        ) bo;

        -- Each customer's latest subscription invoice, for the app (joined to the tenant through the subscriptions' actor).
        TRUNCATE TABLE dbo.lic_cr_last_invoice_line;
        INSERT INTO dbo.lic_cr_last_invoice_line (invoice_id, invoice_identifier, invoice_date, actor_id, item_order, item_text,
            product_identifier, quantity, amount_wo_vat, synced_at)
        SELECT invoice_id, invoice_identifier, invoice_date, actor_id, item_order, item_text, product_identifier, quantity, amount_wo_vat, @synced_at
        FROM dbo.stg_cr_last_invoice_line;

        -- Per customer subscription its latest invoice's amount per product, for the app's Op og ned per billing unit.
        TRUNCATE TABLE dbo.lic_cr_subscription_invoice_item;
        INSERT INTO dbo.lic_cr_subscription_invoice_item (customer_subscription_id, invoice_id, product_identifier, amount_wo_vat, synced_at)
        SELECT customer_subscription_id, invoice_id, product_identifier, amount_wo_vat, @synced_at
        FROM dbo.stg_cr_subscription_invoice_item;

        -- The Billwerk invoice line template (item data and accounts), for the app's Billwerk usage invoices.
        TRUNCATE TABLE dbo.lic_cr_billwerk_line;
        INSERT INTO dbo.lic_cr_billwerk_line
        SELECT *, @synced_at FROM dbo.stg_cr_billwerk_line;

        -- Billwerk usage per tenant (previous quarter), for the app's Billwerk-forbrug.
        TRUNCATE TABLE dbo.lic_billwerk_usage;
        INSERT INTO dbo.lic_billwerk_usage (tenant_key, platform, tenant, period_start, invoice_sum_wo_vat, invoice_count, synced_at)
        SELECT platform + '|' + tenant_name, platform, tenant_name, period_start, invoice_sum_wo_vat, invoice_count, @synced_at
        FROM dbo.stg_billwerk_usage;

        -- The SMS invoice line template (item data, accounts, price per part), for the app's SMS usage invoices.
        TRUNCATE TABLE dbo.lic_cr_sms_line;
        INSERT INTO dbo.lic_cr_sms_line
        SELECT *, @synced_at FROM dbo.stg_cr_sms_line;

        -- QUALARA's customers with a CVR, for the app's choice of who an SMS usage invoice goes to.
        TRUNCATE TABLE dbo.lic_cr_customer;
        INSERT INTO dbo.lic_cr_customer (organizational_identifier, customer_id, customer_name, synced_at)
        SELECT organizational_identifier, customer_id, customer_name, @synced_at FROM dbo.stg_cr_customer;

        -- SMS usage per tenant and billing OU (previous quarter), for the app's SMS-forbrug. An SMS sent from an OU the job
        -- does not know (or from no OU) goes to the tenant's first billing OU.
        TRUNCATE TABLE dbo.lic_sms_usage;
        INSERT INTO dbo.lic_sms_usage (tenant_key, platform, tenant, period_start, billing_ou_id, billing_ou_display_name, sms_count, sms_parts, synced_at)
        SELECT u.platform + '|' + u.tenant_name, u.platform, u.tenant_name, u.period_start,
            COALESCE(bo.billing_ou_id, first_bo.organizational_unit_id), COALESCE(bo.billing_ou_display_name, first_bo.organizational_unit_display_name),
            SUM(u.sms_count), SUM(u.sms_parts), @synced_at
        FROM dbo.stg_sms_usage u
        LEFT JOIN dbo.stg_billing_ou bo
            ON bo.platform = u.platform AND bo.tenant_name = u.tenant_name AND bo.organizational_unit_id = u.organizational_unit_id
        OUTER APPLY (
            SELECT TOP 1 f.organizational_unit_id, f.organizational_unit_display_name FROM dbo.stg_billing_ou f
            WHERE f.platform = u.platform AND f.tenant_name = u.tenant_name AND f.is_billing_ou = 1
            ORDER BY f.organizational_unit_id
        ) first_bo
        WHERE u.sms_parts > 0
        GROUP BY u.platform, u.tenant_name, u.period_start, COALESCE(bo.billing_ou_id, first_bo.organizational_unit_id),
            COALESCE(bo.billing_ou_display_name, first_bo.organizational_unit_display_name);

        -- Each customer subscription's latest invoice, for the app's comparison of the latest run with the next.
        TRUNCATE TABLE dbo.lic_cr_subscription_invoice;
        INSERT INTO dbo.lic_cr_subscription_invoice (customer_subscription_id, actor_id, months_per_period, invoice_id, invoice_identifier,
            invoice_date, invoice_amount_wo_vat, covered_months, synced_at)
        SELECT customer_subscription_id, actor_id, months_per_period, invoice_id, invoice_identifier, invoice_date, invoice_amount_wo_vat,
            covered_months, @synced_at
        FROM dbo.stg_cr_subscription_invoice;
        """;

    /// <summary>
    /// Reads lic_cr_subscription_line, so it must run after BuildCrSubscriptionLine. Each line
    /// already has exactly one billing OU, which means no subscription is counted twice. Quantities
    /// become monthly: 6 items on a 3-month period give 2. Lines that found no billing OU are
    /// grouped under the 'Ukendt|Ukendt' tenant_key.
    /// </summary>
    public const string BuildFactNextSubscription = """

        TRUNCATE TABLE dbo.lic_fact_next_subscription;
        INSERT INTO dbo.lic_fact_next_subscription (tenant_key, platform, tenant, billing_ou_display_name, organizational_identifier,
            license_key, quantity, effective_quantity, monthly_amount_ex_vat, monthly_amount_ex_vat_wo_discount, discount_amount, synced_at)
        -- Built from the already-mapped subscription lines (one billing OU per line, TOP 1), not by joining
        -- stg_next_subscription to every primary billing OU of the CVR group — that join fanned out when a CVR
        -- group spanned two tenants and counted those subscriptions twice.
        SELECT l.tenant_key, l.platform, l.tenant, l.billing_ou_display_name, l.organizational_identifier, l.product_identifier,
            SUM(l.item_quantity / l.months_per_period), SUM(l.effective_quantity / l.months_per_period),
            SUM(l.monthly_amount_ex_vat), SUM(l.monthly_amount_ex_vat_wo_discount),
            SUM(l.monthly_amount_ex_vat_wo_discount - l.monthly_amount_ex_vat), @synced_at
        FROM dbo.lic_cr_subscription_line l
        WHERE l.is_active = 1 AND l.months_per_period IS NOT NULL
        GROUP BY l.tenant_key, l.platform, l.tenant, l.billing_ou_display_name, l.organizational_identifier, l.product_identifier;
        """;

    /// <summary>
    /// Writes one row per stg_user row, including the full users that AddFullUsersToUsers added.
    /// The LEFT JOIN keeps a user whose OU is not in stg_billing_ou, with a NULL
    /// billing_ou_display_name. Because is_adm matches on platform, tenant and user name only,
    /// every user added from stg_adm_user gets is_adm 1.
    /// </summary>
    public const string BuildFactUser = """

        TRUNCATE TABLE dbo.lic_fact_user;
        INSERT INTO dbo.lic_fact_user (tenant_key, platform, tenant, organizational_unit_id, billing_ou_display_name, user_name, first_logged_in_at, is_adm, synced_at)
        SELECT u.platform + '|' + u.tenant_name, u.platform, u.tenant_name, u.organizational_unit_id, bo.billing_ou_display_name, u.user_name, u.first_logged_in_at,
            -- stg_adm_user is keyed by the OU of the admin work, not the user's default OU, so match on the user only.
            CASE WHEN EXISTS (SELECT 1 FROM dbo.stg_adm_user a
                              WHERE a.platform = u.platform AND a.tenant_name = u.tenant_name AND a.user_name = u.user_name)
                 THEN 1 ELSE 0 END,
            @synced_at
        FROM dbo.stg_user u
        LEFT JOIN dbo.stg_billing_ou bo ON u.platform = bo.platform AND u.tenant_name = bo.tenant_name AND u.organizational_unit_id = bo.organizational_unit_id;
        """;

    /// <summary>
    /// Reads lic_fact_license_line, so it must run after BuildFactLicenseLine. An 'Ukendt'
    /// identifier there marks an invoice line for which no primary billing OU matched, or whose
    /// matched OU has no identifier. Grouping by invoice_identifier gives one row per invoice,
    /// summed over its license keys, and MAX just returns that invoice's identifier. Calculated
    /// lines can also carry 'Ukendt', but their invoiced amount is NULL, so the &lt;&gt; 0 filter
    /// drops them.
    /// </summary>
    public const string BuildFactUnknownInvoice = """

        TRUNCATE TABLE dbo.lic_fact_unknown_invoice;
        INSERT INTO dbo.lic_fact_unknown_invoice (organizational_identifier, invoice_identifier, invoiced_amount_wo_vat, synced_at)
        SELECT organizational_identifier, MAX(invoice_identifier), SUM(invoiced_amount_wo_vat), @synced_at
        FROM dbo.lic_fact_license_line
        WHERE invoiced_amount_wo_vat <> 0 AND organizational_identifier = 'Ukendt'
        GROUP BY organizational_identifier, invoice_identifier;
        """;

    /// <summary>
    /// Runs last, because it collects the license keys from both lic_fact_license_line and
    /// lic_fact_next_subscription. Each key maps to normalized_key, and license_group gets the same
    /// value. The base-module tiers and 'AB-ADM./1-3/BRUGERE' map to 'Users', which matches the
    /// evidence_key used for users. Older keys map to the key the rules charge; for example,
    /// 'AB-LEV-UD/4-6/SAPERA' becomes 'AB-LEV-UD-1/SAPERA', the job feature that ApplyJobExcludes
    /// recounts. Any other key maps to itself.
    /// </summary>
    public const string BuildDimLicenseKey = """

        TRUNCATE TABLE dbo.lic_dim_license_key;
        WITH keys AS (
            SELECT license_key FROM dbo.lic_fact_license_line
            UNION SELECT license_key FROM dbo.lic_fact_next_subscription WHERE license_key IS NOT NULL
        )
        INSERT INTO dbo.lic_dim_license_key (license_key, normalized_key, license_group, synced_at)
        SELECT k.license_key,
            nk.normalized_key,
            nk.normalized_key AS license_group,
            @synced_at
        FROM (SELECT DISTINCT license_key FROM keys) k
        CROSS APPLY (
            SELECT CASE
                WHEN k.license_key IN ('AB-ADM./1-3/BRUGERE','AB-GRUND-MODUL/1-2','AB-GRUND-MODUL/1-5','AB-GRUND-MODUL/3-5',
                                       'AB-GRUND-MODUL/6-10','AB-GRUND-MODUL/11-15','AB-GRUND-MODUL/16-20','AB-GRUND-MODUL/PR./BRUGE')
                    THEN 'Users'
                WHEN k.license_key IN ('AB-POS/MODUL/SAPERA','AB-ORDRE/MODUL/SAPERA','AB-FINANS/SAPERA/-/DESIGN','AB-SAPERA','AB-SUP/OPD/SAPERA')
                    THEN 'AB-POS-STANDARD'
                WHEN k.license_key IN ('AB-LEV-IND/KCS', 'AB-LEV-UD/2-3/SAPERA', 'AB-LEV-UD/4-6/SAPERA', 'AB-LEV-UD-7-10/SAPERA', 'AB-LEV-UD-1+/SAPERA')
                    THEN 'AB-LEV-UD-1/SAPERA'
                -- Older product numbers for modules the rules measure: without the mapping they are agreed as-is while the
                -- rule proposes the new key as unbilled, which would charge the module twice.
                WHEN k.license_key = 'AB-API' THEN 'AB-API/SAPERA'
                WHEN k.license_key = 'AB-EAN' THEN 'AB-EAN/SAPERA'
                WHEN k.license_key = 'AB-BANKAFSTEM./VIA/AIIA/DESIGN' THEN 'AB-BANKAFSTEM./VIA/AIIA'
                WHEN k.license_key = 'AB-ECONOMIC/INTEGRATION' THEN 'AB-ECO/SAPERA'
                WHEN k.license_key = 'AB-EKSTRA/LAGER' THEN 'AB-EKSTRA-LAGER'
                WHEN k.license_key = 'AB-EPAY/BETALINGSGATEWAY' THEN 'AB-EPAY-SAPERA'
                WHEN k.license_key = 'AB-INDLÆSNING' THEN 'AB-INDLÆSNING/3LEV'
                ELSE k.license_key
            END AS normalized_key
        ) nk;
        """;
}
