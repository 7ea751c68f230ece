/*
 * Names three calling programs, numbered from 1, so the default value 0 matches none of them.
 */
namespace Belmeto.Logger.Export.SymphoniePro
{
    public enum CallingAssembly
    {
        SymphonieProDesktop = 1,
        ConvertService = 2,
        ExportService = 3
    }
}
