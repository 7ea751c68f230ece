using System;

namespace Belmeto.LoggerApp.Diagnostics
{
    /// <summary>
    /// Classe con metodi di estensione per gli enumeratori
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// Ottiene il testo descrittivo di un elemento dell'enumeratore
        /// </summary>
        /// <param name="value">Elemento nell'enumeratore</param>
        /// <returns>Testo descrittivo</returns>
        public static string Description(this Enum value)
        {
            // The field is looked up by the member's name; a combined flags or undefined value has
            // no field and so no attributes. Attributes inherited from base members are ignored.
            var attribs = value.GetType().GetField(value.ToString())?.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false) ?? new object[0];
            // Only the first DescriptionAttribute is used; without one, the plain member name is
            // returned.
            return attribs.Length > 0 ? ((System.ComponentModel.DescriptionAttribute)attribs[0]).Description : value.ToString();
        }
    }
}
