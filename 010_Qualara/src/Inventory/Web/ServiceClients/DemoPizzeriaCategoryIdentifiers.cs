/*
 * String keys for the demo pizzeria categories, with one root and three child-named keys; each
 * constant's value is spelled exactly like its member name.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public static class DemoPizzeriaCategoryIdentifiers
    {
        public const string Pizza = "Pizza";

        public const string PizzaDrinks = "PizzaDrinks";

        public const string PizzaSupplements = "PizzaSupplements";

        public const string PizzeriaRoot = "PizzeriaRoot";
    }
}
