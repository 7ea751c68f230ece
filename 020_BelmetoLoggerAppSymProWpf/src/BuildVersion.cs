/*
 * A compile-time constant build label, inlined wherever it is used.
 */
namespace Belmeto.LoggerApp.SymPro.Wpf
{
	public static class BuildVersion
	{
		public const string BuildString = "built by CI server";
	}
}
