/*
 * Builds XML fragments by string concatenation, indenting two spaces per level and ending each
 * piece with Environment.NewLine; tag names and content are inserted as given.
 */
using System;

namespace Belmeto.Logger.Parser.SymphoniePro
{
    internal static class XMLSimple
    {
        internal static string XMLHeader()
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + Environment.NewLine;
        }

        internal static string XMLTag(string Tag, int Indent, string Content)
        {
            // Only this helper lowercases the tag name.
            return new string(' ', Indent*2) + "<" + Tag.ToLower() + ">" + Content + "</" + Tag.ToLower() + ">" +
                   Environment.NewLine;
        }

        internal static string XMLBlock(string Tag, int Indent, string Content)
        {
            // Only the opening tag is indented; the closing tag is appended straight after Content
            // with no indentation.
            return new string(' ', Indent*2) + "<" + Tag + ">" + Environment.NewLine +
                   Content + "</" + Tag + ">" + Environment.NewLine;
        }

        internal static string XMLOpen(string Tag, int Indent)
        {
            return new string(' ', Indent*2) + "<" + Tag + ">" + Environment.NewLine;
        }

        internal static string XMLClose(string Tag, int Indent)
        {
            return new string(' ', Indent*2) + @"</" + Tag + ">" + Environment.NewLine;
        }
    }
}
