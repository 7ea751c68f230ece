/*
 * Returns the name of the first public property reported for T; only the type is consulted, not
 * the item.
 */
namespace Belmeto.LoggerApp.SymPro.AppCode
{
    public static class Reflection
    {
        public static string GetPropertyName<T>(T item) where T : class
        {
            return typeof(T).GetProperties()[0].Name;
        }
    }
}
