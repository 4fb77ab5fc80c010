/*
 * Holds two fixed lists of SQL Server health checks. Each entry is built from a check key, a T-SQL
 * batch and a category label such as Opsætning, Data or Drift. Each batch returns rows with
 * CheckName, OrganizationalUnit, Problem, Prio, two related type/entity pairs and Remark, and the
 * longer batches also add Category, ImpactAmount and FixHint. Tokens wrapped in double
 * underscores, such as __FIFO_ABS__ or __STOCKACCOUNTS_BODY__, are not valid SQL as written and
 * must be replaced with values before a batch runs. Many batches declare the same table variables,
 * so each entry has to run as its own batch.
 */
namespace Qualara.SyncTool.Actions.InternalHealthCheckAction;

internal static partial class HealthCheckSqlTemplates
{
	public static readonly IReadOnlyList<HealthCheckDefinition> All =
	[
		new("StockAccountSetup", """
			declare @stockconsumptionaccounts table (
			    StockOrganizationalUnitId int,
			    ProductCategory           varchar(2000),
			    AccountNumber             int,
			    PRIMARY KEY (StockOrganizationalUnitId, AccountNumber)
			);
			insert into @stockconsumptionaccounts (StockOrganizationalUnitId, ProductCategory, AccountNumber)
			select
			    se.OrganizationalUnitId,
			    substring(
			        stuff((
			            select distinct ',' + cast(pc2.DisplayName as nvarchar(max))
			            from Qualara#Prod03#master#Inventory._s_.StockEntries se2
			            inner join Qualara#Prod03#master#Inventory._s_.Products p2 on p2.Id = se2.Product_Id
			            inner join Qualara#Prod03#master#Inventory._s_.ProductCategories pc2 on p2.CategoryId = pc2.Id
			            inner join Qualara#Prod03#master#Inventory._s_.ProductCategoryPropsRecords pcpr2
			                on pcpr2.ProductCategoryId = pc2.Id
			                and pcpr2.OrganizationalUnitId = se2.OrganizationalUnitId
			                and pcpr2.IsArchived = 0
			            inner join Qualara#Prod03#master#Inventory._s_.ProductCategoryProps pcp2 on pcp2.Id = pcpr2.ItemId
			            where se2.StockDate > dateadd(month, -1, getdate())
			              and se2.OrganizationalUnitId = se.OrganizationalUnitId
			              and pcp2.CostOfSalesAccountNumber = pcp.CostOfSalesAccountNumber
			            for xml path(''), type
			        ).value('.', 'nvarchar(max)'), 1, 1, ''),
			    1, 1000),
			    pcp.CostOfSalesAccountNumber
			from Qualara#Prod03#master#Inventory._s_.StockEntries se
			inner join Qualara#Prod03#master#Inventory._s_.Products p on p.Id = se.Product_Id
			inner join Qualara#Prod03#master#Inventory._s_.ProductCategories pc on p.CategoryId = pc.Id
			inner join Qualara#Prod03#master#Inventory._s_.ProductCategoryPropsRecords pcpr
			    on pcpr.ProductCategoryId = pc.Id
			    and pcpr.OrganizationalUnitId = se.OrganizationalUnitId
			    and pcpr.IsArchived = 0
			inner join Qualara#Prod03#master#Inventory._s_.ProductCategoryProps pcp on pcp.Id = pcpr.ItemId
			where se.StockDate > dateadd(month, -1, getdate())
			  and pcp.IsAutoBookStockAllowed = 1
			  and p.Kind in (1,2,3)
			group by se.OrganizationalUnitId, pcp.CostOfSalesAccountNumber;

			SELECT
			    'VatOnStockConsumptionAccount'                                     AS CheckName,
			    aou.DisplayName                                                    AS OrganizationalUnit,
			    'Moms opsat på aktive vareforbrugskonti'                           AS Problem,
			    5                                                                  AS Prio,
			    'Konto'                                                            AS RelatedType1,
			    CAST(a.Number AS nvarchar(4000))                                   AS RelatedEntity1,
			    'Produktkategori'                                                  AS RelatedType2,
			    sca.ProductCategory                                                AS RelatedEntity2,
			    'Giver kun et problem ved manuelt bogføring på kontoen'            AS Remark
			FROM @stockconsumptionaccounts sca
			INNER JOIN Qualara#Prod03#master#Accounting._s_.OrganizationalUnitMetadataRecordView oumrv
			    ON sca.StockOrganizationalUnitId = oumrv.OrganizationalUnitId
			INNER JOIN Qualara#Prod03#master#Accounting._s_.Accounts a
			    ON sca.AccountNumber = a.Number AND a.MetadataRecordId = oumrv.MetadataRecordId
			INNER JOIN Qualara#Prod03#master#Accounting._s_.FinancialAccounts fa ON fa.Id = a.Id
			INNER JOIN Qualara#Prod03#master#Accounting._s_.VatTypes vt ON fa.VatTypeId = vt.Id
			INNER JOIN (
			    SELECT MetadataRecordId, RootOrganizationalUnitId
			    FROM Qualara#Prod03#master#Accounting._s_.MetadataRecordRootOrganizationalUnitView
			    GROUP BY MetadataRecordId, RootOrganizationalUnitId
			) RootOU ON RootOU.MetadataRecordId = a.MetadataRecordId
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou
			    ON aou.Id = RootOU.RootOrganizationalUnitId
			WHERE vt.Rate <> 0;
			""", "Opsætning"),

		new("ProductInstancePurchasePriceVsStockValue", """
			SELECT
			    'ProductInstancePurchasePriceVsStockValue'                                             AS CheckName,
			    chk.OrganizationalUnit,
			    chk.Warning                                                                            AS Problem,
			    chk.Priority                                                                           AS Prio,
			    'ProductInstance'                                                                      AS RelatedType1,
			    chk.EntityIdentifier                                                                   AS RelatedEntity1,
			    NULL                                                                                   AS RelatedType2,
			    NULL                                                                                   AS RelatedEntity2,
			    chk.Details                                                                            AS Remark
			FROM (
			    SELECT
			        OrganizationalUnit,
			        EntityIdentifier,
			        StockCount,
			        StockValue,
			        NetCostPrice,
			        CASE
			            WHEN StockCount < 0
			                THEN 'Serievare med negativt antal'
			            ELSE 'Forskel på købspris og lagerværdi'
			        END AS Warning,
			        'Kostpris ekskl. moms: ' + FORMAT(NetCostPrice, 'N2', 'da-DK') +
			        ' Lagerværdi: '          + FORMAT(StockValue, 'N2', 'da-DK') +
			        ' Diff: '                + FORMAT(NetCostPrice - StockValue, 'N2', 'da-DK') AS Details,
			        CASE
			            WHEN StockCount < -1 THEN 2
			            WHEN ABS(NetCostPrice - StockValue) < 100  THEN 1
			            WHEN ABS(NetCostPrice - StockValue) < 1000 THEN 2
			            ELSE 3
			        END AS Priority
			    FROM (
			        SELECT
			            OrganizationalUnits.DisplayName AS OrganizationalUnit,
			            ProductInstances.Identifier     AS EntityIdentifier,
			            StockInfo.StockValue,
			            StockInfo.StockCount,
			            -- Net cost price = PersistedCostPrice minus the VAT portion of the (VAT-inclusive)
			            -- purchase price. Only deducted when a non-zero PurchasePriceVatRate is set; otherwise
			            -- PurchasePrice is already net and PersistedCostPrice is used as-is.
			            ISNULL(ProductInstances.PersistedCostPrice, 0)
			                - CASE
			                    WHEN ProductInstances.PurchasePriceVatRate IS NOT NULL
			                         AND ProductInstances.PurchasePriceVatRate <> 0
			                         AND ProductInstances.PurchasePrice IS NOT NULL
			                        THEN ProductInstances.PurchasePrice * ProductInstances.PurchasePriceVatRate
			                             / (100 + ProductInstances.PurchasePriceVatRate)
			                    ELSE 0
			                  END AS NetCostPrice
			        FROM Qualara#Prod03#master#Inventory._s_.ProductInstances
			        CROSS JOIN Qualara#Prod03#master#Inventory._s_.StockSetupMetadataScopeView
			        INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits
			            ON StockSetupMetadataScopeView.OrganizationalUnitId = OrganizationalUnits.Id
			        INNER JOIN (
			            SELECT OrganizationalUnitId, ProductInstance_Id,
			                   SUM(Count * CostPrice) AS StockValue, SUM(Count) AS StockCount
			            FROM Qualara#Prod03#master#Inventory._s_.StockEntries
			            GROUP BY OrganizationalUnitId, ProductInstance_Id
			        ) StockInfo
			            ON StockInfo.ProductInstance_Id = ProductInstances.Id
			            AND StockSetupMetadataScopeView.OrganizationalUnitId = StockInfo.OrganizationalUnitId
			    ) base
			    WHERE base.StockCount < -1
			       OR (base.StockCount > 0
			           AND ABS(base.NetCostPrice - base.StockValue) > __FIFO_ABS__)
			) chk;
			""", "Data"),

		new("ProductsNegativeStock", """
			SELECT
			    'ProductsNegativeStock'                                                       AS CheckName,
			    OrganizationalUnits.DisplayName                                               AS OrganizationalUnit,
			    'Produkt med negativt lagerantal'                                             AS Problem,
			    3                                                                             AS Prio,
			    'Product'                                                                     AS RelatedType1,
			    Products.Identifier                                                           AS RelatedEntity1,
			    NULL                                                                          AS RelatedType2,
			    NULL                                                                          AS RelatedEntity2,
			    'Lagertal: ' + FORMAT(StockInfo.StockCount, 'N2', 'da-DK') +
			    ' Lagerværdi: ' + FORMAT(StockInfo.StockValue, 'N2', 'da-DK')                AS Remark
			FROM Qualara#Prod03#master#Inventory._s_.Products
			CROSS JOIN Qualara#Prod03#master#Inventory._s_.StockSetupMetadataScopeView
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits
			    ON StockSetupMetadataScopeView.OrganizationalUnitId = OrganizationalUnits.Id
			INNER JOIN (
			    SELECT OrganizationalUnitId, Product_Id,
			           SUM(Count * CostPrice) AS StockValue, SUM(Count) AS StockCount
			    FROM Qualara#Prod03#master#Inventory._s_.StockEntries
			    WHERE ProductInstance_Id IS NULL
			    GROUP BY OrganizationalUnitId, Product_Id
			) StockInfo
			    ON StockInfo.Product_Id = Products.Id
			    AND StockSetupMetadataScopeView.OrganizationalUnitId = StockInfo.OrganizationalUnitId
			WHERE StockInfo.StockCount < -__NEG_COUNT__
			  AND ABS(StockInfo.StockValue) > __NEG_VALUE__;
			""", "Data"),

		new("ProductsStockValueVsFifo", """
			;WITH fifo_avail AS (
			    -- Step 1: compute AvailableCount per entry via two window functions (mirrors StockAvailabilityQueryBuilder)
			    SELECT
			        st.Id                  AS StockEntryId,
			        st.StockDate,
			        st.CostPrice,
			        st.Count,
			        st.OrganizationalUnitId,
			        st.Product_Id,
			        st.ProductVariant_Id,
			        st.ProductInstance_Id,
			        -- Positive running count (purchases up to this row) + all negative counts (sales, unbounded)
			        SUM(CASE WHEN st.Count >= 0 THEN st.Count ELSE 0 END) OVER (
			            PARTITION BY st.OrganizationalUnitId, st.Product_Id, st.ProductVariant_Id, st.ProductInstance_Id
			            ORDER BY st.StockDate, st.Id ROWS BETWEEN UNBOUNDED PRECEDING AND CURRENT ROW
			        ) +
			        SUM(CASE WHEN st.Count < 0 THEN st.Count ELSE 0 END) OVER (
			            PARTITION BY st.OrganizationalUnitId, st.Product_Id, st.ProductVariant_Id, st.ProductInstance_Id
			            ORDER BY st.StockDate, st.Id ROWS BETWEEN UNBOUNDED PRECEDING AND UNBOUNDED FOLLOWING
			        ) AS AvailableCount
			    FROM Qualara#Prod03#master#Inventory._s_.StockEntries st
			    WHERE st.Kind <> 3
			),
			fifo_delta AS (
			    -- Step 2: per positive entry, how much of its stock is still available (delta vs previous entry)
			    SELECT
			        OrganizationalUnitId, Product_Id, ProductVariant_Id, ProductInstance_Id,
			        CostPrice,
			        AvailableCount - ISNULL(LAG(AvailableCount) OVER (
			            PARTITION BY OrganizationalUnitId, Product_Id, ProductVariant_Id, ProductInstance_Id
			            ORDER BY StockDate, StockEntryId
			        ), 0) AS AvailDelta
			    FROM fifo_avail
			    WHERE AvailableCount > 0 AND Count > 0
			),
			fifo_totals AS (
			    -- FIFO value per product/variant/instance/OU
			    SELECT OrganizationalUnitId, Product_Id, ProductVariant_Id, ProductInstance_Id,
			           SUM(AvailDelta * CostPrice) AS FifoStockValue
			    FROM fifo_delta
			    GROUP BY OrganizationalUnitId, Product_Id, ProductVariant_Id, ProductInstance_Id
			),
			actual_totals AS (
			    -- Booked stock value: simple SUM(Count * CostPrice) across ALL entries, no restrictions.
			    -- Settlement (Kind=2) and SettlementAdjustment (Kind=3) entries are included because
			    -- they represent booked cost corrections and cancel each other out when correct.
			    -- Discrepancy vs FifoStockValue means the booked movements don't match the FIFO queue.
			    SELECT OrganizationalUnitId, Product_Id, ProductVariant_Id, ProductInstance_Id,
			           SUM(Count * CostPrice) AS StockValue,
			           SUM(Count)             AS StockCount
			    FROM Qualara#Prod03#master#Inventory._s_.StockEntries
			    GROUP BY OrganizationalUnitId, Product_Id, ProductVariant_Id, ProductInstance_Id
			),
			summary AS (
			    SELECT
			        a.OrganizationalUnitId,
			        a.Product_Id,
			        a.ProductVariant_Id,
			        a.ProductInstance_Id,
			        f.FifoStockValue,
			        a.StockValue,
			        a.StockCount
			    FROM actual_totals a
			    INNER JOIN fifo_totals f
			        ON  f.OrganizationalUnitId  = a.OrganizationalUnitId
			        AND f.Product_Id            = a.Product_Id
			        AND (f.ProductVariant_Id    = a.ProductVariant_Id  OR (f.ProductVariant_Id  IS NULL AND a.ProductVariant_Id  IS NULL))
			        AND (f.ProductInstance_Id   = a.ProductInstance_Id OR (f.ProductInstance_Id IS NULL AND a.ProductInstance_Id IS NULL))
			)
			SELECT TOP 1000
			    'ProductsStockValueVsFifo'                                                    AS CheckName,
			    aou.DisplayName                                                               AS OrganizationalUnit,
			    'Lagerværdi afviger fra FIFO-lagerværdi'                                      AS Problem,
			    CASE
			        WHEN ABS(s.StockValue - s.FifoStockValue) < 100  THEN 1
			        WHEN ABS(s.StockValue - s.FifoStockValue) < 1000 THEN 2
			        ELSE 3
			    END                                                                           AS Prio,
			    CASE WHEN pi.Id IS NOT NULL THEN 'ProductInstance'
			         WHEN pv.Id IS NOT NULL THEN 'ProductVariant'
			         ELSE 'Product' END                                                       AS RelatedType1,
			    COALESCE(pi.Identifier, pv.Identifier, p.Identifier)                         AS RelatedEntity1,
			    NULL                                                                          AS RelatedType2,
			    NULL                                                                          AS RelatedEntity2,
			    'Lagerværdi: '  + FORMAT(s.StockValue,    'N2', 'da-DK') +
			    ' FIFO: '       + FORMAT(s.FifoStockValue,'N2', 'da-DK') +
			    ' Lagertal: '   + CAST(s.StockCount AS nvarchar(20)) +
			    ' Diff: '       + FORMAT(s.StockValue - s.FifoStockValue, 'N2', 'da-DK')     AS Remark
			FROM summary s
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou
			    ON aou.Id = s.OrganizationalUnitId
			INNER JOIN Qualara#Prod03#master#Inventory._s_.Products p
			    ON p.Id = s.Product_Id
			LEFT JOIN Qualara#Prod03#master#Inventory._s_.ProductVariants pv
			    ON pv.Id = s.ProductVariant_Id
			LEFT JOIN Qualara#Prod03#master#Inventory._s_.ProductInstances pi
			    ON pi.Id = s.ProductInstance_Id
			WHERE s.StockCount > 0
			  AND ABS(s.StockValue - s.FifoStockValue) > __FIFO_ABS__
			  AND ABS(s.StockValue - s.FifoStockValue) * 100.0
			      / NULLIF(ABS(s.FifoStockValue), 0) > __FIFO_PCT__
			ORDER BY ABS(s.StockValue - s.FifoStockValue) DESC;
			""", "Data"),

		new("StockAdjustmentsBooking", """
			SELECT
			    'StockAdjustmentsBookingHealthChecks'                                                                        AS CheckName,
			    aou.DisplayName                                                                                              AS OrganizationalUnit,
			    'There are ' + CAST(failed.Count AS nvarchar(20)) + ' failed stock consumption adjustment requisitions'     AS Problem,
			    3                                                                                                            AS Prio,
			    NULL AS RelatedType1, NULL AS RelatedEntity1, NULL AS RelatedType2, NULL AS RelatedEntity2,
			    NULL                                                                                                         AS Remark
			FROM Qualara#Prod03#master#Inventory._s_.StockMetadataRecords metadata
			CROSS APPLY (
			    SELECT SUM(cnt) Count FROM (
			        SELECT COUNT(*) cnt
			        FROM Qualara#Prod03#master#Financial._s_.StockConsumptionAdjustmentRequisitions
			        WHERE State = 4 AND MetadataRecordId = metadata.id
			        UNION ALL
			        SELECT COUNT(*) cnt
			        FROM Qualara#Prod03#master#PoS._s_.StockConsumptionAdjustmentRequisitions
			        WHERE State = 4 AND MetadataRecordId = metadata.id
			    ) counts
			) failed
			INNER JOIN Qualara#Prod03#master#Inventory._s_.StockSetupMetadataScopeView scope
			    ON scope.MetadataRecordId = metadata.id
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou
			    ON aou.Id = scope.OrganizationalUnitId
			WHERE failed.Count > 0;
			""", "Drift"),

		new("DigitalInboxAutomaticProcessingFailed", """
			SELECT
			    'DigitalInboxAutomaticProcessingFailed'                                       AS CheckName,
			    aou.DisplayName                                                               AS OrganizationalUnit,
			    'Digital indbakke: besked fejlede i automatisk behandling'                    AS Problem,
			    3                                                                             AS Prio,
			    'Afsender'                                                                    AS RelatedType1,
			    LEFT(ISNULL(m.Sender_Email, m.Sender_Name), 4000)                             AS RelatedEntity1,
			    'Emne'                                                                        AS RelatedType2,
			    LEFT(m.Subject, 4000)                                                         AS RelatedEntity2,
			    LEFT('Modtaget: ' + CONVERT(varchar(20), m.Date, 120) +
			         ISNULL(' — ' + log.Text, ''), 2000)                                      AS Remark
			FROM Qualara#Prod03#master#Communication._s_.IncomingEmailMessages m
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou
			    ON aou.Id = m.OrganizationalUnitId
			OUTER APPLY (
			    SELECT TOP 1 le.Text
			    FROM Qualara#Prod03#master#Communication._s_.IncomingEmailMessageLogEntries le
			    WHERE le.MessageId = m.Id
			    ORDER BY le.CreatedInfo_ModifiedAt DESC, le.Id DESC
			) log
			WHERE m.State = 5;
			""", "Drift"),

		new("InvoiceBookingFailed", """
			SELECT
			    'InvoiceBookingFailed'                                                        AS CheckName,
			    aou.DisplayName                                                               AS OrganizationalUnit,
			    'Faktura fejlede ved bogføring'                                               AS Problem,
			    2                                                                             AS Prio,
			    'Faktura'                                                                     AS RelatedType1,
			    LEFT(i.Identifier, 4000)                                                      AS RelatedEntity1,
			    'Kunde'                                                                       AS RelatedType2,
			    LEFT(i.Customer_FullName, 4000)                                               AS RelatedEntity2,
			    LEFT('Beløb: ' + FORMAT(i.TotalAmount, 'N2', 'da-DK') +
			         ISNULL(' — ' + i.AccountingBookingErrorMessage, ISNULL(' — ' + i.BookingErrorMessage, '')), 2000) AS Remark
			FROM Qualara#Prod03#master#Financial._s_.Invoices i
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou
			    ON aou.Id = i.OrganizationalUnitId
			WHERE i.State = 9 OR i.AccountingProcessingState = 4;
			""", "Drift"),

		new("PurchaseInvoiceBookingFailed", """
			SELECT
			    'PurchaseInvoiceBookingFailed'                                                AS CheckName,
			    aou.DisplayName                                                               AS OrganizationalUnit,
			    'Købsfaktura fejlede ved bogføring'                                           AS Problem,
			    2                                                                             AS Prio,
			    'Købsfaktura'                                                                 AS RelatedType1,
			    LEFT(pi.Identifier, 4000)                                                     AS RelatedEntity1,
			    'Leverandør'                                                                  AS RelatedType2,
			    LEFT(pi.Supplier_FullName, 4000)                                              AS RelatedEntity2,
			    LEFT('Beløb: ' + FORMAT(pi.TotalAmount, 'N2', 'da-DK') +
			         ISNULL(' — ' + pi.AccountingBookingErrorMessage, ''), 2000)             AS Remark
			FROM Qualara#Prod03#master#Financial._s_.PurchaseInvoices pi
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou
			    ON aou.Id = pi.OrganizationalUnitId
			WHERE pi.AccountingProcessingState = 4 OR pi.PaymentAccountingProcessingState = 4;
			""", "Drift"),

		new("StuckOrFailedSettlement", """
			SELECT
			    'StuckOrFailedSettlement'                                                     AS CheckName,
			    aou.DisplayName                                                               AS OrganizationalUnit,
			    CASE
			        WHEN s.State = 11 THEN 'POS-opgørelse i fejl-tilstand'
			        WHEN s.AccountingProcessingState = 4 THEN 'POS-opgørelse fejlede ved bogføring'
			        ELSE 'POS-opgørelse fejlede'
			    END                                                                           AS Problem,
			    2                                                                             AS Prio,
			    'Opgørelse'                                                                   AS RelatedType1,
			    CAST(s.Id AS nvarchar(4000))                                                  AS RelatedEntity1,
			    NULL                                                                          AS RelatedType2,
			    NULL                                                                          AS RelatedEntity2,
			    LEFT('Dato: ' + CONVERT(varchar(20), s.SettlementDate, 120) +
			         ISNULL(' — ' + s.ErrorInfo, ''), 2000)                                   AS Remark
			FROM Qualara#Prod03#master#PoS._s_.Settlements s
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou
			    ON aou.Id = s.OrganizationalUnitId
			WHERE s.State = 11 OR s.AccountingProcessingState = 4;
			""", "Drift"),

		new("FinancialSetupInvalidRequiredAccounts", """
			SELECT
			    'FinancialSetupInvalidRequiredAccounts'                                       AS CheckName,
			    aou.DisplayName                                                               AS OrganizationalUnit,
			    'Regnskabsopsætning peger på en konto der ikke findes: ' + req.Col            AS Problem,
			    1                                                                             AS Prio,
			    'Felt'                                                                        AS RelatedType1,
			    req.Col                                                                       AS RelatedEntity1,
			    'KontoId'                                                                     AS RelatedType2,
			    CAST(req.AccountId AS nvarchar(4000))                                         AS RelatedEntity2,
			    NULL                                                                          AS Remark
			FROM Qualara#Prod03#master#Accounting._s_.FinancialSetup fs
			CROSS APPLY (VALUES
			    ('DefaultSalesAccountId',          fs.DefaultSalesAccountId),
			    ('DefaultSalesAccountWithoutVatId', fs.DefaultSalesAccountWithoutVatId),
			    ('DefaultDiscountAccountId',       fs.DefaultDiscountAccountId),
			    ('DefaultCostOfSalesAccountId',    fs.DefaultCostOfSalesAccountId),
			    ('DefaultAdditionStockAccountId',  fs.DefaultAdditionStockAccountId),
			    ('DefaultSubtractionStockAccountId', fs.DefaultSubtractionStockAccountId),
			    ('DefaultCustomerAccountId',       fs.DefaultCustomerAccountId),
			    ('DefaultSupplierAccountId',       fs.DefaultSupplierAccountId),
			    ('DefaultCashFinancialAccountId',  fs.DefaultCashFinancialAccountId),
			    ('DefaultBankFinancialAccountId',  fs.DefaultBankFinancialAccountId),
			    ('RoundingFinancialAccountId',     fs.RoundingFinancialAccountId)
			) req(Col, AccountId)
			INNER JOIN (
			    SELECT MetadataRecordId, RootOrganizationalUnitId
			    FROM Qualara#Prod03#master#Accounting._s_.MetadataRecordRootOrganizationalUnitView
			    GROUP BY MetadataRecordId, RootOrganizationalUnitId
			) RootOU ON RootOU.MetadataRecordId = fs.MetadataRecordId
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou
			    ON aou.Id = RootOU.RootOrganizationalUnitId
			WHERE NOT EXISTS (
			    SELECT 1 FROM Qualara#Prod03#master#Accounting._s_.Accounts a WHERE a.Id = req.AccountId
			);
			""", "Opsætning"),

		new("FinancialSetupAccountOnWrongMetadataRecord", """
			SELECT
			    'FinancialSetupAccountOnWrongMetadataRecord'                                  AS CheckName,
			    aou.DisplayName                                                               AS OrganizationalUnit,
			    'Regnskabsopsætning peger på konto fra et ANDET regnskab: ' + req.Col         AS Problem,
			    1                                                                             AS Prio,
			    'Felt'                                                                        AS RelatedType1,
			    req.Col                                                                       AS RelatedEntity1,
			    'Konto'                                                                       AS RelatedType2,
			    CAST(a.Number AS nvarchar(4000))                                              AS RelatedEntity2,
			    'Forventet regnskab: ' + CAST(fs.MetadataRecordId AS nvarchar(20)) +
			        ' — kontoens regnskab: ' + CAST(a.MetadataRecordId AS nvarchar(20))       AS Remark
			FROM Qualara#Prod03#master#Accounting._s_.FinancialSetup fs
			CROSS APPLY (VALUES
			    ('DefaultSalesAccountId',          fs.DefaultSalesAccountId),
			    ('DefaultSalesAccountWithoutVatId', fs.DefaultSalesAccountWithoutVatId),
			    ('DefaultDiscountAccountId',       fs.DefaultDiscountAccountId),
			    ('DefaultCostOfSalesAccountId',    fs.DefaultCostOfSalesAccountId),
			    ('DefaultAdditionStockAccountId',  fs.DefaultAdditionStockAccountId),
			    ('DefaultSubtractionStockAccountId', fs.DefaultSubtractionStockAccountId),
			    ('DefaultCustomerAccountId',       fs.DefaultCustomerAccountId),
			    ('DefaultSupplierAccountId',       fs.DefaultSupplierAccountId),
			    ('DefaultCashFinancialAccountId',  fs.DefaultCashFinancialAccountId),
			    ('DefaultBankFinancialAccountId',  fs.DefaultBankFinancialAccountId),
			    ('RoundingFinancialAccountId',     fs.RoundingFinancialAccountId)
			) req(Col, AccountId)
			INNER JOIN Qualara#Prod03#master#Accounting._s_.Accounts a
			    ON a.Id = req.AccountId AND a.MetadataRecordId <> fs.MetadataRecordId
			INNER JOIN (
			    SELECT MetadataRecordId, RootOrganizationalUnitId
			    FROM Qualara#Prod03#master#Accounting._s_.MetadataRecordRootOrganizationalUnitView
			    GROUP BY MetadataRecordId, RootOrganizationalUnitId
			) RootOU ON RootOU.MetadataRecordId = fs.MetadataRecordId
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou
			    ON aou.Id = RootOU.RootOrganizationalUnitId;
			""", "Opsætning"),

		new("NumberSeriesNearlyExhausted", """
			SELECT
			    'NumberSeriesNearlyExhausted'                                                 AS CheckName,
			    aou.DisplayName                                                               AS OrganizationalUnit,
			    'Nummerserie har under __FREEPCT__% fri tilbage'                              AS Problem,
			    2                                                                             AS Prio,
			    'Nummerserie'                                                                 AS RelatedType1,
			    LEFT(ISNULL(ns.DisplayName, CAST(ns.Identifier AS nvarchar(20))), 4000)       AS RelatedEntity1,
			    NULL                                                                          AS RelatedType2,
			    NULL                                                                          AS RelatedEntity2,
			    LEFT('Næste: ' + CAST(ns.NextNumber AS nvarchar(20)) +
			         ' Slut: ' + CAST(ns.EndNumber AS nvarchar(20)) +
			         ' Fri: ' + CAST(CAST(CAST(ns.EndNumber - ns.NextNumber AS float)
			                  / NULLIF(ns.EndNumber - ns.StartNumber, 0) * 100 AS decimal(5,1)) AS nvarchar(20)) + '%', 2000) AS Remark
			FROM Qualara#Prod03#master#Accounting._s_.AccountingNumberSeries ns
			INNER JOIN (
			    SELECT MetadataRecordId, RootOrganizationalUnitId
			    FROM Qualara#Prod03#master#Accounting._s_.MetadataRecordRootOrganizationalUnitView
			    GROUP BY MetadataRecordId, RootOrganizationalUnitId
			) RootOU ON RootOU.MetadataRecordId = ns.MetadataRecordId
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou
			    ON aou.Id = RootOU.RootOrganizationalUnitId
			WHERE ns.EndNumber IS NOT NULL
			  AND ns.EndNumber - ns.StartNumber > 5  -- min. 5 numre i serien
			  AND ns.NextNumber > ns.StartNumber      -- har været i brug
			  AND ns.NextNumber < ns.EndNumber        -- der er stadig numre tilbage at bruge
			  AND LOWER(ISNULL(ns.DisplayName, '')) NOT LIKE '%overstyres%'
			  AND CAST(ns.EndNumber - ns.NextNumber AS float)
			        / NULLIF(ns.EndNumber - ns.StartNumber, 0) * 100 <= __FREEPCT__;
			""", "Opsætning"),

		new("NumberSeriesExhausted", """
			SELECT
			    'NumberSeriesExhausted'                                                       AS CheckName,
			    aou.DisplayName                                                               AS OrganizationalUnit,
			    'Nummerserie er udtømt — ingen nye numre kan tildeles'                        AS Problem,
			    1                                                                             AS Prio,
			    'Nummerserie'                                                                 AS RelatedType1,
			    LEFT(ISNULL(ns.DisplayName, CAST(ns.Identifier AS nvarchar(20))), 4000)       AS RelatedEntity1,
			    NULL                                                                          AS RelatedType2,
			    NULL                                                                          AS RelatedEntity2,
			    LEFT('Næste: ' + CAST(ns.NextNumber AS nvarchar(20)) +
			         ' Slut: '  + CAST(ns.EndNumber  AS nvarchar(20)), 2000)                  AS Remark
			FROM Qualara#Prod03#master#Accounting._s_.AccountingNumberSeries ns
			INNER JOIN (
			    SELECT MetadataRecordId, RootOrganizationalUnitId
			    FROM Qualara#Prod03#master#Accounting._s_.MetadataRecordRootOrganizationalUnitView
			    GROUP BY MetadataRecordId, RootOrganizationalUnitId
			) RootOU ON RootOU.MetadataRecordId = ns.MetadataRecordId
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou
			    ON aou.Id = RootOU.RootOrganizationalUnitId
			WHERE ns.EndNumber IS NOT NULL
			  AND ns.EndNumber - ns.StartNumber > 5
			  AND ns.NextNumber > ns.StartNumber
			  AND ns.NextNumber >= ns.EndNumber
			  AND LOWER(ISNULL(ns.DisplayName, '')) NOT LIKE '%overstyres%';
			""", "Opsætning"),

		new("VatTypeWithoutAccounts", """
			SELECT
			    'VatTypeWithoutAccounts'                                                      AS CheckName,
			    aou.DisplayName                                                               AS OrganizationalUnit,
			    'Momskode har sats men ingen bogføringskonto'                                 AS Problem,
			    2                                                                             AS Prio,
			    'Momskode'                                                                    AS RelatedType1,
			    LEFT(ISNULL(vt.Code, '') + ' — ' + ISNULL(vt.DisplayName, ''), 4000)         AS RelatedEntity1,
			    'Sats'                                                                        AS RelatedType2,
			    CAST(ISNULL(vt.Rate, vt.UsedVatRate) AS nvarchar(20))                         AS RelatedEntity2,
			    NULL                                                                          AS Remark
			FROM Qualara#Prod03#master#Accounting._s_.VatTypes vt
			INNER JOIN (
			    SELECT MetadataRecordId, RootOrganizationalUnitId
			    FROM Qualara#Prod03#master#Accounting._s_.MetadataRecordRootOrganizationalUnitView
			    GROUP BY MetadataRecordId, RootOrganizationalUnitId
			) RootOU ON RootOU.MetadataRecordId = vt.MetadataRecordId
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou
			    ON aou.Id = RootOU.RootOrganizationalUnitId
			WHERE
			    -- Has a non-zero rate in at least one mode
			    (ISNULL(vt.Rate, 0) > 0 OR ISNULL(vt.UsedVatRate, 0) > 0 OR ISNULL(vt.EuVatRate, 0) > 0)
			    -- But no posting account in any mode
			    AND vt.AccountId IS NULL
			    AND vt.UsedVatAccountId IS NULL
			    AND vt.EuIncomingVatAccount_Id IS NULL
			    AND vt.EuReverseVatAccount_Id IS NULL;
			""", "Opsætning"),

		new("BankAccountMissingSuppressVat", """
			declare @erracc table (MetadataRecordId int, AccountId int, Number int, PRIMARY KEY (MetadataRecordId, AccountId));
			insert into @erracc
			select a.MetadataRecordId, a.Id, a.Number
			from Qualara#Prod03#master#Accounting._s_.Accounts a
			where a.Id in (select fs.ErrorBalanceAccountId from Qualara#Prod03#master#Accounting._s_.FinancialSetup fs
			               union select fs.ErrorProfitAndLossAccountId from Qualara#Prod03#master#Accounting._s_.FinancialSetup fs)
			   or (CAST(a.Number AS nvarchar(20)) LIKE '%99%'
			       AND (LOWER(ISNULL(a.DisplayName, '')) LIKE '%fejl%' OR LOWER(ISNULL(a.DisplayName, '')) LIKE '%mock%'));

			SELECT
			    'BankAccountMissingSuppressVat'                                               AS CheckName,
			    aou.DisplayName                                                               AS OrganizationalUnit,
			    CASE WHEN x.IsError = 1 THEN x.Role + ' er en fejlkonto — sæt den rigtige konto'
			         ELSE x.Role + ' mangler indstilling: Udelad moms på posteringslinjen ved modkonto' END AS Problem,
			    2                                                                             AS Prio,
			    'Konto'                                                                       AS RelatedType1,
			    CAST(x.Number AS nvarchar(4000))                                              AS RelatedEntity1,
			    'Kontonavn'                                                                   AS RelatedType2,
			    LEFT(x.DisplayName, 4000)                                                     AS RelatedEntity2,
			    CAST(COUNT(*) AS nvarchar(20)) + ' finansopsætning(er)'                       AS Remark
			FROM (
			    SELECT fs.MetadataRecordId, r.Role, a.Number, a.DisplayName,
			        CASE WHEN EXISTS (SELECT 1 FROM @erracc e WHERE e.AccountId = a.Id) THEN 1 ELSE 0 END AS IsError,
			        ISNULL(fa.SuppressVatIfContraAccount, 0) AS Suppress
			    FROM Qualara#Prod03#master#Accounting._s_.FinancialSetup fs
			    CROSS APPLY (VALUES ('Standard bankkonto', fs.DefaultBankFinancialAccountId),
			                        ('Standard kassekonto', fs.DefaultCashFinancialAccountId)) r(Role, AccountId)
			    INNER JOIN Qualara#Prod03#master#Accounting._s_.Accounts a ON a.Id = r.AccountId
			    INNER JOIN Qualara#Prod03#master#Accounting._s_.FinancialAccounts fa ON fa.Id = a.Id
			) x
			INNER JOIN (
			    SELECT MetadataRecordId, MIN(RootOrganizationalUnitId) AS RootOrganizationalUnitId
			    FROM Qualara#Prod03#master#Accounting._s_.MetadataRecordRootOrganizationalUnitView
			    GROUP BY MetadataRecordId
			) RootOU ON RootOU.MetadataRecordId = x.MetadataRecordId
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou
			    ON aou.Id = RootOU.RootOrganizationalUnitId
			WHERE x.IsError = 1 OR x.Suppress = 0
			GROUP BY aou.DisplayName, x.Role, x.Number, x.DisplayName, x.IsError;
			""", "Opsætning"),

		new("ErrorAccountAllowsPosting", """
			declare @erracc table (MetadataRecordId int, AccountId int, Number int, PRIMARY KEY (MetadataRecordId, AccountId));
			insert into @erracc
			select a.MetadataRecordId, a.Id, a.Number
			from Qualara#Prod03#master#Accounting._s_.Accounts a
			where a.Id in (select fs.ErrorBalanceAccountId from Qualara#Prod03#master#Accounting._s_.FinancialSetup fs
			               union select fs.ErrorProfitAndLossAccountId from Qualara#Prod03#master#Accounting._s_.FinancialSetup fs)
			   or (CAST(a.Number AS nvarchar(20)) LIKE '%99%'
			       AND (LOWER(ISNULL(a.DisplayName, '')) LIKE '%fejl%' OR LOWER(ISNULL(a.DisplayName, '')) LIKE '%mock%'));

			SELECT
			    'ErrorAccountAllowsPosting'                                                   AS CheckName,
			    aou.DisplayName                                                               AS OrganizationalUnit,
			    'Fejlkonto (999) tillader normale posteringer — bør sættes til Forhindr'      AS Problem,
			    2                                                                             AS Prio,
			    'Konto'                                                                       AS RelatedType1,
			    CAST(a.Number AS nvarchar(4000))                                              AS RelatedEntity1,
			    'Kontonavn'                                                                   AS RelatedType2,
			    LEFT(a.DisplayName, 4000)                                                     AS RelatedEntity2,
			    'BookingMode er Tillad — sæt til Forhindr eller Forhindr hvis bilagssum <> 0' AS Remark
			FROM Qualara#Prod03#master#Accounting._s_.Accounts a
			INNER JOIN Qualara#Prod03#master#Accounting._s_.FinancialAccounts fa
			    ON fa.Id = a.Id
			INNER JOIN (
			    SELECT MetadataRecordId, RootOrganizationalUnitId
			    FROM Qualara#Prod03#master#Accounting._s_.MetadataRecordRootOrganizationalUnitView
			    GROUP BY MetadataRecordId, RootOrganizationalUnitId
			) RootOU ON RootOU.MetadataRecordId = a.MetadataRecordId
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou
			    ON aou.Id = RootOU.RootOrganizationalUnitId
			WHERE EXISTS (SELECT 1 FROM @erracc e WHERE e.AccountId = a.Id)
			  AND ISNULL(fa.BookingMode, 1) = 1;
			""", "Opsætning"),

		new("FinancialSetupErrorAccountsNotSet", """
			SELECT
			    'FinancialSetupErrorAccountsNotSet'                                           AS CheckName,
			    aou.DisplayName                                                               AS OrganizationalUnit,
			    'Finansopsætningen har ingen fejlkonti angivet — Sapera kan ikke se, hvad der er en fejlkonto' AS Problem,
			    2                                                                             AS Prio,
			    'Felt'                                                                        AS RelatedType1,
			    CASE WHEN MAX(CASE WHEN fs.ErrorBalanceAccountId IS NULL THEN 1 ELSE 0 END) = 1
			              AND MAX(CASE WHEN fs.ErrorProfitAndLossAccountId IS NULL THEN 1 ELSE 0 END) = 1 THEN 'Fejlkonto (balance) og Fejlkonto (resultat)'
			         WHEN MAX(CASE WHEN fs.ErrorBalanceAccountId IS NULL THEN 1 ELSE 0 END) = 1 THEN 'Fejlkonto (balance)'
			         ELSE 'Fejlkonto (resultat)' END                                          AS RelatedEntity1,
			    'Finansopsætninger'                                                           AS RelatedType2,
			    CAST(COUNT(*) AS nvarchar(4000))                                              AS RelatedEntity2,
			    'Uden dem afviser Sapera ikke kategorier, betalingsmuligheder og opsætning, der peger på fejlkontoen — posteringerne lander der i stedet.' AS Remark
			FROM Qualara#Prod03#master#Accounting._s_.FinancialSetup fs
			INNER JOIN (
			    SELECT MetadataRecordId, MIN(RootOrganizationalUnitId) AS RootOrganizationalUnitId
			    FROM Qualara#Prod03#master#Accounting._s_.MetadataRecordRootOrganizationalUnitView
			    GROUP BY MetadataRecordId
			) RootOU ON RootOU.MetadataRecordId = fs.MetadataRecordId
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou
			    ON aou.Id = RootOU.RootOrganizationalUnitId
			WHERE fs.ErrorBalanceAccountId IS NULL OR fs.ErrorProfitAndLossAccountId IS NULL
			GROUP BY aou.DisplayName;
			""", "Opsætning"),

		new("FinancialSetupRoleOnErrorAccount", """
			declare @erracc table (MetadataRecordId int, AccountId int, Number int, PRIMARY KEY (MetadataRecordId, AccountId));
			insert into @erracc
			select a.MetadataRecordId, a.Id, a.Number
			from Qualara#Prod03#master#Accounting._s_.Accounts a
			where a.Id in (select fs.ErrorBalanceAccountId from Qualara#Prod03#master#Accounting._s_.FinancialSetup fs
			               union select fs.ErrorProfitAndLossAccountId from Qualara#Prod03#master#Accounting._s_.FinancialSetup fs)
			   or (CAST(a.Number AS nvarchar(20)) LIKE '%99%'
			       AND (LOWER(ISNULL(a.DisplayName, '')) LIKE '%fejl%' OR LOWER(ISNULL(a.DisplayName, '')) LIKE '%mock%'));

			SELECT
			    'FinancialSetupRoleOnErrorAccount'                                            AS CheckName,
			    aou.DisplayName                                                               AS OrganizationalUnit,
			    'Finansopsætningen bruger en fejlkonto som ' + x.Role                         AS Problem,
			    1                                                                             AS Prio,
			    'Konto'                                                                       AS RelatedType1,
			    CAST(x.Number AS nvarchar(4000))                                              AS RelatedEntity1,
			    'Finansopsætninger'                                                           AS RelatedType2,
			    CAST(COUNT(*) AS nvarchar(4000))                                              AS RelatedEntity2,
			    'Posteringer på rollen lander på fejlkontoen. Sæt den rigtige konto i finansopsætningen.' AS Remark
			FROM (
			    SELECT fs.MetadataRecordId, r.Role, a.Number
			    FROM Qualara#Prod03#master#Accounting._s_.FinancialSetup fs
			    CROSS APPLY (VALUES
			        ('første balancekonto', fs.FirstBalanceAccountId), ('standard salgskonto', fs.DefaultSalesAccountId),
			        ('standard rabatkonto', fs.DefaultDiscountAccountId), ('salgskonto uden moms', fs.DefaultSalesAccountWithoutVatId),
			        ('brugtsalgskonto', fs.DefaultUsedSalesAccountId), ('kassekonto', fs.DefaultCashFinancialAccountId),
			        ('bankkonto', fs.DefaultBankFinancialAccountId), ('tilgodebeviskonto', fs.DefaultVoucherFinancialAccountId),
			        ('øreafrundingskonto', fs.RoundingFinancialAccountId), ('modkonto for udbetalinger', fs.DefaultOutgoingPaymentOptionContraFinancialAccountId),
			        ('debitorsamlekonto', fs.DefaultCustomerAccountId), ('lagerafgangskonto', fs.DefaultSubtractionStockAccountId),
			        ('vareforbrugskonto', fs.DefaultCostOfSalesAccountId), ('kreditorsamlekonto', fs.DefaultSupplierAccountId),
			        ('positiv afregningskonto', fs.PositiveSettlementAccountId), ('negativ afregningskonto', fs.NegativeSettlementAccountId),
			        ('refusionskonto', fs.RefundAccountId), ('lagertilgangskonto', fs.DefaultAdditionStockAccountId),
			        ('årets resultat', fs.YearlyResultAccountId), ('rykkergebyr', fs.ReminderFeeAccountId),
			        ('kreditorrabat', fs.CreditorDiscountAccountId), ('lagerregulering', fs.StockAdjustmentAccountId)
			    ) r(Role, AccountId)
			    INNER JOIN Qualara#Prod03#master#Accounting._s_.Accounts a ON a.Id = r.AccountId
			    WHERE EXISTS (SELECT 1 FROM @erracc e WHERE e.AccountId = a.Id)
			) x
			INNER JOIN (
			    SELECT MetadataRecordId, MIN(RootOrganizationalUnitId) AS RootOrganizationalUnitId
			    FROM Qualara#Prod03#master#Accounting._s_.MetadataRecordRootOrganizationalUnitView
			    GROUP BY MetadataRecordId
			) RootOU ON RootOU.MetadataRecordId = x.MetadataRecordId
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou
			    ON aou.Id = RootOU.RootOrganizationalUnitId
			GROUP BY aou.DisplayName, x.Role, x.Number;
			""", "Opsætning"),

		new("TimeTrackersNotCompleted", """
			SELECT
			    'TimeTrackersNotCompleted'                                                    AS CheckName,
			    aou.DisplayName                                                               AS OrganizationalUnit,
			    'Uafsluttede tidsregistreringer ikke ændret i __TIMETRACKER_MONTHS__ måned(er)' AS Problem,
			    4                                                                             AS Prio,
			    'Antal'                                                                       AS RelatedType1,
			    CAST(COUNT(*) AS nvarchar(4000))                                              AS RelatedEntity1,
			    'Ældste ændret'                                                               AS RelatedType2,
			    CONVERT(nvarchar(30), MIN(tt.UpdatedInfo_ModifiedAt), 120)                    AS RelatedEntity2,
			    NULL                                                                          AS Remark
			FROM Qualara#Prod03#master#Financial._s_.TimeTrackers tt
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou
			    ON aou.Id = tt.OrganizationalUnitId
			WHERE tt.IsCompleted = 0
			  AND tt.UpdatedInfo_ModifiedAt < DATEADD(month, -__TIMETRACKER_MONTHS__, GETDATE())
			GROUP BY aou.DisplayName
			HAVING COUNT(*) > __TIMETRACKER_OK_COUNT__;
			""", "Drift"),

		new("ActionCodeIncludedInRevenue", """
			SELECT
			    'ActionCodeIncludedInRevenue'                                                 AS CheckName,
			    aou.DisplayName                                                               AS OrganizationalUnit,
			    'Forkode tæller med i omsætning — tag stilling til, om linjerne er salg'      AS Problem,
			    3                                                                             AS Prio,
			    'Forkode'                                                                     AS RelatedType1,
			    LEFT(ISNULL(ac.SystemName, '') + ' — ' + ISNULL(ac.DisplayName, ''), 4000)    AS RelatedEntity1,
			    'Linjer seneste 12 mdr.'                                                      AS RelatedType2,
			    CAST(SUM(u.Lines) AS nvarchar(4000))                                          AS RelatedEntity2,
			    LEFT('Medtag i omsætning: Ja'
			         + CASE WHEN ac.IncludedInDb = 1 THEN ', Medtag i DB: Ja' ELSE '' END
			         + '. Slå det fra under forkode-opsætningen, hvis linjerne er interne omkostninger.', 2000) AS Remark
			FROM Qualara#Prod03#master#Financial._s_.ActionCodes ac
			INNER JOIN (
			    SELECT ii.ContraAccountSettings_ActionCodeId AS ActionCodeId, i.OrganizationalUnitId, COUNT(*) AS Lines
			    FROM Qualara#Prod03#master#Financial._s_.InvoiceItems ii
			    INNER JOIN Qualara#Prod03#master#Financial._s_.Invoices i ON i.Id = ii.InvoiceId
			    WHERE ii.ContraAccountSettings_ActionCodeId IS NOT NULL
			      AND i.InvoiceDate >= DATEADD(month, -12, GETDATE())
			    GROUP BY ii.ContraAccountSettings_ActionCodeId, i.OrganizationalUnitId
			    UNION ALL
			    SELECT soi.ContraAccountSettings_ActionCodeId, so.OrganizationalUnitId, COUNT(*)
			    FROM Qualara#Prod03#master#Financial._s_.SalesOrderItems soi
			    INNER JOIN Qualara#Prod03#master#Financial._s_.SalesOrders so ON so.Id = soi.SalesOrderId
			    WHERE soi.ContraAccountSettings_ActionCodeId IS NOT NULL
			      AND so.CreatedInfo_ModifiedAt >= DATEADD(month, -12, GETDATE())
			    GROUP BY soi.ContraAccountSettings_ActionCodeId, so.OrganizationalUnitId
			) u ON u.ActionCodeId = ac.Id
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou
			    ON aou.Id = u.OrganizationalUnitId
			WHERE ac.IncludedInRevenue = 1
			GROUP BY aou.DisplayName, ac.SystemName, ac.DisplayName, ac.IncludedInDb;
			""", "Opsætning"),

		new("StockCategorySetup", """
			declare @cat table (
			    OuId         int,
			    CategoryId   int,
			    Category     nvarchar(255),
			    AutoBook     bit,
			    AddAcc       int,
			    SubAcc       int,
			    UsedAddAcc   int,
			    UsedSubAcc   int,
			    CogsAcc      int,
			    UsedCogsAcc  int,
			    SalesAcc     int,
			    UsedSalesAcc int,
			    DiscountAcc  int,
			    HasStockable bit,
			    HasService   bit,
			    PRIMARY KEY (OuId, CategoryId)
			);
			declare @stockacc table (
			    OuId          int,
			    AccountNumber int,
			    PRIMARY KEY (OuId, AccountNumber)
			);
			declare @stockaccmeta table (
			    MetadataRecordId int,
			    AccountNumber    int,
			    PRIMARY KEY (MetadataRecordId, AccountNumber)
			);

			insert into @cat
			select r.OrganizationalUnitId, r.ProductCategoryId, pc.DisplayName, pcp.IsAutoBookStockAllowed,
			    pcp.AdditionStockAccountNumber, pcp.SubstractionStockAccountNumber,
			    pcp.UsedAdditionStockAccountNumber, pcp.UsedSubstractionStockAccountNumber,
			    pcp.CostOfSalesAccountNumber, pcp.UsedCostOfSalesAccountNumber,
			    pcp.SalesAccountNumber, pcp.UsedSalesAccountNumber, pcp.DiscountAccountNumber,
			    case when exists (select 1 from Qualara#Prod03#master#Inventory._s_.Products p
			                      where p.CategoryId = r.ProductCategoryId and p.Kind in (1,2,3)) then 1 else 0 end,
			    case when exists (select 1 from Qualara#Prod03#master#Inventory._s_.Products p
			                      where p.CategoryId = r.ProductCategoryId and p.Kind = 4) then 1 else 0 end
			from (
			    select pcpr.*, row_number() over (partition by pcpr.OrganizationalUnitId, pcpr.ProductCategoryId order by pcpr.Id desc) as rn
			    from Qualara#Prod03#master#Inventory._s_.ProductCategoryPropsRecords pcpr
			    where pcpr.IsArchived = 0
			) r
			inner join Qualara#Prod03#master#Inventory._s_.ProductCategoryProps pcp on pcp.Id = r.ItemId
			inner join Qualara#Prod03#master#Inventory._s_.ProductCategories pc on pc.Id = r.ProductCategoryId
			where r.rn = 1
			    -- deleted categories, and the one that exists to block booking (its error account is the point), are not findings
			    and pc.DeleteInfo_At is null
			    and pc.CannotBeBooked = 0;

			-- The regnskab's account groups: Inventory (Lager) and Revenue (Omsætning) are the authority on which accounts are
			-- stock and sales accounts — the same groups SaperaBI's reconciliation uses. Hourly work (Timearbejde) and rental
			-- (Udlejning) are revenue too, so their accounts count as Revenue here.
			declare @groupacc table (
			    MetadataRecordId int,
			    SystemName       varchar(50),
			    AccountNumber    int,
			    PRIMARY KEY (MetadataRecordId, SystemName, AccountNumber)
			);
			insert into @groupacc
			select distinct ag.MetadataRecordId, case when ag.SystemName in ('HourlyWork', 'Rental') then 'Revenue' else ag.SystemName end, a.Number
			from Qualara#Prod03#master#Accounting._s_.AccountGroups ag
			inner join Qualara#Prod03#master#Accounting._s_.AccountGroupAccounts aga on aga.AccountGroup_Id = ag.Id
			inner join Qualara#Prod03#master#Accounting._s_.Accounts a on a.Id = aga.Account_Id
			where ag.SystemName in ('Inventory', 'Revenue', 'HourlyWork', 'Rental');

			-- Stock accounts as the category setup sees them: an account the stockable, auto-booking categories use in a stock
			-- role (addition/subtraction) more often than categories use it as cost of sales. Used to check the Inventory group,
			-- and as the stock accounts of a regnskab whose Inventory group is empty.
			declare @derived table (
			    OuId          int,
			    AccountNumber int,
			    PRIMARY KEY (OuId, AccountNumber)
			);
			insert into @derived (OuId, AccountNumber)
			select x.OuId, x.AccountNumber
			from (
			    select r.OuId, r.AccountNumber, sum(r.IsStock) as StockCategories, sum(r.IsCogs) as CogsCategories
			    from (
			        select c.OuId, c.CategoryId, v.n as AccountNumber, max(v.isStock) as IsStock, max(1 - v.isStock) as IsCogs
			        from @cat c
			        cross apply (values (c.AddAcc, 1), (c.SubAcc, 1), (c.UsedAddAcc, 1), (c.UsedSubAcc, 1),
			                            (c.CogsAcc, 0), (c.UsedCogsAcc, 0)) v(n, isStock)
			        where v.n is not null and v.n <> 0
			          and (v.isStock = 0 or (c.AutoBook = 1 and c.HasStockable = 1))
			        group by c.OuId, c.CategoryId, v.n
			    ) r
			    group by r.OuId, r.AccountNumber
			) x
			where x.StockCategories > x.CogsCategories;

			insert into @stockaccmeta (MetadataRecordId, AccountNumber)
			select MetadataRecordId, AccountNumber from @groupacc where SystemName = 'Inventory'
			union
			select oumrv.MetadataRecordId, d.AccountNumber
			from @derived d
			inner join Qualara#Prod03#master#Accounting._s_.OrganizationalUnitMetadataRecordView oumrv
			    on oumrv.OrganizationalUnitId = d.OuId
			where not exists (select 1 from @groupacc g where g.MetadataRecordId = oumrv.MetadataRecordId and g.SystemName = 'Inventory');

			insert into @stockacc (OuId, AccountNumber)
			select distinct oumrv.OrganizationalUnitId, s.AccountNumber
			from @stockaccmeta s
			inner join Qualara#Prod03#master#Accounting._s_.OrganizationalUnitMetadataRecordView oumrv
			    on oumrv.MetadataRecordId = s.MetadataRecordId;

			declare @window datetimeoffset = dateadd(month, -12, sysdatetimeoffset());

			-- Cost of the stock that left per OU and category over the window (stockable products only). A cost price adjustment
			-- takes the stock out at the old cost and puts it back at the new one on the same voucher: nothing left, so it is
			-- not counted.
			declare @catsales table (OuId int, CategoryId int, OutCost decimal(19,2), PRIMARY KEY (OuId, CategoryId));
			insert into @catsales
			select se.OrganizationalUnitId, p.CategoryId, sum(-se.Count * se.CostPrice)
			from Qualara#Prod03#master#Inventory._s_.StockEntries se
			inner join Qualara#Prod03#master#Inventory._s_.Products p on p.Id = se.Product_Id
			where se.StockDate >= @window
			  and se.Count < 0
			  and p.Kind in (1,2,3)
			  and not exists (select 1 from Qualara#Prod03#master#Inventory._s_.StockEntries back
			                  where back.Appendix_Id = se.Appendix_Id
			                    and back.Product_Id = se.Product_Id
			                    and isnull(back.ProductInstance_Id, 0) = isnull(se.ProductInstance_Id, 0)
			                    and back.Count = -se.Count)
			group by se.OrganizationalUnitId, p.CategoryId;

			-- Categories in use over the window (any product kind, stock or non-stock entries).
			declare @catused table (OuId int, CategoryId int, PRIMARY KEY (OuId, CategoryId));
			insert into @catused
			select OuId, CategoryId from @catsales
			union
			select nse.OrganizationalUnitId, p.CategoryId
			from Qualara#Prod03#master#Inventory._s_.NonStockEntries nse
			inner join Qualara#Prod03#master#Inventory._s_.Products p on p.Id = nse.ProductId
			where nse.RegistrationDate >= @window
			group by nse.OrganizationalUnitId, p.CategoryId;

			-- Booked purchase-invoice lines for service products (ProductKind 4) that landed on a stock account.
			declare @svcbuy table (OuId int, CategoryId int, Lines int, Amount decimal(19,2), PRIMARY KEY (OuId, CategoryId));
			insert into @svcbuy
			select pi.OrganizationalUnitId, p.CategoryId, count(*), sum(pil.Amount)
			from Qualara#Prod03#master#Financial._s_.PurchaseInvoiceItems pil
			inner join Qualara#Prod03#master#Financial._s_.PurchaseInvoices pi on pi.Id = pil.PurchaseInvoiceId
			inner join Qualara#Prod03#master#Inventory._s_.Products p on p.Id = pil.InventoryItemData_ProductId
			where pi.InvoiceDate >= @window
			  and pi.State in (4,6,7)
			  and pil.InventoryItemData_ProductKind = 4
			  and exists (select 1 from @stockacc s
			              where s.OuId = pi.OrganizationalUnitId and s.AccountNumber = pil.FinancialData_StockAccountNumber)
			group by pi.OrganizationalUnitId, p.CategoryId;

			declare @erracc table (MetadataRecordId int, AccountId int, Number int, PRIMARY KEY (MetadataRecordId, AccountId));
			insert into @erracc
			select a.MetadataRecordId, a.Id, a.Number
			from Qualara#Prod03#master#Accounting._s_.Accounts a
			where a.Id in (select fs.ErrorBalanceAccountId from Qualara#Prod03#master#Accounting._s_.FinancialSetup fs
			               union select fs.ErrorProfitAndLossAccountId from Qualara#Prod03#master#Accounting._s_.FinancialSetup fs)
			   or (CAST(a.Number AS nvarchar(20)) LIKE '%99%'
			       AND (LOWER(ISNULL(a.DisplayName, '')) LIKE '%fejl%' OR LOWER(ISNULL(a.DisplayName, '')) LIKE '%mock%'));

			-- Service products bought onto a stock account. Driven by the CURRENT category setup: once the category's addition
			-- account is no longer a stock account the finding disappears, whatever was booked before. The amount is what was
			-- bought onto a stock account in the window.
			SELECT
			    'ServiceProductStockAccountOverlap'                                           AS CheckName,
			    aou.DisplayName                                                               AS OrganizationalUnit,
			    'Ydelsesprodukter købes ind på en lagerkonto'                                 AS Problem,
			    1                                                                             AS Prio,
			    'Konto'                                                                       AS RelatedType1,
			    CAST(c.AddAcc AS nvarchar(4000))                                              AS RelatedEntity1,
			    'Produktkategori'                                                             AS RelatedType2,
			    c.Category                                                                    AS RelatedEntity2,
			    LEFT('Ydelser danner ikke lager, så købet øger bogført lager uden en lagerbevægelse.'
			         + ISNULL(' Seneste 12 mdr.: ' + CAST(b.Lines AS nvarchar(20)) + ' købslinjer, '
			                  + FORMAT(b.Amount, 'N2', 'da-DK') + ' kr.', ''), 2000)          AS Remark,
			    'Opsætning'                                                                   AS Category,
			    b.Amount                                                                      AS ImpactAmount,
			    'Sæt kategoriens tilgangskonto til en driftskonto, eller flyt ydelsesprodukterne til en ydelseskategori.' AS FixHint
			FROM @cat c
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou ON aou.Id = c.OuId
			INNER JOIN @svcbuy b ON b.OuId = c.OuId AND b.CategoryId = c.CategoryId
			WHERE c.HasService = 1
			  AND EXISTS (SELECT 1 FROM @stockacc s WHERE s.OuId = c.OuId AND s.AccountNumber IN (c.AddAcc, c.UsedAddAcc))
			  AND ABS(b.Amount) >= 100

			UNION ALL

			-- Stock-out and cost of sales on the same account while purchases go to a stock account: the stock-out books a
			-- debit and a credit to the same account, so sales never leave the stock account.
			SELECT
			    'StockOutEqualsCostOfSalesAccount',
			    aou.DisplayName,
			    'Lager-afgang og vareforbrug på samme konto — salget fjernes aldrig fra lagerkontoen',
			    1,
			    'Konto', CAST(c.SubAcc AS nvarchar(4000)),
			    'Produktkategori', c.Category,
			    LEFT('Køb bogføres på lagerkonto ' + CAST(c.AddAcc AS nvarchar(20)) + ', men afgangen ophæves af vareforbruget på samme konto. Solgt kostpris seneste 12 mdr.: '
			         + FORMAT(s.OutCost, 'N2', 'da-DK') + ' kr.', 2000),
			    'Opsætning',
			    s.OutCost,
			    'Sæt kategoriens afgangskonto til lagerkontoen og vareforbrugskontoen til en vareforbrugskonto.'
			FROM @cat c
			INNER JOIN @catsales s ON s.OuId = c.OuId AND s.CategoryId = c.CategoryId
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou ON aou.Id = c.OuId
			WHERE c.HasStockable = 1 AND c.AutoBook = 1
			  AND (c.SubAcc = c.CogsAcc OR (c.UsedSubAcc IS NOT NULL AND c.UsedSubAcc = c.UsedCogsAcc))
			  AND ABS(s.OutCost) >= 100
			  AND EXISTS (SELECT 1 FROM @stockacc sa WHERE sa.OuId = c.OuId AND sa.AccountNumber = c.AddAcc)

			UNION ALL

			-- No cost of sales (auto-booking off) while purchases go to a stock account: the stock account only ever grows.
			SELECT
			    'CategoryNoCostOfSales',
			    aou.DisplayName,
			    'Kategorien danner ikke vareforbrug, men køb bogføres på en lagerkonto — lagerkontoen vokser',
			    1,
			    'Konto', CAST(c.AddAcc AS nvarchar(4000)),
			    'Produktkategori', c.Category,
			    LEFT('Auto-bogføring af vareforbrug er slået fra. Solgt kostpris seneste 12 mdr. der ikke er bogført som vareforbrug: '
			         + FORMAT(s.OutCost, 'N2', 'da-DK') + ' kr.', 2000),
			    'Opsætning',
			    s.OutCost,
			    'Slå auto-bogføring af vareforbrug til på kategorien, eller bogfør købet direkte i driften hvis kategorien skal holdes uden for lageret.'
			FROM @cat c
			INNER JOIN @catsales s ON s.OuId = c.OuId AND s.CategoryId = c.CategoryId
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou ON aou.Id = c.OuId
			WHERE c.HasStockable = 1 AND c.AutoBook = 0
			  AND ABS(s.OutCost) >= 100
			  AND EXISTS (SELECT 1 FROM @stockacc sa WHERE sa.OuId = c.OuId AND sa.AccountNumber = c.AddAcc)

			UNION ALL

			-- The same setup before anything is sold from it (a new or converted tenant, where the history came in as postings):
			-- the first sale will not book its cost of sales. One finding per unit, the categories named; the setup is the error,
			-- not the amount, so it is found before go-live.
			SELECT
			    'CategoryNoCostOfSales',
			    aou.DisplayName,
			    'Kategorier med lagerprodukter danner ikke vareforbrug — salg fra dem bogfører ikke vareforbrug',
			    2,
			    'Produktkategorier', CAST(COUNT(*) AS nvarchar(20)),
			    'Fx', LEFT(STRING_AGG(CAST(c.Category AS nvarchar(max)), ', ') WITHIN GROUP (ORDER BY c.Category), 4000),
			    LEFT('Auto-bogføring af vareforbrug er slået fra på ' + CAST(COUNT(*) AS nvarchar(20))
			         + ' kategorier, hvis køb bogføres på en lagerkonto, og der er endnu ikke solgt fra dem. Ofte en import, der ikke satte AutoBookStock.', 2000),
			    'Opsætning',
			    CAST(NULL AS decimal(18,2)),
			    'Slå auto-bogføring af vareforbrug til på kategorierne (kategoriimporten med AutoBookStock = true), eller bogfør købet direkte i driften hvis de skal holdes uden for lageret.'
			FROM @cat c
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou ON aou.Id = c.OuId
			WHERE c.HasStockable = 1 AND c.AutoBook = 0
			  AND NOT EXISTS (SELECT 1 FROM @catsales s WHERE s.OuId = c.OuId AND s.CategoryId = c.CategoryId AND ABS(s.OutCost) >= 100)
			  AND EXISTS (SELECT 1 FROM @stockacc sa WHERE sa.OuId = c.OuId AND sa.AccountNumber = c.AddAcc)
			GROUP BY aou.DisplayName

			UNION ALL

			-- A category with products whose sales, discount, stock or cost-of-sales account doesn't exist in its unit's regnskab
			-- or is an error account: the postings land on the error account, or the voucher is refused. The setup is the error,
			-- so it is found before anything is sold or bought. The stock roles only for categories with stock products.
			SELECT
			    'CategoryAccountMissingOrError',
			    aou.DisplayName,
			    'Produktkategorier peger på en konto, der ikke findes eller er en fejlkonto',
			    1,
			    'Produktkategorier', CAST(COUNT(DISTINCT x.CategoryId) AS nvarchar(20)),
			    'Fx', LEFT(STRING_AGG(CAST(x.Category + ' (' + x.Role + ' ' + CAST(x.Acc AS nvarchar(20))
			                               + CASE WHEN x.Missing = 1 THEN ' findes ikke' ELSE ' er fejlkonto' END + ')' AS nvarchar(max)), ', ')
			                   WITHIN GROUP (ORDER BY x.Category), 4000),
			    LEFT(CAST(COUNT(DISTINCT x.CategoryId) AS nvarchar(20))
			         + ' kategorier med produkter har en salgs-, rabat-, lager- eller vareforbrugskonto, der ikke findes i regnskabet eller er en fejlkonto.', 2000),
			    'Opsætning',
			    CAST(NULL AS decimal(18,2)),
			    'Ret kategoriernes konti (kategoriimporten eller opsætningen af produktkategorier), før der sælges eller købes på dem.'
			FROM (
			    SELECT c.OuId, c.CategoryId, c.Category, v.Role, v.Acc, CASE WHEN a.Id IS NULL THEN 1 ELSE 0 END AS Missing
			    FROM @cat c
			    INNER JOIN Qualara#Prod03#master#Accounting._s_.OrganizationalUnitMetadataRecordView oumrv ON oumrv.OrganizationalUnitId = c.OuId
			    CROSS APPLY (VALUES ('salg', c.SalesAcc, 0), ('brugtsalg', c.UsedSalesAcc, 0), ('rabat', c.DiscountAcc, 0),
			                        ('tilgang', c.AddAcc, 1), ('afgang', c.SubAcc, 1), ('vareforbrug', c.CogsAcc, 1)) v(Role, Acc, IsStockRole)
			    LEFT JOIN Qualara#Prod03#master#Accounting._s_.Accounts a ON a.MetadataRecordId = oumrv.MetadataRecordId AND a.Number = v.Acc
			    WHERE (c.HasStockable = 1 OR c.HasService = 1)
			      AND (v.IsStockRole = 0 OR c.HasStockable = 1)
			      AND v.Acc IS NOT NULL
			      AND (a.Id IS NULL OR EXISTS (SELECT 1 FROM @erracc e WHERE e.AccountId = a.Id))
			) x
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou ON aou.Id = x.OuId
			GROUP BY aou.DisplayName

			UNION ALL

			-- The deliberate variant: purchases AND consumption go to operations (no auto-booking, or stock-out = cost of sales,
			-- with an addition account that is not a stock account). Consistent, so only information — but the category's stock
			-- value is then not in the booked stock value, which the stock-vs-booked reconciliation shows as a difference.
			SELECT
			    'CategoryOutsideStockAccounting',
			    aou.DisplayName,
			    'Kategorien holdes uden for lagerkontiene — køb og forbrug bogføres i driften',
			    5,
			    'Konto', CAST(c.AddAcc AS nvarchar(4000)),
			    'Produktkategori', c.Category,
			    LEFT('OK hvis det er med vilje. Kategoriens lagerværdi indgår ikke i bogført lager, så lager mod bogført viser forskellen. Solgt kostpris seneste 12 mdr.: '
			         + FORMAT(s.OutCost, 'N2', 'da-DK') + ' kr.', 2000),
			    'Info',
			    s.OutCost,
			    'Ingen handling hvis det er med vilje. Ellers: tilgangskonto = lagerkonto og auto-bogføring af vareforbrug slået til.'
			FROM @cat c
			INNER JOIN @catsales s ON s.OuId = c.OuId AND s.CategoryId = c.CategoryId
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou ON aou.Id = c.OuId
			WHERE c.HasStockable = 1
			  AND (c.AutoBook = 0 OR c.SubAcc = c.CogsAcc)
			  AND ABS(s.OutCost) >= 1000
			  AND NOT EXISTS (SELECT 1 FROM @stockacc sa WHERE sa.OuId = c.OuId AND sa.AccountNumber = c.AddAcc)

			UNION ALL

			-- A sales, used-sales or discount account that is a stock account: every sale in the category moves the stock account.
			SELECT
			    'CategoryAccountIsStockAccount',
			    aou.DisplayName,
			    'Kategoriens ' + r.Roles + ' er en lagerkonto',
			    2,
			    'Konto', CAST(r.n AS nvarchar(4000)),
			    'Produktkategori', c.Category,
			    'Salg i kategorien bogføres på lagerkontoen og ændrer bogført lager uden en lagerbevægelse.',
			    'Opsætning',
			    CAST(NULL AS decimal(19,2)),
			    'Ret kategoriens ' + r.Roles + ' til en salgskonto.'
			FROM @cat c
			INNER JOIN @catused u ON u.OuId = c.OuId AND u.CategoryId = c.CategoryId
			CROSS APPLY (
			    SELECT v.n, STRING_AGG(v.Role, N'/') AS Roles
			    FROM (VALUES (1, N'salgskonto', c.SalesAcc), (2, N'brugtsalgskonto', c.UsedSalesAcc), (3, N'rabatkonto', c.DiscountAcc)) v(Ord, Role, n)
			    WHERE v.n IS NOT NULL
			      AND EXISTS (SELECT 1 FROM @stockacc sa WHERE sa.OuId = c.OuId AND sa.AccountNumber = v.n)
			    GROUP BY v.n
			) r
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou ON aou.Id = c.OuId

			UNION ALL

			-- Account groups. An empty Inventory/Revenue group on a regnskab in use: one finding per group. A group that is set up
			-- but misses an account the categories use as stock or sales account: one finding per account.
			SELECT
			    'AccountGroupEmpty',
			    aou.DisplayName,
			    'Kontogruppen ' + CASE g.SystemName WHEN 'Inventory' THEN 'Lager' ELSE 'Omsætning' END + ' har ingen konti',
			    1,
			    'Regnskab', CAST(g.MetadataRecordId AS nvarchar(4000)),
			    'Kontogruppe', g.SystemName,
			    CASE WHEN g.SystemName = 'Inventory'
			         THEN 'Lagerafstemningen og SaperaBI kender ikke regnskabets lagerkonti. Her er lagerkontiene udledt af produktkategorierne.'
			         ELSE 'SaperaBI''s omsætning og omsætningsafstemningen kender ikke regnskabets salgskonti.' END,
			    'Opsætning',
			    CAST(NULL AS decimal(19,2)),
			    'Læg ' + CASE g.SystemName WHEN 'Inventory' THEN 'lagerkontiene' ELSE 'salgskontiene' END + ' i kontogruppen under Regnskab → Kontogrupper.'
			FROM (
			    SELECT DISTINCT oumrv.MetadataRecordId, 'Inventory' AS SystemName
			    FROM @derived d
			    INNER JOIN Qualara#Prod03#master#Accounting._s_.OrganizationalUnitMetadataRecordView oumrv ON oumrv.OrganizationalUnitId = d.OuId
			    INNER JOIN @catsales cs ON cs.OuId = d.OuId
			    UNION
			    SELECT DISTINCT oumrv.MetadataRecordId, 'Revenue'
			    FROM @catused u
			    INNER JOIN Qualara#Prod03#master#Accounting._s_.OrganizationalUnitMetadataRecordView oumrv ON oumrv.OrganizationalUnitId = u.OuId
			) g
			INNER JOIN (
			    SELECT MetadataRecordId, MIN(RootOrganizationalUnitId) AS RootOrganizationalUnitId
			    FROM Qualara#Prod03#master#Accounting._s_.MetadataRecordRootOrganizationalUnitView
			    GROUP BY MetadataRecordId
			) RootOU ON RootOU.MetadataRecordId = g.MetadataRecordId
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou ON aou.Id = RootOU.RootOrganizationalUnitId
			WHERE NOT EXISTS (SELECT 1 FROM @groupacc ga WHERE ga.MetadataRecordId = g.MetadataRecordId AND ga.SystemName = g.SystemName)

			UNION ALL

			SELECT
			    CASE WHEN x.SystemName = 'Inventory' THEN 'StockAccountNotInInventoryGroup' ELSE 'SalesAccountNotInRevenueGroup' END,
			    aou.DisplayName,
			    CASE WHEN x.SystemName = 'Inventory' THEN 'Lagerkonto er ikke i kontogruppen Lager' ELSE 'Salgskonto er ikke i kontogruppen Omsætning' END,
			    CASE WHEN x.SystemName = 'Inventory' THEN 2 ELSE 3 END,
			    'Konto', CAST(a.Number AS nvarchar(4000)),
			    'Kontonavn', LEFT(a.DisplayName, 4000),
			    CASE WHEN x.SystemName = 'Inventory'
			         THEN 'Produktkategorierne bogfører lager på kontoen, men den tæller ikke med i bogført lager i afstemningen.'
			         ELSE 'Produktkategorierne bogfører salg på kontoen, men den tæller ikke med i omsætningen i SaperaBI.' END,
			    'Opsætning',
			    CAST(NULL AS decimal(19,2)),
			    'Læg kontoen i kontogruppen ' + CASE WHEN x.SystemName = 'Inventory' THEN 'Lager' ELSE 'Omsætning, Timearbejde eller Udlejning' END + ' under Regnskab → Kontogrupper.'
			FROM (
			    SELECT DISTINCT oumrv.MetadataRecordId, d.AccountNumber, 'Inventory' AS SystemName
			    FROM @derived d
			    INNER JOIN Qualara#Prod03#master#Accounting._s_.OrganizationalUnitMetadataRecordView oumrv ON oumrv.OrganizationalUnitId = d.OuId
			    UNION
			    SELECT DISTINCT oumrv.MetadataRecordId, v.n, 'Revenue'
			    FROM @cat c
			    INNER JOIN @catused u ON u.OuId = c.OuId AND u.CategoryId = c.CategoryId
			    CROSS APPLY (VALUES (c.SalesAcc), (c.UsedSalesAcc)) v(n)
			    INNER JOIN Qualara#Prod03#master#Accounting._s_.OrganizationalUnitMetadataRecordView oumrv ON oumrv.OrganizationalUnitId = c.OuId
			    WHERE v.n IS NOT NULL
			      AND NOT EXISTS (SELECT 1 FROM @stockacc sa WHERE sa.OuId = c.OuId AND sa.AccountNumber = v.n)
			) x
			INNER JOIN Qualara#Prod03#master#Accounting._s_.Accounts a ON a.MetadataRecordId = x.MetadataRecordId AND a.Number = x.AccountNumber
			INNER JOIN (
			    SELECT MetadataRecordId, MIN(RootOrganizationalUnitId) AS RootOrganizationalUnitId
			    FROM Qualara#Prod03#master#Accounting._s_.MetadataRecordRootOrganizationalUnitView
			    GROUP BY MetadataRecordId
			) RootOU ON RootOU.MetadataRecordId = x.MetadataRecordId
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou ON aou.Id = RootOU.RootOrganizationalUnitId
			WHERE EXISTS (SELECT 1 FROM @groupacc ga WHERE ga.MetadataRecordId = x.MetadataRecordId AND ga.SystemName = x.SystemName)
			  -- Revenue only for profit-and-loss accounts: a gift-card category's 'sales account' is a balance-sheet liability.
			  AND (x.SystemName = 'Inventory' OR a.AccountKind = 4)
			  AND NOT EXISTS (SELECT 1 FROM @groupacc ga WHERE ga.MetadataRecordId = x.MetadataRecordId AND ga.SystemName = x.SystemName AND ga.AccountNumber = x.AccountNumber);
			""", "Opsætning"),

		new("PurchaseLineAccounts", """
			declare @cat table (
			    OuId         int,
			    CategoryId   int,
			    Category     nvarchar(255),
			    AutoBook     bit,
			    AddAcc       int,
			    SubAcc       int,
			    UsedAddAcc   int,
			    UsedSubAcc   int,
			    CogsAcc      int,
			    UsedCogsAcc  int,
			    SalesAcc     int,
			    UsedSalesAcc int,
			    DiscountAcc  int,
			    HasStockable bit,
			    HasService   bit,
			    PRIMARY KEY (OuId, CategoryId)
			);
			declare @stockacc table (
			    OuId          int,
			    AccountNumber int,
			    PRIMARY KEY (OuId, AccountNumber)
			);
			declare @stockaccmeta table (
			    MetadataRecordId int,
			    AccountNumber    int,
			    PRIMARY KEY (MetadataRecordId, AccountNumber)
			);

			insert into @cat
			select r.OrganizationalUnitId, r.ProductCategoryId, pc.DisplayName, pcp.IsAutoBookStockAllowed,
			    pcp.AdditionStockAccountNumber, pcp.SubstractionStockAccountNumber,
			    pcp.UsedAdditionStockAccountNumber, pcp.UsedSubstractionStockAccountNumber,
			    pcp.CostOfSalesAccountNumber, pcp.UsedCostOfSalesAccountNumber,
			    pcp.SalesAccountNumber, pcp.UsedSalesAccountNumber, pcp.DiscountAccountNumber,
			    case when exists (select 1 from Qualara#Prod03#master#Inventory._s_.Products p
			                      where p.CategoryId = r.ProductCategoryId and p.Kind in (1,2,3)) then 1 else 0 end,
			    case when exists (select 1 from Qualara#Prod03#master#Inventory._s_.Products p
			                      where p.CategoryId = r.ProductCategoryId and p.Kind = 4) then 1 else 0 end
			from (
			    select pcpr.*, row_number() over (partition by pcpr.OrganizationalUnitId, pcpr.ProductCategoryId order by pcpr.Id desc) as rn
			    from Qualara#Prod03#master#Inventory._s_.ProductCategoryPropsRecords pcpr
			    where pcpr.IsArchived = 0
			) r
			inner join Qualara#Prod03#master#Inventory._s_.ProductCategoryProps pcp on pcp.Id = r.ItemId
			inner join Qualara#Prod03#master#Inventory._s_.ProductCategories pc on pc.Id = r.ProductCategoryId
			where r.rn = 1
			    -- deleted categories, and the one that exists to block booking (its error account is the point), are not findings
			    and pc.DeleteInfo_At is null
			    and pc.CannotBeBooked = 0;

			-- The regnskab's account groups: Inventory (Lager) and Revenue (Omsætning) are the authority on which accounts are
			-- stock and sales accounts — the same groups SaperaBI's reconciliation uses. Hourly work (Timearbejde) and rental
			-- (Udlejning) are revenue too, so their accounts count as Revenue here.
			declare @groupacc table (
			    MetadataRecordId int,
			    SystemName       varchar(50),
			    AccountNumber    int,
			    PRIMARY KEY (MetadataRecordId, SystemName, AccountNumber)
			);
			insert into @groupacc
			select distinct ag.MetadataRecordId, case when ag.SystemName in ('HourlyWork', 'Rental') then 'Revenue' else ag.SystemName end, a.Number
			from Qualara#Prod03#master#Accounting._s_.AccountGroups ag
			inner join Qualara#Prod03#master#Accounting._s_.AccountGroupAccounts aga on aga.AccountGroup_Id = ag.Id
			inner join Qualara#Prod03#master#Accounting._s_.Accounts a on a.Id = aga.Account_Id
			where ag.SystemName in ('Inventory', 'Revenue', 'HourlyWork', 'Rental');

			-- Stock accounts as the category setup sees them: an account the stockable, auto-booking categories use in a stock
			-- role (addition/subtraction) more often than categories use it as cost of sales. Used to check the Inventory group,
			-- and as the stock accounts of a regnskab whose Inventory group is empty.
			declare @derived table (
			    OuId          int,
			    AccountNumber int,
			    PRIMARY KEY (OuId, AccountNumber)
			);
			insert into @derived (OuId, AccountNumber)
			select x.OuId, x.AccountNumber
			from (
			    select r.OuId, r.AccountNumber, sum(r.IsStock) as StockCategories, sum(r.IsCogs) as CogsCategories
			    from (
			        select c.OuId, c.CategoryId, v.n as AccountNumber, max(v.isStock) as IsStock, max(1 - v.isStock) as IsCogs
			        from @cat c
			        cross apply (values (c.AddAcc, 1), (c.SubAcc, 1), (c.UsedAddAcc, 1), (c.UsedSubAcc, 1),
			                            (c.CogsAcc, 0), (c.UsedCogsAcc, 0)) v(n, isStock)
			        where v.n is not null and v.n <> 0
			          and (v.isStock = 0 or (c.AutoBook = 1 and c.HasStockable = 1))
			        group by c.OuId, c.CategoryId, v.n
			    ) r
			    group by r.OuId, r.AccountNumber
			) x
			where x.StockCategories > x.CogsCategories;

			insert into @stockaccmeta (MetadataRecordId, AccountNumber)
			select MetadataRecordId, AccountNumber from @groupacc where SystemName = 'Inventory'
			union
			select oumrv.MetadataRecordId, d.AccountNumber
			from @derived d
			inner join Qualara#Prod03#master#Accounting._s_.OrganizationalUnitMetadataRecordView oumrv
			    on oumrv.OrganizationalUnitId = d.OuId
			where not exists (select 1 from @groupacc g where g.MetadataRecordId = oumrv.MetadataRecordId and g.SystemName = 'Inventory');

			insert into @stockacc (OuId, AccountNumber)
			select distinct oumrv.OrganizationalUnitId, s.AccountNumber
			from @stockaccmeta s
			inner join Qualara#Prod03#master#Accounting._s_.OrganizationalUnitMetadataRecordView oumrv
			    on oumrv.MetadataRecordId = s.MetadataRecordId;

			declare @window datetimeoffset = dateadd(month, -12, sysdatetimeoffset());

			-- Booked purchase-invoice lines over the window whose account does not match the product kind: a service line
			-- manually moved onto a stock account, or a stock product booked to a non-stock account while its category books
			-- stock. FinancialData_StockAccountNumber is the account the line was booked on, FinancialData_AdditionStockAccountNumber
			-- what the category gave it.
			SELECT
			    CASE WHEN l.IsService = 1 THEN 'ManualAccountChangedToStockAccount' ELSE 'StockProductPurchasedOffStockAccount' END AS CheckName,
			    aou.DisplayName                                                               AS OrganizationalUnit,
			    CASE WHEN l.IsService = 1
			         THEN 'Ydelser på købsfakturaer er manuelt flyttet til en lagerkonto'
			         ELSE 'Lagerprodukter på købsfakturaer er bogført på en konto uden for lagerkontiene' END AS Problem,
			    2                                                                             AS Prio,
			    'Konto'                                                                       AS RelatedType1,
			    CAST(l.Account AS nvarchar(4000))                                             AS RelatedEntity1,
			    'Købsfakturaer'                                                               AS RelatedType2,
			    LEFT(l.Invoices, 4000)                                                        AS RelatedEntity2,
			    LEFT('Seneste 12 mdr.: ' + CAST(l.Lines AS nvarchar(20)) + ' linjer, ' + FORMAT(l.Amount, 'N2', 'da-DK') + ' kr. '
			         + CASE WHEN l.IsService = 1
			                THEN 'Ydelser danner ikke lager, så beløbet øger bogført lager uden en lagerbevægelse.'
			                ELSE 'Varen er lagt på lager, men købet er ikke bogført på lagerkontoen — bogført lager er for lavt.' END, 2000) AS Remark,
			    'Data'                                                                        AS Category,
			    l.Amount                                                                      AS ImpactAmount,
			    'Ret kontoen på fakturalinjen fremover. Det bogførte rettes med en finanspostering mellem kontiene.' AS FixHint
			FROM (
			    SELECT pi.OrganizationalUnitId, pil.FinancialData_StockAccountNumber AS Account,
			        CASE WHEN pil.InventoryItemData_ProductKind = 4 THEN 1 ELSE 0 END AS IsService,
			        COUNT(*) AS Lines, SUM(pil.Amount) AS Amount,
			        STRING_AGG(CAST(pi.Identifier AS nvarchar(max)), ', ') WITHIN GROUP (ORDER BY pi.InvoiceDate DESC) AS Invoices
			    FROM Qualara#Prod03#master#Financial._s_.PurchaseInvoiceItems pil
			    INNER JOIN Qualara#Prod03#master#Financial._s_.PurchaseInvoices pi ON pi.Id = pil.PurchaseInvoiceId
			    INNER JOIN Qualara#Prod03#master#Accounting._s_.OrganizationalUnitMetadataRecordView oumrv ON oumrv.OrganizationalUnitId = pi.OrganizationalUnitId
			    WHERE pi.InvoiceDate >= @window
			      AND pi.State IN (4,6,7)
			      AND pil.FinancialData_StockAccountNumber IS NOT NULL
			      AND (
			            -- service line, manually changed, now on a stock account its category did not give it
			            (pil.InventoryItemData_ProductKind = 4
			             AND pil.IsFinancialDataChangedManually = 1
			             AND EXISTS (SELECT 1 FROM @stockaccmeta s WHERE s.MetadataRecordId = oumrv.MetadataRecordId AND s.AccountNumber = pil.FinancialData_StockAccountNumber)
			             AND NOT EXISTS (SELECT 1 FROM @stockaccmeta s WHERE s.MetadataRecordId = oumrv.MetadataRecordId AND s.AccountNumber = pil.FinancialData_AdditionStockAccountNumber))
			         OR
			            -- stock product booked off the stock accounts although its category books stock
			            (pil.InventoryItemData_ProductKind IN (1,2,3)
			             AND NOT EXISTS (SELECT 1 FROM @stockaccmeta s WHERE s.MetadataRecordId = oumrv.MetadataRecordId AND s.AccountNumber = pil.FinancialData_StockAccountNumber)
			             AND EXISTS (SELECT 1 FROM @stockaccmeta s WHERE s.MetadataRecordId = oumrv.MetadataRecordId AND s.AccountNumber = pil.FinancialData_AdditionStockAccountNumber))
			      )
			    GROUP BY pi.OrganizationalUnitId, pil.FinancialData_StockAccountNumber, CASE WHEN pil.InventoryItemData_ProductKind = 4 THEN 1 ELSE 0 END
			) l
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou ON aou.Id = l.OrganizationalUnitId
			WHERE ABS(l.Amount) >= 100;
			""", "Data"),

		new("ManualPostings", """
			declare @cat table (
			    OuId         int,
			    CategoryId   int,
			    Category     nvarchar(255),
			    AutoBook     bit,
			    AddAcc       int,
			    SubAcc       int,
			    UsedAddAcc   int,
			    UsedSubAcc   int,
			    CogsAcc      int,
			    UsedCogsAcc  int,
			    SalesAcc     int,
			    UsedSalesAcc int,
			    DiscountAcc  int,
			    HasStockable bit,
			    HasService   bit,
			    PRIMARY KEY (OuId, CategoryId)
			);
			declare @stockacc table (
			    OuId          int,
			    AccountNumber int,
			    PRIMARY KEY (OuId, AccountNumber)
			);
			declare @stockaccmeta table (
			    MetadataRecordId int,
			    AccountNumber    int,
			    PRIMARY KEY (MetadataRecordId, AccountNumber)
			);

			insert into @cat
			select r.OrganizationalUnitId, r.ProductCategoryId, pc.DisplayName, pcp.IsAutoBookStockAllowed,
			    pcp.AdditionStockAccountNumber, pcp.SubstractionStockAccountNumber,
			    pcp.UsedAdditionStockAccountNumber, pcp.UsedSubstractionStockAccountNumber,
			    pcp.CostOfSalesAccountNumber, pcp.UsedCostOfSalesAccountNumber,
			    pcp.SalesAccountNumber, pcp.UsedSalesAccountNumber, pcp.DiscountAccountNumber,
			    case when exists (select 1 from Qualara#Prod03#master#Inventory._s_.Products p
			                      where p.CategoryId = r.ProductCategoryId and p.Kind in (1,2,3)) then 1 else 0 end,
			    case when exists (select 1 from Qualara#Prod03#master#Inventory._s_.Products p
			                      where p.CategoryId = r.ProductCategoryId and p.Kind = 4) then 1 else 0 end
			from (
			    select pcpr.*, row_number() over (partition by pcpr.OrganizationalUnitId, pcpr.ProductCategoryId order by pcpr.Id desc) as rn
			    from Qualara#Prod03#master#Inventory._s_.ProductCategoryPropsRecords pcpr
			    where pcpr.IsArchived = 0
			) r
			inner join Qualara#Prod03#master#Inventory._s_.ProductCategoryProps pcp on pcp.Id = r.ItemId
			inner join Qualara#Prod03#master#Inventory._s_.ProductCategories pc on pc.Id = r.ProductCategoryId
			where r.rn = 1
			    -- deleted categories, and the one that exists to block booking (its error account is the point), are not findings
			    and pc.DeleteInfo_At is null
			    and pc.CannotBeBooked = 0;

			-- The regnskab's account groups: Inventory (Lager) and Revenue (Omsætning) are the authority on which accounts are
			-- stock and sales accounts — the same groups SaperaBI's reconciliation uses. Hourly work (Timearbejde) and rental
			-- (Udlejning) are revenue too, so their accounts count as Revenue here.
			declare @groupacc table (
			    MetadataRecordId int,
			    SystemName       varchar(50),
			    AccountNumber    int,
			    PRIMARY KEY (MetadataRecordId, SystemName, AccountNumber)
			);
			insert into @groupacc
			select distinct ag.MetadataRecordId, case when ag.SystemName in ('HourlyWork', 'Rental') then 'Revenue' else ag.SystemName end, a.Number
			from Qualara#Prod03#master#Accounting._s_.AccountGroups ag
			inner join Qualara#Prod03#master#Accounting._s_.AccountGroupAccounts aga on aga.AccountGroup_Id = ag.Id
			inner join Qualara#Prod03#master#Accounting._s_.Accounts a on a.Id = aga.Account_Id
			where ag.SystemName in ('Inventory', 'Revenue', 'HourlyWork', 'Rental');

			-- Stock accounts as the category setup sees them: an account the stockable, auto-booking categories use in a stock
			-- role (addition/subtraction) more often than categories use it as cost of sales. Used to check the Inventory group,
			-- and as the stock accounts of a regnskab whose Inventory group is empty.
			declare @derived table (
			    OuId          int,
			    AccountNumber int,
			    PRIMARY KEY (OuId, AccountNumber)
			);
			insert into @derived (OuId, AccountNumber)
			select x.OuId, x.AccountNumber
			from (
			    select r.OuId, r.AccountNumber, sum(r.IsStock) as StockCategories, sum(r.IsCogs) as CogsCategories
			    from (
			        select c.OuId, c.CategoryId, v.n as AccountNumber, max(v.isStock) as IsStock, max(1 - v.isStock) as IsCogs
			        from @cat c
			        cross apply (values (c.AddAcc, 1), (c.SubAcc, 1), (c.UsedAddAcc, 1), (c.UsedSubAcc, 1),
			                            (c.CogsAcc, 0), (c.UsedCogsAcc, 0)) v(n, isStock)
			        where v.n is not null and v.n <> 0
			          and (v.isStock = 0 or (c.AutoBook = 1 and c.HasStockable = 1))
			        group by c.OuId, c.CategoryId, v.n
			    ) r
			    group by r.OuId, r.AccountNumber
			) x
			where x.StockCategories > x.CogsCategories;

			insert into @stockaccmeta (MetadataRecordId, AccountNumber)
			select MetadataRecordId, AccountNumber from @groupacc where SystemName = 'Inventory'
			union
			select oumrv.MetadataRecordId, d.AccountNumber
			from @derived d
			inner join Qualara#Prod03#master#Accounting._s_.OrganizationalUnitMetadataRecordView oumrv
			    on oumrv.OrganizationalUnitId = d.OuId
			where not exists (select 1 from @groupacc g where g.MetadataRecordId = oumrv.MetadataRecordId and g.SystemName = 'Inventory');

			insert into @stockacc (OuId, AccountNumber)
			select distinct oumrv.OrganizationalUnitId, s.AccountNumber
			from @stockaccmeta s
			inner join Qualara#Prod03#master#Accounting._s_.OrganizationalUnitMetadataRecordView oumrv
			    on oumrv.MetadataRecordId = s.MetadataRecordId;

			declare @window datetimeoffset = dateadd(month, -12, sysdatetimeoffset());

			-- Sales accounts per regnskab: the Revenue group, or (empty group) the sales accounts the categories use.
			declare @salesaccmeta table (MetadataRecordId int, AccountNumber int, PRIMARY KEY (MetadataRecordId, AccountNumber));
			insert into @salesaccmeta
			select MetadataRecordId, AccountNumber from @groupacc where SystemName = 'Revenue'
			union
			select oumrv.MetadataRecordId, v.n
			from @cat c
			cross apply (values (c.SalesAcc), (c.UsedSalesAcc)) v(n)
			inner join Qualara#Prod03#master#Accounting._s_.OrganizationalUnitMetadataRecordView oumrv on oumrv.OrganizationalUnitId = c.OuId
			where v.n is not null
			  and not exists (select 1 from @groupacc g where g.MetadataRecordId = oumrv.MetadataRecordId and g.SystemName = 'Revenue')
			  and not exists (select 1 from @stockaccmeta s where s.MetadataRecordId = oumrv.MetadataRecordId and s.AccountNumber = v.n);

			-- Sapera's own operations start with the regnskab's first system posting (invoice, POS, stock booking). Postings dated
			-- before it are history brought over from the old system (a conversion draft), not manual corrections: a regnskab
			-- without any system posting yet has nothing to report.
			declare @firstsystem table (MetadataRecordId int PRIMARY KEY, FinancialDate datetimeoffset);
			insert into @firstsystem
			select de.MetadataRecordId, min(de.FinancialDate)
			from Qualara#Prod03#master#Accounting._s_.DraftEntries de
			where de.IsSystem = 1
			group by de.MetadataRecordId;

			-- Postings a user made in a draft (DraftEntries.IsSystem = 0) directly on a stock or sales account over the window.
			-- Year-end closing entries are left out. A manual posting on a stock account moves booked stock without a stock
			-- movement; often a deliberate correction by the accountant, so it is operations information, not a setup error.
			SELECT
			    CASE WHEN m.IsStock = 1 THEN 'ManualPostingOnStockAccount' ELSE 'ManualPostingOnSalesAccount' END AS CheckName,
			    aou.DisplayName                                                               AS OrganizationalUnit,
			    CASE WHEN m.IsStock = 1 THEN 'Manuelle posteringer direkte på lagerkonto'
			         ELSE 'Manuelle posteringer direkte på salgskonto' END                    AS Problem,
			    CASE WHEN m.IsStock = 1 THEN 3 ELSE 4 END                                     AS Prio,
			    'Konto'                                                                       AS RelatedType1,
			    CAST(m.Number AS nvarchar(4000))                                              AS RelatedEntity1,
			    'Bilag'                                                                       AS RelatedType2,
			    LEFT(m.Appendixes, 4000)                                                      AS RelatedEntity2,
			    LEFT('Seneste 12 mdr.: ' + CAST(m.Entries AS nvarchar(20)) + ' posteringer, ' + FORMAT(m.Amount, 'N2', 'da-DK') + ' kr. '
			         + CASE WHEN m.IsStock = 1
			                THEN 'Flytter bogført lager uden en lagerbevægelse — afstem mod lagerværdien. Ofte en bevidst regulering.'
			                ELSE 'Omsætning uden en salgslinje bag — indgår i bogført omsætning, men ikke i salgsrapporterne.' END, 2000) AS Remark,
			    'Drift'                                                                       AS Category,
			    m.Amount                                                                      AS ImpactAmount,
			    CASE WHEN m.IsStock = 1 THEN 'Gennemgå bilagene. Er det en regulering, så sørg for at lagerværdien er reguleret tilsvarende.'
			         ELSE 'Gennemgå bilagene. Salg bør bogføres via faktura eller kasse.' END AS FixHint
			FROM (
			    SELECT fe.MetadataRecordId, a.Number, k.IsStock,
			        COUNT(*) AS Entries, SUM(fe.Amount) AS Amount,
			        STRING_AGG(CAST(fe.AppendixNo AS nvarchar(max)), ', ') WITHIN GROUP (ORDER BY fe.FinancialDate DESC) AS Appendixes
			    FROM Qualara#Prod03#master#Accounting._s_.FinancialEntries fe
			    INNER JOIN Qualara#Prod03#master#Accounting._s_.DraftEntries de ON de.Id = fe.DraftEntry_Id
			    INNER JOIN Qualara#Prod03#master#Accounting._s_.Accounts a ON a.Id = fe.FinancialAccount_Id
			    CROSS APPLY (
			        SELECT 1 AS IsStock WHERE EXISTS (SELECT 1 FROM @stockaccmeta s WHERE s.MetadataRecordId = fe.MetadataRecordId AND s.AccountNumber = a.Number)
			        UNION ALL
			        SELECT 0 WHERE EXISTS (SELECT 1 FROM @salesaccmeta s WHERE s.MetadataRecordId = fe.MetadataRecordId AND s.AccountNumber = a.Number)
			    ) k
			    INNER JOIN @firstsystem fs ON fs.MetadataRecordId = fe.MetadataRecordId
			    WHERE de.IsSystem = 0
			      AND fe.FinancialDate >= @window
			      AND fe.FinancialDate >= fs.FinancialDate
			      AND fe.ClosingEntryKind IS NULL
			    GROUP BY fe.MetadataRecordId, a.Number, k.IsStock
			) m
			INNER JOIN (
			    SELECT MetadataRecordId, MIN(RootOrganizationalUnitId) AS RootOrganizationalUnitId
			    FROM Qualara#Prod03#master#Accounting._s_.MetadataRecordRootOrganizationalUnitView
			    GROUP BY MetadataRecordId
			) RootOU ON RootOU.MetadataRecordId = m.MetadataRecordId
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou ON aou.Id = RootOU.RootOrganizationalUnitId
			WHERE ABS(m.Amount) >= 100;
			""", "Drift"),

		new("StockEntriesAwaitingBooking", """
			declare @cat table (
			    OuId         int,
			    CategoryId   int,
			    Category     nvarchar(255),
			    AutoBook     bit,
			    AddAcc       int,
			    SubAcc       int,
			    UsedAddAcc   int,
			    UsedSubAcc   int,
			    CogsAcc      int,
			    UsedCogsAcc  int,
			    SalesAcc     int,
			    UsedSalesAcc int,
			    DiscountAcc  int,
			    HasStockable bit,
			    HasService   bit,
			    PRIMARY KEY (OuId, CategoryId)
			);
			declare @stockacc table (
			    OuId          int,
			    AccountNumber int,
			    PRIMARY KEY (OuId, AccountNumber)
			);
			declare @stockaccmeta table (
			    MetadataRecordId int,
			    AccountNumber    int,
			    PRIMARY KEY (MetadataRecordId, AccountNumber)
			);

			insert into @cat
			select r.OrganizationalUnitId, r.ProductCategoryId, pc.DisplayName, pcp.IsAutoBookStockAllowed,
			    pcp.AdditionStockAccountNumber, pcp.SubstractionStockAccountNumber,
			    pcp.UsedAdditionStockAccountNumber, pcp.UsedSubstractionStockAccountNumber,
			    pcp.CostOfSalesAccountNumber, pcp.UsedCostOfSalesAccountNumber,
			    pcp.SalesAccountNumber, pcp.UsedSalesAccountNumber, pcp.DiscountAccountNumber,
			    case when exists (select 1 from Qualara#Prod03#master#Inventory._s_.Products p
			                      where p.CategoryId = r.ProductCategoryId and p.Kind in (1,2,3)) then 1 else 0 end,
			    case when exists (select 1 from Qualara#Prod03#master#Inventory._s_.Products p
			                      where p.CategoryId = r.ProductCategoryId and p.Kind = 4) then 1 else 0 end
			from (
			    select pcpr.*, row_number() over (partition by pcpr.OrganizationalUnitId, pcpr.ProductCategoryId order by pcpr.Id desc) as rn
			    from Qualara#Prod03#master#Inventory._s_.ProductCategoryPropsRecords pcpr
			    where pcpr.IsArchived = 0
			) r
			inner join Qualara#Prod03#master#Inventory._s_.ProductCategoryProps pcp on pcp.Id = r.ItemId
			inner join Qualara#Prod03#master#Inventory._s_.ProductCategories pc on pc.Id = r.ProductCategoryId
			where r.rn = 1
			    -- deleted categories, and the one that exists to block booking (its error account is the point), are not findings
			    and pc.DeleteInfo_At is null
			    and pc.CannotBeBooked = 0;

			-- The regnskab's account groups: Inventory (Lager) and Revenue (Omsætning) are the authority on which accounts are
			-- stock and sales accounts — the same groups SaperaBI's reconciliation uses. Hourly work (Timearbejde) and rental
			-- (Udlejning) are revenue too, so their accounts count as Revenue here.
			declare @groupacc table (
			    MetadataRecordId int,
			    SystemName       varchar(50),
			    AccountNumber    int,
			    PRIMARY KEY (MetadataRecordId, SystemName, AccountNumber)
			);
			insert into @groupacc
			select distinct ag.MetadataRecordId, case when ag.SystemName in ('HourlyWork', 'Rental') then 'Revenue' else ag.SystemName end, a.Number
			from Qualara#Prod03#master#Accounting._s_.AccountGroups ag
			inner join Qualara#Prod03#master#Accounting._s_.AccountGroupAccounts aga on aga.AccountGroup_Id = ag.Id
			inner join Qualara#Prod03#master#Accounting._s_.Accounts a on a.Id = aga.Account_Id
			where ag.SystemName in ('Inventory', 'Revenue', 'HourlyWork', 'Rental');

			-- Stock accounts as the category setup sees them: an account the stockable, auto-booking categories use in a stock
			-- role (addition/subtraction) more often than categories use it as cost of sales. Used to check the Inventory group,
			-- and as the stock accounts of a regnskab whose Inventory group is empty.
			declare @derived table (
			    OuId          int,
			    AccountNumber int,
			    PRIMARY KEY (OuId, AccountNumber)
			);
			insert into @derived (OuId, AccountNumber)
			select x.OuId, x.AccountNumber
			from (
			    select r.OuId, r.AccountNumber, sum(r.IsStock) as StockCategories, sum(r.IsCogs) as CogsCategories
			    from (
			        select c.OuId, c.CategoryId, v.n as AccountNumber, max(v.isStock) as IsStock, max(1 - v.isStock) as IsCogs
			        from @cat c
			        cross apply (values (c.AddAcc, 1), (c.SubAcc, 1), (c.UsedAddAcc, 1), (c.UsedSubAcc, 1),
			                            (c.CogsAcc, 0), (c.UsedCogsAcc, 0)) v(n, isStock)
			        where v.n is not null and v.n <> 0
			          and (v.isStock = 0 or (c.AutoBook = 1 and c.HasStockable = 1))
			        group by c.OuId, c.CategoryId, v.n
			    ) r
			    group by r.OuId, r.AccountNumber
			) x
			where x.StockCategories > x.CogsCategories;

			insert into @stockaccmeta (MetadataRecordId, AccountNumber)
			select MetadataRecordId, AccountNumber from @groupacc where SystemName = 'Inventory'
			union
			select oumrv.MetadataRecordId, d.AccountNumber
			from @derived d
			inner join Qualara#Prod03#master#Accounting._s_.OrganizationalUnitMetadataRecordView oumrv
			    on oumrv.OrganizationalUnitId = d.OuId
			where not exists (select 1 from @groupacc g where g.MetadataRecordId = oumrv.MetadataRecordId and g.SystemName = 'Inventory');

			insert into @stockacc (OuId, AccountNumber)
			select distinct oumrv.OrganizationalUnitId, s.AccountNumber
			from @stockaccmeta s
			inner join Qualara#Prod03#master#Accounting._s_.OrganizationalUnitMetadataRecordView oumrv
			    on oumrv.MetadataRecordId = s.MetadataRecordId;

			-- Stock entries older than a week that never got a financial date, for products whose category books stock: they
			-- are in the stock value but not yet booked. One finding per OU. Window 12 months back.
			SELECT
			    'StockEntriesAwaitingBooking'                                                 AS CheckName,
			    aou.DisplayName                                                               AS OrganizationalUnit,
			    'Lagerposter er ikke bogført i finans (ingen finansdato)'                     AS Problem,
			    3                                                                             AS Prio,
			    'Lagerbilag/poster'                                                          AS RelatedType1,
			    CAST(w.Entries AS nvarchar(4000))                                             AS RelatedEntity1,
			    'Ældste'                                                                      AS RelatedType2,
			    CONVERT(nvarchar(20), w.Oldest, 105)                                          AS RelatedEntity2,
			    LEFT('Lagerværdi uden finansdato: ' + FORMAT(w.Amount, 'N2', 'da-DK') + ' kr. De tæller med i lagerværdien, men ikke i bogført lager.', 2000) AS Remark,
			    'Drift'                                                                       AS Category,
			    w.Amount                                                                      AS ImpactAmount,
			    'Kør Afstem (lagerbogføring) for perioden. Bliver posterne stående, så tjek fejlede lagerreguleringer.' AS FixHint
			FROM (
			    -- Per stock voucher first: a location transfer has entries without a financial date that net to zero on the
			    -- voucher and needs no booking. Reservations (Kind 4) are booked when dispatched, so they are left out.
			    SELECT v.OrganizationalUnitId, SUM(v.Entries) AS Entries, SUM(v.Amount) AS Amount, SUM(ABS(v.Amount)) AS AbsAmount, MIN(v.Oldest) AS Oldest
			    FROM (
			        SELECT se.OrganizationalUnitId, se.Appendix_Id, COUNT(*) AS Entries, SUM(se.Count * se.CostPrice) AS Amount, MIN(se.StockDate) AS Oldest
			        FROM Qualara#Prod03#master#Inventory._s_.StockEntries se
			        INNER JOIN Qualara#Prod03#master#Inventory._s_.Products p ON p.Id = se.Product_Id
			        INNER JOIN @cat c ON c.OuId = se.OrganizationalUnitId AND c.CategoryId = p.CategoryId
			        WHERE se.FinancialDate IS NULL
			          AND se.Kind <> 4
			          AND se.StockDate >= dateadd(month, -12, sysdatetimeoffset())
			          AND se.StockDate < dateadd(day, -7, sysdatetimeoffset())
			          AND p.Kind IN (1,2,3)
			          AND c.AutoBook = 1
			        GROUP BY se.OrganizationalUnitId, se.Appendix_Id
			        HAVING ABS(SUM(se.Count * se.CostPrice)) >= 10
			    ) v
			    GROUP BY v.OrganizationalUnitId
			) w
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou ON aou.Id = w.OrganizationalUnitId
			WHERE w.AbsAmount >= 100;
			""", "Drift"),

		new("StockDraftCostPriceAdjustmentNotBooked", """
			SELECT
			    'StockDraftCostPriceAdjustmentNotBooked'                                      AS CheckName,
			    aou.DisplayName                                                               AS OrganizationalUnit,
			    'Kostpris-reguleringer på lagerkladder er ikke bogført i finans'              AS Problem,
			    2                                                                             AS Prio,
			    'Reguleringer'                                                                AS RelatedType1,
			    CAST(u.Adjustments AS nvarchar(4000))                                         AS RelatedEntity1,
			    'Seneste lagerbilag'                                                          AS RelatedType2,
			    CAST(u.LastAppendixNo AS nvarchar(20))                                        AS RelatedEntity2,
			    LEFT('Lagerposternes kostpris er reguleret efter bogføringen af lagerkladden, men reguleringen er ikke bogført. Lagerværdi minus bogført lager: '
			         + FORMAT(u.Amount, 'N2', 'da-DK') + ' kr. Vises på Afstemning pr. dag som ''* Kostpris reguleret efter bogføring''.', 2000) AS Remark,
			    'Data'                                                                        AS Category,
			    u.Amount                                                                      AS ImpactAmount,
			    'Kendt fejl i Sapera ved lagerkladder (fx flytning mellem lokationer). Indtil den er rettet: bogfør beløbet manuelt mellem lagerkonto og vareforbrug.' AS FixHint
			FROM (
			    SELECT se.OrganizationalUnitId, COUNT(*) AS Adjustments,
			           SUM(se.Count * (r.CostPriceAfter - r.CostPriceBefore)) AS Amount,
			           MAX(sa.AppendixNo) AS LastAppendixNo
			    FROM Qualara#Prod03#master#Inventory._s_.StockEntryCostPriceAdjustmentRecords r
			    INNER JOIN Qualara#Prod03#master#Inventory._s_.StockEntries se ON se.Id = r.StockEntryId
			    LEFT JOIN Qualara#Prod03#master#Inventory._s_.StockAppendixes sa ON sa.Id = se.Appendix_Id
			    WHERE r.IsAccountingHandled = 0
			      AND se.StockDraft_Id IS NOT NULL
			      AND se.IsAccountingGenerated = 1
			      AND se.StockDate >= DATEADD(month, -12, SYSDATETIMEOFFSET())
			    GROUP BY se.OrganizationalUnitId
			) u
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou ON aou.Id = u.OrganizationalUnitId
			WHERE ABS(u.Amount) >= 100;
			""", "Data"),

		new("StockDraftVatOnStockOnlyVoucher", """
			declare @cat table (
			    OuId         int,
			    CategoryId   int,
			    Category     nvarchar(255),
			    AutoBook     bit,
			    AddAcc       int,
			    SubAcc       int,
			    UsedAddAcc   int,
			    UsedSubAcc   int,
			    CogsAcc      int,
			    UsedCogsAcc  int,
			    SalesAcc     int,
			    UsedSalesAcc int,
			    DiscountAcc  int,
			    HasStockable bit,
			    HasService   bit,
			    PRIMARY KEY (OuId, CategoryId)
			);
			declare @stockacc table (
			    OuId          int,
			    AccountNumber int,
			    PRIMARY KEY (OuId, AccountNumber)
			);
			declare @stockaccmeta table (
			    MetadataRecordId int,
			    AccountNumber    int,
			    PRIMARY KEY (MetadataRecordId, AccountNumber)
			);

			insert into @cat
			select r.OrganizationalUnitId, r.ProductCategoryId, pc.DisplayName, pcp.IsAutoBookStockAllowed,
			    pcp.AdditionStockAccountNumber, pcp.SubstractionStockAccountNumber,
			    pcp.UsedAdditionStockAccountNumber, pcp.UsedSubstractionStockAccountNumber,
			    pcp.CostOfSalesAccountNumber, pcp.UsedCostOfSalesAccountNumber,
			    pcp.SalesAccountNumber, pcp.UsedSalesAccountNumber, pcp.DiscountAccountNumber,
			    case when exists (select 1 from Qualara#Prod03#master#Inventory._s_.Products p
			                      where p.CategoryId = r.ProductCategoryId and p.Kind in (1,2,3)) then 1 else 0 end,
			    case when exists (select 1 from Qualara#Prod03#master#Inventory._s_.Products p
			                      where p.CategoryId = r.ProductCategoryId and p.Kind = 4) then 1 else 0 end
			from (
			    select pcpr.*, row_number() over (partition by pcpr.OrganizationalUnitId, pcpr.ProductCategoryId order by pcpr.Id desc) as rn
			    from Qualara#Prod03#master#Inventory._s_.ProductCategoryPropsRecords pcpr
			    where pcpr.IsArchived = 0
			) r
			inner join Qualara#Prod03#master#Inventory._s_.ProductCategoryProps pcp on pcp.Id = r.ItemId
			inner join Qualara#Prod03#master#Inventory._s_.ProductCategories pc on pc.Id = r.ProductCategoryId
			where r.rn = 1
			    -- deleted categories, and the one that exists to block booking (its error account is the point), are not findings
			    and pc.DeleteInfo_At is null
			    and pc.CannotBeBooked = 0;

			-- The regnskab's account groups: Inventory (Lager) and Revenue (Omsætning) are the authority on which accounts are
			-- stock and sales accounts — the same groups SaperaBI's reconciliation uses. Hourly work (Timearbejde) and rental
			-- (Udlejning) are revenue too, so their accounts count as Revenue here.
			declare @groupacc table (
			    MetadataRecordId int,
			    SystemName       varchar(50),
			    AccountNumber    int,
			    PRIMARY KEY (MetadataRecordId, SystemName, AccountNumber)
			);
			insert into @groupacc
			select distinct ag.MetadataRecordId, case when ag.SystemName in ('HourlyWork', 'Rental') then 'Revenue' else ag.SystemName end, a.Number
			from Qualara#Prod03#master#Accounting._s_.AccountGroups ag
			inner join Qualara#Prod03#master#Accounting._s_.AccountGroupAccounts aga on aga.AccountGroup_Id = ag.Id
			inner join Qualara#Prod03#master#Accounting._s_.Accounts a on a.Id = aga.Account_Id
			where ag.SystemName in ('Inventory', 'Revenue', 'HourlyWork', 'Rental');

			-- Stock accounts as the category setup sees them: an account the stockable, auto-booking categories use in a stock
			-- role (addition/subtraction) more often than categories use it as cost of sales. Used to check the Inventory group,
			-- and as the stock accounts of a regnskab whose Inventory group is empty.
			declare @derived table (
			    OuId          int,
			    AccountNumber int,
			    PRIMARY KEY (OuId, AccountNumber)
			);
			insert into @derived (OuId, AccountNumber)
			select x.OuId, x.AccountNumber
			from (
			    select r.OuId, r.AccountNumber, sum(r.IsStock) as StockCategories, sum(r.IsCogs) as CogsCategories
			    from (
			        select c.OuId, c.CategoryId, v.n as AccountNumber, max(v.isStock) as IsStock, max(1 - v.isStock) as IsCogs
			        from @cat c
			        cross apply (values (c.AddAcc, 1), (c.SubAcc, 1), (c.UsedAddAcc, 1), (c.UsedSubAcc, 1),
			                            (c.CogsAcc, 0), (c.UsedCogsAcc, 0)) v(n, isStock)
			        where v.n is not null and v.n <> 0
			          and (v.isStock = 0 or (c.AutoBook = 1 and c.HasStockable = 1))
			        group by c.OuId, c.CategoryId, v.n
			    ) r
			    group by r.OuId, r.AccountNumber
			) x
			where x.StockCategories > x.CogsCategories;

			insert into @stockaccmeta (MetadataRecordId, AccountNumber)
			select MetadataRecordId, AccountNumber from @groupacc where SystemName = 'Inventory'
			union
			select oumrv.MetadataRecordId, d.AccountNumber
			from @derived d
			inner join Qualara#Prod03#master#Accounting._s_.OrganizationalUnitMetadataRecordView oumrv
			    on oumrv.OrganizationalUnitId = d.OuId
			where not exists (select 1 from @groupacc g where g.MetadataRecordId = oumrv.MetadataRecordId and g.SystemName = 'Inventory');

			insert into @stockacc (OuId, AccountNumber)
			select distinct oumrv.OrganizationalUnitId, s.AccountNumber
			from @stockaccmeta s
			inner join Qualara#Prod03#master#Accounting._s_.OrganizationalUnitMetadataRecordView oumrv
			    on oumrv.MetadataRecordId = s.MetadataRecordId;

			-- The vouchers first (stock-draft VAT entries are few), then their stock-draft entries netted per account.
			declare @vatvoucher table (
			    MetadataRecordId int,
			    AppendixNo       int,
			    VatAccountId     int,
			    PRIMARY KEY (MetadataRecordId, AppendixNo, VatAccountId)
			);
			insert into @vatvoucher
			select distinct fe.MetadataRecordId, fe.AppendixNo, fe.FinancialAccount_Id
			from Qualara#Prod03#master#Accounting._s_.FinancialEntries fe
			where fe.ExternalReference_SourceType = 'StockEntry'
			  and fe.CreationReasonKind in (2, 4)
			  and fe.FinancialDate >= dateadd(month, -12, sysdatetimeoffset())
			  and fe.ClosingEntryKind is null;

			declare @vataccount table (
			    MetadataRecordId int,
			    AppendixNo       int,
			    AccountNumber    int,
			    IsVat            bit,
			    Amount           decimal(19, 2),
			    PRIMARY KEY (MetadataRecordId, AppendixNo, AccountNumber, IsVat)
			);
			-- All entries on the voucher, also manual ones booked on it later: a manual correction that moves the VAT back to the
			-- stock account nets the VAT account to zero, and the voucher is no longer flagged. A VAT account is one a stock-draft
			-- VAT entry on the voucher was booked on.
			insert into @vataccount
			select fe.MetadataRecordId, fe.AppendixNo, a.Number,
			    case when exists (select 1 from @vatvoucher va
			                      where va.MetadataRecordId = fe.MetadataRecordId and va.AppendixNo = fe.AppendixNo
			                        and va.VatAccountId = fe.FinancialAccount_Id)
			         then 1 else 0 end,
			    sum(fe.Amount)
			from (select distinct MetadataRecordId, AppendixNo from @vatvoucher) v
			inner join Qualara#Prod03#master#Accounting._s_.FinancialEntries fe
			    on fe.MetadataRecordId = v.MetadataRecordId and fe.AppendixNo = v.AppendixNo
			inner join Qualara#Prod03#master#Accounting._s_.Accounts a on a.Id = fe.FinancialAccount_Id
			where fe.ClosingEntryKind is null
			group by fe.MetadataRecordId, fe.AppendixNo, fe.FinancialAccount_Id, a.Number;

			SELECT
			    'StockDraftVatOnStockOnlyVoucher'                                             AS CheckName,
			    aou.DisplayName                                                               AS OrganizationalUnit,
			    'Lagerkladde mellem lagerkonti er bogført med moms'                           AS Problem,
			    2                                                                             AS Prio,
			    'Finansbilag'                                                                 AS RelatedType1,
			    LEFT(CAST(x.Vouchers AS nvarchar(20)) + ' (seneste ' + CAST(x.LastAppendixNo AS nvarchar(20)) + ')', 4000) AS RelatedEntity1,
			    'Momskonti'                                                                   AS RelatedType2,
			    LEFT(x.VatAccounts, 4000)                                                     AS RelatedEntity2,
			    LEFT('Bilag fra lagerkladder, der kun flytter værdi mellem lagerkonti, har fået moms på '
			         + FORMAT(x.Vat, 'N2', 'da-DK') + ' kr. Momsen er trukket ud af lagerværdien i finans og står på momskontoen, selv om der ikke er købt noget.', 2000) AS Remark,
			    'Drift'                                                                       AS Category,
			    x.Vat                                                                         AS ImpactAmount,
			    'Brug en lagerkladde med ''Fritaget for moms'' til flytninger mellem lokationer, eller fjern momskoden fra lagerkontoen. Flyt momsen tilbage til lagerkontoen med en manuel postering.' AS FixHint
			FROM (
			    SELECT v.MetadataRecordId, COUNT(*) AS Vouchers, SUM(v.Vat) AS Vat, MAX(v.AppendixNo) AS LastAppendixNo,
			           (SELECT STRING_AGG(CAST(n.AccountNumber AS nvarchar(20)), ', ')
			            FROM (SELECT DISTINCT AccountNumber FROM @vataccount WHERE IsVat = 1 AND MetadataRecordId = v.MetadataRecordId) n) AS VatAccounts
			    FROM (
			        SELECT va.MetadataRecordId, va.AppendixNo, SUM(va.Amount) AS Vat
			        FROM @vataccount va
			        WHERE va.IsVat = 1
			        GROUP BY va.MetadataRecordId, va.AppendixNo
			        HAVING ABS(SUM(va.Amount)) >= 0.01
			    ) v
			    -- Every non-VAT account with a balance left on the voucher must be a stock account.
			    WHERE NOT EXISTS (
			        SELECT 1
			        FROM @vataccount o
			        WHERE o.MetadataRecordId = v.MetadataRecordId AND o.AppendixNo = v.AppendixNo
			          AND o.IsVat = 0
			          AND ABS(o.Amount) >= 0.01
			          AND NOT EXISTS (SELECT 1 FROM @stockaccmeta s WHERE s.MetadataRecordId = o.MetadataRecordId AND s.AccountNumber = o.AccountNumber))
			    GROUP BY v.MetadataRecordId
			) x
			INNER JOIN (
			    SELECT MetadataRecordId, MIN(RootOrganizationalUnitId) AS RootOrganizationalUnitId
			    FROM Qualara#Prod03#master#Accounting._s_.MetadataRecordRootOrganizationalUnitView
			    GROUP BY MetadataRecordId
			) RootOU ON RootOU.MetadataRecordId = x.MetadataRecordId
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou ON aou.Id = RootOU.RootOrganizationalUnitId
			WHERE ABS(x.Vat) >= 10;
			""", "Drift"),

		new("PosSalesNotSettled", """
			SELECT
			    'PosSalesNotSettled'                                                          AS CheckName,
			    aou.DisplayName                                                               AS OrganizationalUnit,
			    'Kassesalg er ikke opgjort'                                                   AS Problem,
			    2                                                                             AS Prio,
			    'Kasse'                                                                       AS RelatedType1,
			    LEFT(cr.DisplayName, 4000)                                                    AS RelatedEntity1,
			    'Ældste salg'                                                                 AS RelatedType2,
			    CONVERT(nvarchar(20), u.Oldest, 105)                                          AS RelatedEntity2,
			    LEFT(CAST(u.Sales AS nvarchar(20)) + ' salg for ' + FORMAT(u.Amount, 'N2', 'da-DK')
			         + ' kr. er ikke med i en kasseopgørelse. Vareforbrug og omsætning bogføres først ved opgørelsen.', 2000) AS Remark,
			    'Drift'                                                                       AS Category,
			    u.Amount                                                                      AS ImpactAmount,
			    'Lav kasseopgørelsen for kassen. Er kassen ude af brug, så opgør den en sidste gang.' AS FixHint
			FROM (
			    SELECT s.CashRegister_Id, COUNT(*) AS Sales, SUM(s.TotalWithDiscount) AS Amount, MIN(s.CompletedAt) AS Oldest
			    FROM Qualara#Prod03#master#PoS._s_.Sales s
			    WHERE s.State = 3
			      AND s.CompletedAt >= DATEADD(month, -12, SYSDATETIMEOFFSET())
			      AND s.CompletedAt < DATEADD(day, -3, SYSDATETIMEOFFSET())
			      AND NOT EXISTS (SELECT 1 FROM Qualara#Prod03#master#PoS._s_.SettlementSales ss WHERE ss.Sale_Id = s.Id)
			    GROUP BY s.CashRegister_Id
			) u
			INNER JOIN Qualara#Prod03#master#PoS._s_.CashRegisters cr ON cr.Id = u.CashRegister_Id
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou ON aou.Id = cr.OrganizationalUnitId
			WHERE ABS(u.Amount) >= 100;
			""", "Drift"),
	];

