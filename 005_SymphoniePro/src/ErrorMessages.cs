/*
 * Turns a numeric logger error code into display text. A fixed table maps each known code to a
 * message fetched through ResourceStrings.GetString, and LookupError either returns the table
 * entry or builds a fallback text around the code. The table is a static readonly field, so all
 * its GetString calls run once, when the class is first used. After that, lookups of known codes
 * only read the dictionary. Known codes range from 0 to 341, plus 32767, with gaps between the
 * runs.
 */
using System.Collections.Generic;

/// <summary>
/// Maps logger error codes onto readable messages
/// </summary>
internal static class ErrorMessages
{
    /// <summary>
    /// Known error codes and their messages
    /// </summary>
    private static readonly Dictionary<ushort, string> Messages = new Dictionary<ushort, string>
    {
        [0] = ResourceStrings.GetString(192434170),
        [10] = ResourceStrings.GetString(192434057),
        [11] = ResourceStrings.GetString(192434084),
        [50] = ResourceStrings.GetString(192433991),
        [51] = ResourceStrings.GetString(192434013),
        [52] = ResourceStrings.GetString(192434036),
        [53] = ResourceStrings.GetString(192433941),
        [54] = ResourceStrings.GetString(192433982),
        [55] = ResourceStrings.GetString(192433881),
        [56] = ResourceStrings.GetString(192433913),
        [57] = ResourceStrings.GetString(192433821),
        [58] = ResourceStrings.GetString(192433840),
        [59] = ResourceStrings.GetString(192433739),
        [60] = ResourceStrings.GetString(192433763),
        [61] = ResourceStrings.GetString(192433780),
        [70] = ResourceStrings.GetString(192433699),
        [71] = ResourceStrings.GetString(192433716),
        [80] = ResourceStrings.GetString(192433635),
        [81] = ResourceStrings.GetString(192433655),
        [90] = ResourceStrings.GetString(192433570),
        [91] = ResourceStrings.GetString(192433590),
        [92] = ResourceStrings.GetString(192433505),
        [93] = ResourceStrings.GetString(192433419),
        [94] = ResourceStrings.GetString(192433452),
        [95] = ResourceStrings.GetString(192433367),
        [96] = ResourceStrings.GetString(192433404),
        [97] = ResourceStrings.GetString(192433321),
        [110] = ResourceStrings.GetString(192433243),
        [111] = ResourceStrings.GetString(192433263),
        [112] = ResourceStrings.GetString(192433156),
        [120] = ResourceStrings.GetString(192433189),
        [121] = ResourceStrings.GetString(192433209),
        [122] = ResourceStrings.GetString(192431075),
        [130] = ResourceStrings.GetString(192430986),
        [131] = ResourceStrings.GetString(192431007),
        [132] = ResourceStrings.GetString(192431039),
        [140] = ResourceStrings.GetString(192430937),
        [141] = ResourceStrings.GetString(192430962),
        [142] = ResourceStrings.GetString(192430860),
        [143] = ResourceStrings.GetString(192430888),
        [144] = ResourceStrings.GetString(192430792),
        [150] = ResourceStrings.GetString(192430827),
        [151] = ResourceStrings.GetString(192430847),
        [160] = ResourceStrings.GetString(192430740),
        [161] = ResourceStrings.GetString(192430761),
        [170] = ResourceStrings.GetString(192430669),
        [171] = ResourceStrings.GetString(192430694),
        [172] = ResourceStrings.GetString(192430607),
        [173] = ResourceStrings.GetString(192430651),
        [174] = ResourceStrings.GetString(192430566),
        [180] = ResourceStrings.GetString(192430480),
        [181] = ResourceStrings.GetString(192430501),
        [182] = ResourceStrings.GetString(192430417),
        [190] = ResourceStrings.GetString(192430451),
        [191] = ResourceStrings.GetString(192430340),
        [192] = ResourceStrings.GetString(192430373),
        [200] = ResourceStrings.GetString(192430284),
        [201] = ResourceStrings.GetString(192430311),
        [210] = ResourceStrings.GetString(192430333),
        [211] = ResourceStrings.GetString(192430230),
        [212] = ResourceStrings.GetString(192430256),
        [213] = ResourceStrings.GetString(192430163),
        [214] = ResourceStrings.GetString(192430192),
        [220] = ResourceStrings.GetString(192430110),
        [221] = ResourceStrings.GetString(192430130),
        [230] = ResourceStrings.GetString(192432075),
        [231] = ResourceStrings.GetString(192432093),
        [232] = ResourceStrings.GetString(192432000),
        [240] = ResourceStrings.GetString(192432039),
        [241] = ResourceStrings.GetString(192432059),
        [242] = ResourceStrings.GetString(192431969),
        [243] = ResourceStrings.GetString(192431995),
        [244] = ResourceStrings.GetString(192431891),
        [250] = ResourceStrings.GetString(192431915),
        [251] = ResourceStrings.GetString(192431935),
        [260] = ResourceStrings.GetString(192431834),
        [261] = ResourceStrings.GetString(192431849),
        [262] = ResourceStrings.GetString(192431756),
        [263] = ResourceStrings.GetString(192431794),
        [264] = ResourceStrings.GetString(192431701),
        [270] = ResourceStrings.GetString(192431743),
        [271] = ResourceStrings.GetString(192431633),
        [272] = ResourceStrings.GetString(192431670),
        [280] = ResourceStrings.GetString(192431574),
        [281] = ResourceStrings.GetString(192431594),
        [282] = ResourceStrings.GetString(192431490),
        [290] = ResourceStrings.GetString(192431515),
        [291] = ResourceStrings.GetString(192431532),
        [292] = ResourceStrings.GetString(192431435),
        [300] = ResourceStrings.GetString(192431467),
        [301] = ResourceStrings.GetString(192431486),
        [310] = ResourceStrings.GetString(192431389),
        [311] = ResourceStrings.GetString(192431409),
        [320] = ResourceStrings.GetString(192431314),
        [321] = ResourceStrings.GetString(192431329),
        [330] = ResourceStrings.GetString(192431249),
        [331] = ResourceStrings.GetString(192431274),
        [340] = ResourceStrings.GetString(192431172),
        [341] = ResourceStrings.GetString(192431193),
        [32767] = ResourceStrings.GetString(192431230),
    };

    /// <summary>
    /// Returns the message for an error code, or a generic text holding the code when it is unknown
    /// </summary>
    /// <param name="code"></param>
    public static string LookupError(ushort code)
    {
        // TryGetValue finds the code in one hash lookup and does not throw for a missing key, so
        // any ushort is accepted, including codes that were never listed. The table is built with
        // index-initializer syntax, which replaces an earlier value when a key repeats instead of
        // throwing. Adding a code a second time therefore keeps only the later message, with no
        // error at startup.
        if (Messages.TryGetValue(code, out var message))
        {
            // For a known code, the message is the one resolved when the table was built. For
            // example, code 50 returns the string stored under key 50 without another GetString
            // call.
            return message;
        }

        // For an unknown code, the text is a prefix resource, then the code in decimal, then a
        // suffix resource, joined by string concatenation. The ushort is turned into text by its
        // ToString, so it appears as "0" through "65535" with no padding. For example, code 12 has
        // no entry, so the result is the prefix, then "12", then the suffix. Both resources are
        // fetched again on every unknown lookup, because only the table entries are cached.
        return ResourceStrings.GetString(192431119) + code + ResourceStrings.GetString(192431135);
    }
}
