using System.Collections.Generic;
using Renmevik.Common;
using Renmevik.ViewModel.Publisher;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// Checks a text against its rules; <see cref="IsValid"/> (and <see cref="ErrorMessage"/>, the
    /// message of the first rule that fails) change as the text is validated.
    /// </summary>
    public class SyntaxValidator : BindableObject, ISyntaxValidator
    {
        readonly List<SyntaxRule> m_rules = new List<SyntaxRule>();
        string m_text = string.Empty;
        bool m_isValid = true;
        string m_errorMessage;

        /// <summary>
        /// Adds a rule and checks the last validated text again.
        /// </summary>
        public void AddRule(SyntaxRule rule)
        {
            m_rules.Add(rule);
            Validate(m_text);
        }

        /// <summary>
        /// Gets whether the last validated text follows every rule.
        /// </summary>
        public bool IsValid
        {
            get { return m_isValid; }
            private set
            {
                if (m_isValid != value)
                {
                    m_isValid = value;
                    RaisePropertyChanged(nameof(IsValid));
                }
            }
        }

        /// <summary>
        /// Gets the message of the first rule the last validated text breaks, or null.
        /// </summary>
        public string ErrorMessage
        {
            get { return m_errorMessage; }
            private set
            {
                if (m_errorMessage != value)
                {
                    m_errorMessage = value;
                    RaisePropertyChanged(nameof(ErrorMessage));
                }
            }
        }

        /// <summary>
        /// Checks the text against the rules and returns whether it follows them all.
        /// </summary>
        public bool Validate(string text)
        {
            m_text = text ?? string.Empty;
            SyntaxRule broken = m_rules.Find(rule => !rule.IsMatch(m_text));
            ErrorMessage = broken == null ? null : broken.Message;
            IsValid = broken == null;
            return IsValid;
        }
    }
}
