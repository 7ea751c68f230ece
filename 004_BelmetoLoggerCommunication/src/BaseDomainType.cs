/*
 * Makes every derived serializable domain type supply its own text form.
 */
namespace Belmeto.Logger.Communication
{
    using System;

    [Serializable]
    public abstract class BaseDomainType
    {
        public abstract override string ToString();
    }
}
