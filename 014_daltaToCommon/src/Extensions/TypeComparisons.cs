/*
 * Enumerates ways to compare two types: equality, or assignability in either direction.
 */
namespace daltaTo.Common.Extensions
{
    public enum TypeComparisons
    {
        Equal,
        AssignableFrom,
        AssignableTo
    }
}
