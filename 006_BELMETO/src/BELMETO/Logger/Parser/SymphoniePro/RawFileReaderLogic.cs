/*
 * Kinds of parsed element; ValidateElement gets 0 to 3 from the type byte divided by 64.
 */
namespace Belmeto.Logger.Parser.SymphoniePro
{
    public partial class RawFileReader
    {
        internal enum ElementClass
        {
            PackageElement = 0,
            DataPointElement = 1,
            EventElement = 2,
            ExtendedElement = 3,
            /// <summary>
            /// Never encoded; returned when an extended daily channel matches its longer length.
            /// </summary>
            ExtendedChannelElement = 98,
            InvalidElement = 99
        }
    }
}
