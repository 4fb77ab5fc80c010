
/*
 * One source row holding an account number and twelve amounts; AmountN pairs with
 * StartDateOfPeriodNN and the AmountNN reader column.
 */
namespace Qualara.SyncTool.Actions.AccountBudgetImportAction {
    public class ExternalAccountBudget {
        public int AccountNumber;
        public decimal Amount1;
        public decimal Amount2;
        public decimal Amount3;
        public decimal Amount4;
        public decimal Amount5;
        public decimal Amount6;
        public decimal Amount7;
        public decimal Amount8;
        public decimal Amount9;
        public decimal Amount10;
        public decimal Amount11;
        public decimal Amount12;
    }
}
