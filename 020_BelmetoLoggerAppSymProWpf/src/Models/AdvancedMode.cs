/*
 * Pairs an advanced-mode code with a localized description and tooltip, each looked up once
 * through App.GetUIString at construction.
 */
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.SymProCommon;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
	public class AdvancedMode
	{
		public BELMETOAdvancedMode Code { get; set; }
		public string Description { get; set; }
		public string Tooltip { get; set; }

		public AdvancedMode(BELMETOAdvancedMode code)
		{
			Code = code;
			Description = App.GetUIString(code.GetResourceKeyID());
			Tooltip = App.GetUIString(code.ToString());
		}
	}
}
