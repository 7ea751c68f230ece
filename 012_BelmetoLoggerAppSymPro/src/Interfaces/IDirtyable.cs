/*
 * Exposes a settable IsDirty flag on implementing objects.
 */
namespace Belmeto.LoggerApp.SymPro.Interfaces
{
    public interface IDirtyable
    {
        bool IsDirty { get; set; }
    }
}
