/*
 * A dictionary from ChannelKey to int that starts with one entry: the default ChannelKey mapped to
 * 20206.
 */
using System.Collections.Generic;

namespace Belmeto.LoggerApp.SymPro
{
    internal sealed class ChannelKeyValuePairList : Dictionary<ChannelKey, int>
    {
        public ChannelKeyValuePairList()
        {
            base.Add(default(ChannelKey), 20206);
        }
    }
}
