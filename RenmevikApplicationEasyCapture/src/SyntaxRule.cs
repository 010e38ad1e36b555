using System;
using System.Text.RegularExpressions;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// One rule of a <see cref="SyntaxValidator"/>: a text is valid when the whole pattern matches
    /// it. The message (may be null) tells the user what the rule asks for.
    /// </summary>
    public class SyntaxRule
    {
        readonly Regex m_regex;

        public SyntaxRule(string pattern, string message)
        {
            Pattern = pattern;
            Message = message;
            m_regex = new Regex(pattern);
        }

        /// <summary>
        /// Gets the regular expression of the rule.
        /// </summary>
        public string Pattern { get; private set; }

        /// <summary>
        /// Gets the message shown when the rule fails, or null.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Tells whether the text follows the rule (a null text is taken as empty).
        /// </summary>
        public bool IsMatch(string text)
        {
            return m_regex.IsMatch(text ?? string.Empty);
        }

        /// <summary>
        /// A pattern accepting any text (line breaks included) of at most maxLength characters.
        /// </summary>
        public static string MaxLengthToPattern(int maxLength)
        {
            return "^[\\s\\S]{0," + maxLength + "}$";
        }
    }
}
