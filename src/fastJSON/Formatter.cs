/*
 * Reformats a compact JSON string with line breaks and indentation, and declares a small schema
 * holder type. PrettyPrint walks the characters once, copying quoted strings unchanged and calling
 * AppendIndent with a nesting depth that each opening bracket raises and each closing bracket
 * lowers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

namespace fastJSON
{
    #region [ DataSet Schema Class ]

    public sealed class DatasetSchema
    {
        public List<string> Info;
        public string Name;
    }

    #endregion

    static class Formatter
    {
        /// <summary>
        /// Public and mutable: changing it alters the indentation of every later PrettyPrint call.
        /// </summary>
        public static string Indent = "   ";        
        
        public static void AppendIndent(StringBuilder sb, int count)
        {
            // A zero or negative count, as from a closing bracket with no opener, appends nothing.
            for (; count > 0; count--) sb.Append(Indent);
        }

        public static string PrettyPrint(string input)
        {
            StringBuilder output = new StringBuilder();

            int tab = 0;
            int length = input.Length;
            char[] chars = input.ToCharArray();
            
            for (int i = 0; i < length; i++)
            {
                char ch = chars[i];

                if (ch == '\"') 
                { // start of string, so read to end without tiuching tabs or others
                    bool str = true;
                    while(str)
                    {
                        output.Append(ch);
                        // An unterminated string reads past the end and throws
                        // IndexOutOfRangeException.
                        ch = chars[++i];
                        // A backslash copies the next character too, so an escaped quote does not
                        // end the string.
                        if (ch == '\\')
                        {
                            output.Append(ch);
                            ch = chars[++i];
                        }
                        else if (ch == '\"')
                           str = false;
                    }
                }

                // After a string, ch is its closing quote, which falls to the default case and is
                // appended; e.g. {"a":1} becomes {, then "a" : 1 indented one level, then } on its
                // own line.
                switch (ch)
                {
                    case '{':
                    case '[':
                        output.Append(ch);
                        output.AppendLine();
                        AppendIndent(output, ++tab);
                        break;
                    case '}':
                    case ']':
                        output.AppendLine();
                        AppendIndent(output, --tab);
                        output.Append(ch);
                        break;
                    case ',':
                        output.Append(ch);
                        output.AppendLine();
                        AppendIndent(output, tab);
                        break;
                    case ':':
                        output.Append(" : ");
                        break;
                    default:
                        // Whitespace outside strings is dropped, so already-indented input is
                        // reformatted rather than indented twice.
                        if (!Char.IsWhiteSpace(ch))
                            output.Append(ch);
                        break;
                }
            }		

            return output.ToString();
        }
    }
}
