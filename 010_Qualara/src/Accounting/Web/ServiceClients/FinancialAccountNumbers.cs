/*
 * Account numbers for the standard financial accounts, each named by its purpose, and no two are
 * the same. Five-digit numbers are used for the customer, supplier, stock, bank, cash, voucher,
 * VAT and first balance accounts. Four-digit numbers are used for the sales, cost, expense,
 * discount, rounding, equity and settlement accounts.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public static class FinancialAccountNumbers
    {
        //AssetBalance
        public const int Customer = 12210;
        public const int Stock = 12110;

        //Liability
        public const int Supplier = 14220;

        //Equity
        public const int AdditionStock = 5290;

        /// <summary>
        /// Bank (12320) and Cash (12310), just below it, are next to each other in the numbering.
        /// </summary>
        public const int Bank = 12320;

        public const int Cash = 12310;

        //Cost of sales
        public const int CostOfSales = 2100;

        //Default outgoing VAT
        public const int DefaultOutgoingVat = 14262;
        public const int Discount = 7200;

        //Expenses
        public const int Expenses = 3010;
        public const int FirstBalance = 11120;

        //Incomming VAT
        public const int IncommingVat = 14261;
        /// <summary>
        /// Goes with PositiveSettlementAccount below: negative is 5010 and positive is 5000.
        /// </summary>
        public const int NegativeSettlementAccount = 5010;

        //Settlement
        public const int PositiveSettlementAccount = 5000;

        //Reverse payment VAT
        public const int ReversePaymentVat = 14263;
        public const int Rounding = 3310;

        //Sales
        public const int Sales = 1100;
        public const int SalesWithoutVat = 1110;
        /// <summary>
        /// Counterpart to AdditionStock (5290); the two stock adjustments are 5290 and 5300.
        /// </summary>
        public const int SubstractionStock = 5300;
        public const int UsedSales = 1120;
        public const int Voucher = 12330;
    }
}
