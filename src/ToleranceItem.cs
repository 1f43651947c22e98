/*
 * Holds three strings, name, Letter and Grade, together as one value-type record.
 */
namespace ToleranceFit
{
    internal struct ToleranceItem
    {
        public string name;

        public string Letter;

        public string Grade;
    }
}
