using System;

namespace Belmeto.SymProCommon.Objects
{
    /// <summary>
    /// What every site, logger and iPack descriptor has in common.
    /// </summary>
    [Serializable()]
    public class CommonDescriptor
    {
    }
}