	/// <summary>
	/// Two reconciliation checks kept apart from All. In the stock check, __STOCKACCOUNTS_BODY__
	/// must become a query with an AccountNumber column, because every read of stockaccounts
	/// selects that column. A unit is reported when the gap clears both limits: booked stock of
	/// 110,000 against accounts of 100,000 gives a gap of 10,000, which is above 1,000, and 10%,
	/// which must exceed __DIFFPCT__. The revenue check covers the three whole months before the
	/// current month's first day. It reports when booked revenue differs from invoices plus till
	/// sales by more than 5,000 and more than 5% of sales, so 188,000 against 200,000 (a gap of
	/// 12,000, above 10,000) is reported.
	/// </summary>
	public static readonly IReadOnlyList<HealthCheckDefinition> InternalOnly =
	[
		new("StockValueVsAccountingValue", """
			;WITH stockaccounts AS (
			__STOCKACCOUNTS_BODY__
			)
			SELECT
			    'StockValueVsAccountingValue'                                                 AS CheckName,
			    aou.DisplayName                                                               AS OrganizationalUnit,
			    'Bogført lagerværdi afviger fra regnskabets lagerkonti'                       AS Problem,
			    2                                                                             AS Prio,
			    'Regnskab'                                                                    AS RelatedType1,
			    CAST(m.MetadataRecordId AS nvarchar(20))                                      AS RelatedEntity1,
			    'Afvigelse'                                                                   AS RelatedType2,
			    FORMAT(ABS(stk.BookedStockValue - acc.AccountingValue)
			           / NULLIF(ABS(acc.AccountingValue), 0) * 100, 'N1', 'da-DK') + '%'      AS RelatedEntity2,
			    LEFT('Lager (bogført): ' + FORMAT(stk.BookedStockValue, 'N2', 'da-DK') +
			    ' Regnskab: '       + FORMAT(acc.AccountingValue, 'N2', 'da-DK') +
			    ' Diff: '           + FORMAT(stk.BookedStockValue - acc.AccountingValue, 'N2', 'da-DK') +
			    '. Seneste 12 mdr. er afvigelsen ændret ' + FORMAT(ISNULL(w.StockMove, 0) - ISNULL(w.AccountingMove, 0), 'N2', 'da-DK') +
			    ' — heraf forklaret: manuelle posteringer på lagerkonti ' + FORMAT(-ISNULL(man.Amount, 0), 'N2', 'da-DK') +
			    ', ydelser købt på lagerkonto ' + FORMAT(-ISNULL(pl.ServiceAmount, 0), 'N2', 'da-DK') +
			    ', lagerprodukter købt uden for lagerkontiene ' + FORMAT(ISNULL(pl.OffStockAmount, 0), 'N2', 'da-DK') +
			    ', lagerposter uden finansdato ' + FORMAT(ISNULL(w.Unbooked, 0), 'N2', 'da-DK') +
			    ', ubogførte kostpris-reguleringer på lagerkladder ' + FORMAT(ISNULL(cpa.Amount, 0), 'N2', 'da-DK') +
			    '. Uforklaret: ' + FORMAT(ISNULL(w.StockMove, 0) - ISNULL(w.AccountingMove, 0)
			                              + ISNULL(man.Amount, 0) + ISNULL(pl.ServiceAmount, 0) - ISNULL(pl.OffStockAmount, 0) - ISNULL(w.Unbooked, 0)
			                              - ISNULL(cpa.Amount, 0), 'N2', 'da-DK') +
			    '. Manuelle posteringer er ofte reguleringer, der modsvarer andre afvigelser. Se fundene for de enkelte årsager, og Afstemning pr. dag i SaperaBI for bilagene.', 2000) AS Remark,
			    'Data'                                                                        AS Category,
			    CAST(stk.BookedStockValue - acc.AccountingValue AS decimal(19,2))             AS ImpactAmount,
			    'Ret årsagerne (fundene ovenfor), og afstem resten bilag for bilag.'           AS FixHint
			FROM (
			    SELECT DISTINCT MetadataRecordId, RootOrganizationalUnitId
			    FROM Qualara#Prod03#master#Accounting._s_.MetadataRecordRootOrganizationalUnitView
			) m
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou
			    ON aou.Id = m.RootOrganizationalUnitId
			CROSS APPLY (
			    SELECT SUM(fe.Amount) AS AccountingValue
			    FROM Qualara#Prod03#master#Accounting._s_.FinancialEntries fe
			    INNER JOIN Qualara#Prod03#master#Accounting._s_.Accounts a ON a.Id = fe.FinancialAccount_Id
			    WHERE fe.MetadataRecordId = m.MetadataRecordId
			      AND a.Number IN (SELECT AccountNumber FROM stockaccounts)
			) acc
			CROSS APPLY (
			    SELECT SUM(se.Count * se.CostPrice) AS BookedStockValue
			    FROM Qualara#Prod03#master#Inventory._s_.StockEntries se
			    INNER JOIN Qualara#Prod03#master#Accounting._s_.OrganizationalUnitMetadataRecordView oumrv
			        ON oumrv.OrganizationalUnitId = se.OrganizationalUnitId
			    WHERE oumrv.MetadataRecordId = m.MetadataRecordId
			      AND se.FinancialDate IS NOT NULL
			) stk
			OUTER APPLY (
			    SELECT
			        (SELECT SUM(se.Count * se.CostPrice)
			         FROM Qualara#Prod03#master#Inventory._s_.StockEntries se
			         INNER JOIN Qualara#Prod03#master#Accounting._s_.OrganizationalUnitMetadataRecordView oumrv
			             ON oumrv.OrganizationalUnitId = se.OrganizationalUnitId
			         WHERE oumrv.MetadataRecordId = m.MetadataRecordId
			           AND ISNULL(se.FinancialDate, se.StockDate) >= DATEADD(month, -12, SYSDATETIMEOFFSET())) AS StockMove,
			        (SELECT SUM(se.Count * se.CostPrice)
			         FROM Qualara#Prod03#master#Inventory._s_.StockEntries se
			         INNER JOIN Qualara#Prod03#master#Accounting._s_.OrganizationalUnitMetadataRecordView oumrv
			             ON oumrv.OrganizationalUnitId = se.OrganizationalUnitId
			         WHERE oumrv.MetadataRecordId = m.MetadataRecordId
			           AND se.FinancialDate IS NULL
			           AND se.StockDate >= DATEADD(month, -12, SYSDATETIMEOFFSET())) AS Unbooked,
			        (SELECT SUM(fe.Amount)
			         FROM Qualara#Prod03#master#Accounting._s_.FinancialEntries fe
			         INNER JOIN Qualara#Prod03#master#Accounting._s_.Accounts a ON a.Id = fe.FinancialAccount_Id
			         WHERE fe.MetadataRecordId = m.MetadataRecordId
			           AND fe.FinancialDate >= DATEADD(month, -12, SYSDATETIMEOFFSET())
			           AND a.Number IN (SELECT AccountNumber FROM stockaccounts)) AS AccountingMove
			) w
			OUTER APPLY (
			    SELECT SUM(fe.Amount) AS Amount
			    FROM Qualara#Prod03#master#Accounting._s_.FinancialEntries fe
			    INNER JOIN Qualara#Prod03#master#Accounting._s_.DraftEntries de ON de.Id = fe.DraftEntry_Id
			    INNER JOIN Qualara#Prod03#master#Accounting._s_.Accounts a ON a.Id = fe.FinancialAccount_Id
			    WHERE fe.MetadataRecordId = m.MetadataRecordId
			      AND fe.FinancialDate >= DATEADD(month, -12, SYSDATETIMEOFFSET())
			      AND de.IsSystem = 0
			      AND fe.ClosingEntryKind IS NULL
			      AND a.Number IN (SELECT AccountNumber FROM stockaccounts)
			) man
			OUTER APPLY (
			    SELECT
			        SUM(CASE WHEN pil.InventoryItemData_ProductKind = 4 AND booked.AccountNumber IS NOT NULL
			                 THEN pil.Amount END) AS ServiceAmount,
			        SUM(CASE WHEN pil.InventoryItemData_ProductKind IN (1,2,3) AND booked.AccountNumber IS NULL AND given.AccountNumber IS NOT NULL
			                 THEN pil.Amount END) AS OffStockAmount
			    FROM Qualara#Prod03#master#Financial._s_.PurchaseInvoiceItems pil
			    INNER JOIN Qualara#Prod03#master#Financial._s_.PurchaseInvoices pi ON pi.Id = pil.PurchaseInvoiceId
			    LEFT JOIN (SELECT DISTINCT AccountNumber FROM stockaccounts) booked ON booked.AccountNumber = pil.FinancialData_StockAccountNumber
			    LEFT JOIN (SELECT DISTINCT AccountNumber FROM stockaccounts) given ON given.AccountNumber = pil.FinancialData_AdditionStockAccountNumber
			    INNER JOIN Qualara#Prod03#master#Accounting._s_.OrganizationalUnitMetadataRecordView oumrv
			        ON oumrv.OrganizationalUnitId = pi.OrganizationalUnitId
			    WHERE oumrv.MetadataRecordId = m.MetadataRecordId
			      AND pi.State IN (4,6,7)
			      AND pi.InvoiceDate >= DATEADD(month, -12, SYSDATETIMEOFFSET())
			      AND pil.FinancialData_StockAccountNumber IS NOT NULL
			) pl
			OUTER APPLY (
			    -- See StockDraftCostPriceAdjustmentNotBooked: stock moved to the adjusted cost, the accounts kept the old one.
			    SELECT SUM(se.Count * (r.CostPriceAfter - r.CostPriceBefore)) AS Amount
			    FROM Qualara#Prod03#master#Inventory._s_.StockEntryCostPriceAdjustmentRecords r
			    INNER JOIN Qualara#Prod03#master#Inventory._s_.StockEntries se ON se.Id = r.StockEntryId
			    INNER JOIN Qualara#Prod03#master#Accounting._s_.OrganizationalUnitMetadataRecordView oumrv
			        ON oumrv.OrganizationalUnitId = se.OrganizationalUnitId
			    WHERE oumrv.MetadataRecordId = m.MetadataRecordId
			      AND r.IsAccountingHandled = 0
			      AND se.StockDraft_Id IS NOT NULL
			      AND se.IsAccountingGenerated = 1
			      AND ISNULL(se.FinancialDate, se.StockDate) >= DATEADD(month, -12, SYSDATETIMEOFFSET())
			) cpa
			WHERE acc.AccountingValue IS NOT NULL
			  AND ABS(stk.BookedStockValue - acc.AccountingValue) > 1000
			  AND ABS(stk.BookedStockValue - acc.AccountingValue)
			        / NULLIF(ABS(acc.AccountingValue), 0) * 100 > __DIFFPCT__;
			""", "Data"),

		new("RevenueVsBookedRevenue", """
			declare @cat table (
			    OuId         int,
			    CategoryId   int,
			    Category     nvarchar(255),
			    AutoBook     bit,
			    AddAcc       int,
			    SubAcc       int,
			    UsedAddAcc   int,
			    UsedSubAcc   int,
			    CogsAcc      int,
			    UsedCogsAcc  int,
			    SalesAcc     int,
			    UsedSalesAcc int,
			    DiscountAcc  int,
			    HasStockable bit,
			    HasService   bit,
			    PRIMARY KEY (OuId, CategoryId)
			);
			declare @stockacc table (
			    OuId          int,
			    AccountNumber int,
			    PRIMARY KEY (OuId, AccountNumber)
			);
			declare @stockaccmeta table (
			    MetadataRecordId int,
			    AccountNumber    int,
			    PRIMARY KEY (MetadataRecordId, AccountNumber)
			);

			insert into @cat
			select r.OrganizationalUnitId, r.ProductCategoryId, pc.DisplayName, pcp.IsAutoBookStockAllowed,
			    pcp.AdditionStockAccountNumber, pcp.SubstractionStockAccountNumber,
			    pcp.UsedAdditionStockAccountNumber, pcp.UsedSubstractionStockAccountNumber,
			    pcp.CostOfSalesAccountNumber, pcp.UsedCostOfSalesAccountNumber,
			    pcp.SalesAccountNumber, pcp.UsedSalesAccountNumber, pcp.DiscountAccountNumber,
			    case when exists (select 1 from Qualara#Prod03#master#Inventory._s_.Products p
			                      where p.CategoryId = r.ProductCategoryId and p.Kind in (1,2,3)) then 1 else 0 end,
			    case when exists (select 1 from Qualara#Prod03#master#Inventory._s_.Products p
			                      where p.CategoryId = r.ProductCategoryId and p.Kind = 4) then 1 else 0 end
			from (
			    select pcpr.*, row_number() over (partition by pcpr.OrganizationalUnitId, pcpr.ProductCategoryId order by pcpr.Id desc) as rn
			    from Qualara#Prod03#master#Inventory._s_.ProductCategoryPropsRecords pcpr
			    where pcpr.IsArchived = 0
			) r
			inner join Qualara#Prod03#master#Inventory._s_.ProductCategoryProps pcp on pcp.Id = r.ItemId
			inner join Qualara#Prod03#master#Inventory._s_.ProductCategories pc on pc.Id = r.ProductCategoryId
			where r.rn = 1
			    -- deleted categories, and the one that exists to block booking (its error account is the point), are not findings
			    and pc.DeleteInfo_At is null
			    and pc.CannotBeBooked = 0;

			-- The regnskab's account groups: Inventory (Lager) and Revenue (Omsætning) are the authority on which accounts are
			-- stock and sales accounts — the same groups SaperaBI's reconciliation uses. Hourly work (Timearbejde) and rental
			-- (Udlejning) are revenue too, so their accounts count as Revenue here.
			declare @groupacc table (
			    MetadataRecordId int,
			    SystemName       varchar(50),
			    AccountNumber    int,
			    PRIMARY KEY (MetadataRecordId, SystemName, AccountNumber)
			);
			insert into @groupacc
			select distinct ag.MetadataRecordId, case when ag.SystemName in ('HourlyWork', 'Rental') then 'Revenue' else ag.SystemName end, a.Number
			from Qualara#Prod03#master#Accounting._s_.AccountGroups ag
			inner join Qualara#Prod03#master#Accounting._s_.AccountGroupAccounts aga on aga.AccountGroup_Id = ag.Id
			inner join Qualara#Prod03#master#Accounting._s_.Accounts a on a.Id = aga.Account_Id
			where ag.SystemName in ('Inventory', 'Revenue', 'HourlyWork', 'Rental');

			-- Stock accounts as the category setup sees them: an account the stockable, auto-booking categories use in a stock
			-- role (addition/subtraction) more often than categories use it as cost of sales. Used to check the Inventory group,
			-- and as the stock accounts of a regnskab whose Inventory group is empty.
			declare @derived table (
			    OuId          int,
			    AccountNumber int,
			    PRIMARY KEY (OuId, AccountNumber)
			);
			insert into @derived (OuId, AccountNumber)
			select x.OuId, x.AccountNumber
			from (
			    select r.OuId, r.AccountNumber, sum(r.IsStock) as StockCategories, sum(r.IsCogs) as CogsCategories
			    from (
			        select c.OuId, c.CategoryId, v.n as AccountNumber, max(v.isStock) as IsStock, max(1 - v.isStock) as IsCogs
			        from @cat c
			        cross apply (values (c.AddAcc, 1), (c.SubAcc, 1), (c.UsedAddAcc, 1), (c.UsedSubAcc, 1),
			                            (c.CogsAcc, 0), (c.UsedCogsAcc, 0)) v(n, isStock)
			        where v.n is not null and v.n <> 0
			          and (v.isStock = 0 or (c.AutoBook = 1 and c.HasStockable = 1))
			        group by c.OuId, c.CategoryId, v.n
			    ) r
			    group by r.OuId, r.AccountNumber
			) x
			where x.StockCategories > x.CogsCategories;

			insert into @stockaccmeta (MetadataRecordId, AccountNumber)
			select MetadataRecordId, AccountNumber from @groupacc where SystemName = 'Inventory'
			union
			select oumrv.MetadataRecordId, d.AccountNumber
			from @derived d
			inner join Qualara#Prod03#master#Accounting._s_.OrganizationalUnitMetadataRecordView oumrv
			    on oumrv.OrganizationalUnitId = d.OuId
			where not exists (select 1 from @groupacc g where g.MetadataRecordId = oumrv.MetadataRecordId and g.SystemName = 'Inventory');

			insert into @stockacc (OuId, AccountNumber)
			select distinct oumrv.OrganizationalUnitId, s.AccountNumber
			from @stockaccmeta s
			inner join Qualara#Prod03#master#Accounting._s_.OrganizationalUnitMetadataRecordView oumrv
			    on oumrv.MetadataRecordId = s.MetadataRecordId;

			declare @to date = datefromparts(year(getdate()), month(getdate()), 1);
			declare @from date = dateadd(month, -3, @to);

			declare @sales table (MetadataRecordId int PRIMARY KEY, Invoiced decimal(19,2), Till decimal(19,2), ActionCodeLines decimal(19,2));
			insert into @sales
			select x.MetadataRecordId, sum(x.Invoiced), sum(x.Till), sum(x.ActionCodeLines)
			from (
			    -- Action-code lines count as revenue unless their action code says otherwise (IncludedInRevenue, default 1),
			    -- the same rule as SaperaBI's sales revenue. The included ones are reported as a known cause: an action code
			    -- usually books its line on its own (often non-revenue) account.
			    select oumrv.MetadataRecordId, i.TotalAmountExcludeVat - isnull(ac.Excluded, 0) as Invoiced, cast(0 as decimal(19,2)) as Till,
			        isnull(ac.Included, 0) as ActionCodeLines
			    from Qualara#Prod03#master#Financial._s_.Invoices i
			    inner join Qualara#Prod03#master#Accounting._s_.OrganizationalUnitMetadataRecordView oumrv on oumrv.OrganizationalUnitId = i.OrganizationalUnitId
			    outer apply (
			        select sum(case when a.IncludedInRevenue = 0 then ii.AmountWithoutVat end) as Excluded,
			               sum(case when a.IncludedInRevenue = 1 then ii.AmountWithoutVat end) as Included
			        from Qualara#Prod03#master#Financial._s_.InvoiceItems ii
			        inner join Qualara#Prod03#master#Financial._s_.ActionCodes a on a.Id = ii.ContraAccountSettings_ActionCodeId
			        where ii.InvoiceId = i.Id
			    ) ac
			    where i.State in (3,4,6)
			      and i.InvoiceDate >= @from and i.InvoiceDate < @to
			    union all
			    select oumrv.MetadataRecordId, 0,
			        si.AmountWithCalculatedDiscounts / (1 + case when si.VatRate > 1 then si.VatRate / 100 else isnull(si.VatRate, 0) end),
			        0
			    from Qualara#Prod03#master#PoS._s_.Sales s
			    inner join Qualara#Prod03#master#PoS._s_.SaleItems si on si.OwnerId = s.Id
			    inner join Qualara#Prod03#master#PoS._s_.CashRegisters cr on cr.Id = s.CashRegister_Id
			    inner join Qualara#Prod03#master#Accounting._s_.OrganizationalUnitMetadataRecordView oumrv on oumrv.OrganizationalUnitId = cr.OrganizationalUnitId
			    where s.State = 3
			      and s.CompletedAt >= @from and s.CompletedAt < @to
			) x
			group by x.MetadataRecordId;

			SELECT
			    'RevenueVsBookedRevenue'                                                      AS CheckName,
			    aou.DisplayName                                                               AS OrganizationalUnit,
			    'Bogført omsætning afviger fra salget'                                        AS Problem,
			    3                                                                             AS Prio,
			    'Periode'                                                                     AS RelatedType1,
			    FORMAT(@from, 'MMM yyyy', 'da-DK') + ' – ' + FORMAT(DATEADD(day, -1, @to), 'MMM yyyy', 'da-DK') AS RelatedEntity1,
			    'Afvigelse'                                                                   AS RelatedType2,
			    FORMAT(b.Booked - (sa.Invoiced + sa.Till), 'N2', 'da-DK')                     AS RelatedEntity2,
			    LEFT('Bogført omsætning: ' + FORMAT(b.Booked, 'N2', 'da-DK')
			         + ' Salg: ' + FORMAT(sa.Invoiced + sa.Till, 'N2', 'da-DK')
			         + ' (fakturaer ' + FORMAT(sa.Invoiced, 'N2', 'da-DK') + ', kasse ' + FORMAT(sa.Till, 'N2', 'da-DK') + ')'
			         + ' — kendte årsager i perioden: manuelle posteringer på omsætningskonti ' + FORMAT(ISNULL(b.Manual, 0), 'N2', 'da-DK')
			         + ', salg på salgskonti uden for kontogruppen Omsætning ' + FORMAT(ISNULL(o.Amount, 0), 'N2', 'da-DK')
			         + ', forkodelinjer der tæller som omsætning ' + FORMAT(sa.ActionCodeLines, 'N2', 'da-DK')
			         + ' (bogføres på forkodens konto — er den uden for Omsætning, mangler beløbet i bogført omsætning).', 2000) AS Remark,
			    'Data'                                                                        AS Category,
			    CAST(b.Booked - (sa.Invoiced + sa.Till) AS decimal(19,2))                     AS ImpactAmount,
			    'Gennemgå årsagerne og omsætningsafstemningen i SaperaBI.'                    AS FixHint
			FROM (
			    SELECT fe.MetadataRecordId,
			        -SUM(fe.Amount) AS Booked,
			        -SUM(CASE WHEN de.IsSystem = 0 THEN fe.Amount END) AS Manual
			    FROM Qualara#Prod03#master#Accounting._s_.FinancialEntries fe
			    INNER JOIN Qualara#Prod03#master#Accounting._s_.Accounts a ON a.Id = fe.FinancialAccount_Id
			    INNER JOIN @groupacc g ON g.MetadataRecordId = fe.MetadataRecordId AND g.SystemName = 'Revenue' AND g.AccountNumber = a.Number
			    LEFT JOIN Qualara#Prod03#master#Accounting._s_.DraftEntries de ON de.Id = fe.DraftEntry_Id
			    WHERE fe.ClosingEntryKind IS NULL
			      AND fe.FinancialDate >= @from AND fe.FinancialDate < @to
			    GROUP BY fe.MetadataRecordId
			) b
			INNER JOIN @sales sa ON sa.MetadataRecordId = b.MetadataRecordId
			OUTER APPLY (
			    SELECT -SUM(fe.Amount) AS Amount
			    FROM Qualara#Prod03#master#Accounting._s_.FinancialEntries fe
			    INNER JOIN Qualara#Prod03#master#Accounting._s_.Accounts a ON a.Id = fe.FinancialAccount_Id
			    WHERE fe.MetadataRecordId = b.MetadataRecordId
			      AND fe.FinancialDate >= @from AND fe.FinancialDate < @to
			      AND fe.ClosingEntryKind IS NULL
			      AND a.AccountKind = 4
			      AND EXISTS (SELECT 1 FROM @cat c
			                  INNER JOIN Qualara#Prod03#master#Accounting._s_.OrganizationalUnitMetadataRecordView oumrv ON oumrv.OrganizationalUnitId = c.OuId
			                  WHERE oumrv.MetadataRecordId = b.MetadataRecordId AND a.Number IN (c.SalesAcc, c.UsedSalesAcc))
			      AND NOT EXISTS (SELECT 1 FROM @groupacc g WHERE g.MetadataRecordId = b.MetadataRecordId AND g.SystemName = 'Revenue' AND g.AccountNumber = a.Number)
			) o
			INNER JOIN (
			    SELECT MetadataRecordId, MIN(RootOrganizationalUnitId) AS RootOrganizationalUnitId
			    FROM Qualara#Prod03#master#Accounting._s_.MetadataRecordRootOrganizationalUnitView
			    GROUP BY MetadataRecordId
			) RootOU ON RootOU.MetadataRecordId = b.MetadataRecordId
			INNER JOIN Qualara#Prod03#master#Security._s_.OrganizationalUnits aou ON aou.Id = RootOU.RootOrganizationalUnitId
			WHERE ABS(b.Booked - (sa.Invoiced + sa.Till)) > 5000
			  AND ABS(b.Booked - (sa.Invoiced + sa.Till)) > 0.05 * NULLIF(ABS(sa.Invoiced + sa.Till), 0);
			""", "Data"),
	];
}
