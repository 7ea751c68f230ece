// Part of the logger stand-in: the PIN challenge. The program sends two words encrypted with a
// key made from the PIN; the logger decrypts them with the key made from its own PIN, echoes them
// with two answer words (all encrypted), and takes the program's encrypted answer words as proof.
// With a wrong PIN the echo and the answer do not match: authentication fails (20372). A right
// answer unlocks the connection.
using System;
using System.Security.Cryptography;
using Belmeto.SymProCommon;

namespace Belmeto.Stubs.LoggerStandIn
{
    public sealed partial class LoggerDevice
    {
        private void RegisterChallengeCommands()
        {
            On(332, r =>
            {
                if (!State.PinRequired)
                    throw Fail(PinNotRequired);
                var key = PinKey(State.Pin);
                uint[] seed = ReadWords(r, key);
                var answer = new uint[2];
                var random = new byte[8];
                RandomNumberGenerator.Fill(random);
                answer[0] = BitConverter.ToUInt32(random, 0) & 0x7FFFFFFFu;
                answer[1] = BitConverter.ToUInt32(random, 4) & 0x7FFFFFFFu;
                if (r.Connection != null)
                    r.Connection.ExpectedAnswer = answer;
                var reply = new PayloadWriter().U32(seed[0]).U32(seed[1]).U32(answer[0]).U32(answer[1]).ToArray();
                XTEA.EncryptTea(reply, key);
                return reply;
            });
            On(333, r =>
            {
                if (!State.PinRequired)
                    throw Fail(PinNotRequired);
                uint[] answer = ReadWords(r, PinKey(State.Pin));
                var expected = r.Connection?.ExpectedAnswer;
                if (r.Connection != null)
                    r.Connection.ExpectedAnswer = null;
                if (expected == null || expected[0] != answer[0] || expected[1] != answer[1])
                {
                    if (State.AttemptsRemaining > 0)
                        State.AttemptsRemaining--;
                    throw Fail(AuthenticationFailed);
                }

                State.AttemptsRemaining = 5;
                if (r.Connection != null)
                    r.Connection.Unlocked = true;
                return None;
            });
        }

        /// <summary>Key words from the PIN: the PIN shifted left by 0 to 3.</summary>
        private static uint[] PinKey(uint pin)
        {
            return new[] { pin, pin << 1, pin << 2, pin << 3 };
        }

        /// <summary>
        /// Two words as the program sends them: each word's bytes reversed, encrypted, reversed
        /// back, then written big-endian.
        /// </summary>
        private static uint[] ReadWords(Request r, uint[] key)
        {
            var words = new[] { Swap(U32(r, 0)), Swap(U32(r, 4)) };
            XTEA.DecryptTea(words, key);
            return new[] { Swap(words[0]), Swap(words[1]) };
        }

        private static uint Swap(uint v)
        {
            return (v >> 24) | ((v >> 8) & 0xFF00u) | ((v << 8) & 0xFF0000u) | (v << 24);
        }
    }
}
