/*
 * Gives an element class read and write access to its marshalled structure.
 */
namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    public interface IBaseElement<TElementStructure>
    {
        TElementStructure ElementStructure { get; set; }
    }
}
