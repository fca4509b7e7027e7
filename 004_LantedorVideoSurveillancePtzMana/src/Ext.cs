/*
 * Indents multi-line text by two spaces per level and marks its first line with a dash, so nested
 * entries print as a bulleted list.
 */
using Lantedor.Synergis.Common.Enumerations;
using System;
using System.Text;

namespace Lantedor.VideoSurveillance.PtzManagement
{
    public static class Ext
    {
        public static string Indent(this string str, int level)
        {
            var first = true;
            var strBuilder = new StringBuilder();
            string indent = new string(' ', 2 * level);

            foreach (var line in str.Split(new[] { "\r\n" }, StringSplitOptions.None))
            {
                if (first)
                {
                    first = false;
                    // The dash replaces the last indent space: at level 1 the first line becomes "
                    // -text" and later lines become "  text".
                    strBuilder.AppendLine(indent.Substring(0, indent.Length - 1) + "-" + line);
                }
                else
                {
                    strBuilder.AppendLine(indent + line);
                }
            }

            return strBuilder.ToString();
        }
    }
}
