/*
 * Lists four languages; each Description holds a culture name, such as en-US, and each ResourceKey
 * names its display string.
 */
using System.ComponentModel;
using Belmeto.SymProCommon;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    public enum Languages
    {
        [Description("en-US")]
        [ResourceKey("English")]
        English,
        [Description("zh-CN")]
        [ResourceKey("Chinese")]
        Chinese,
        [Description("pt-BR")]
        [ResourceKey("Portuguese")]
        Portuguese,
        [Description("es-ES")]
        [ResourceKey("Spanish")]
        Spanish
    }
}
