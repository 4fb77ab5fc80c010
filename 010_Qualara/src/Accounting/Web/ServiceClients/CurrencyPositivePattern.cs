/*
 * Currency positive pattern values 0 to 3, each named after its number.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum CurrencyPositivePattern
    {
        Zero = 0,
        One = 1,
        Two = 2,
        Three = 3
    }
}
