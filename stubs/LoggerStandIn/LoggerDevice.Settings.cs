// Part of the logger stand-in: settings the logger keeps as blocks. A set command stores the
// block (cut or padded to the block's size); its get command returns it. Blocks not yet written
// are built from the logger's state where the program reads values from them, else zeros.
using System;
using System.Collections.Generic;

namespace Belmeto.Stubs.LoggerStandIn
{
    public sealed partial class LoggerDevice
    {
        private void RegisterSettingsCommands()
        {
        }

        /// <summary>A get command answers the stored block, a set command stores into it.</summary>
        private void Setting(ushort get, ushort set, int size, Func<byte[]> initial = null, Action<byte[]> written = null)
        {
            Func<byte[]> read = () =>
            {
                byte[] block;
                if (!State.Blocks.TryGetValue(get, out block))
                {
                    block = new byte[size];
                    var first = initial?.Invoke();
                    if (first != null)
                        Array.Copy(first, block, Math.Min(size, first.Length));
                    State.Blocks[get] = block;
                }

                return (byte[])block.Clone();
            };
            On(get, r => read());
            On(set, r =>
            {
                var block = new byte[size];
                Array.Copy(r.Payload, block, Math.Min(size, r.Payload.Length));
                State.Blocks[get] = block;
                written?.Invoke(block);
                return None;
            });
        }
    }
}
