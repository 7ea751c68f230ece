/*
 * Pairs a component name, empty by default, with its firmware version.
 */
namespace Belmeto.Logger.Communication
{
	public class ComponentDescriptor
	{
		public ComponentDescriptor()
		{
			ComponentName = string.Empty;
		}
		public uint FwVersion { get; set; }
		public string ComponentName { get; set; }
	}
}
