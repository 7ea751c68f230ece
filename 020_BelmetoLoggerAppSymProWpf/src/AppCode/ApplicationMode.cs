/*
 * Two application modes, user and autonomous, each tagged with a resource key.
 */
using Belmeto.SymProCommon;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    public enum ApplicationMode
    {
        [ResourceKey("EnumAppModeUser")]
        User,
        [ResourceKey("EnumAppModeAuto")]
        Autonomous
    }
}
