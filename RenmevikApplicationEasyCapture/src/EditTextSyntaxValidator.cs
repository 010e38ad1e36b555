using System;
using Android.Widget;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// Runs a <see cref="SyntaxValidator"/> over an EditText: each text change is validated, and the
    /// field shows the message of the broken rule as its error.
    /// </summary>
    public class EditTextSyntaxValidator : IDisposable
    {
        EditText m_editText;
        readonly SyntaxValidator m_validator;

        public EditTextSyntaxValidator(EditText editText, SyntaxValidator validator)
        {
            m_editText = editText;
            m_validator = validator;
            m_editText.TextChanged += EditText_TextChanged;
            Validate();
        }

        /// <summary>
        /// Gets the validator of the field.
        /// </summary>
        public SyntaxValidator Validator
        {
            get { return m_validator; }
        }

        void EditText_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            Validate();
        }

        void Validate()
        {
            m_editText.Error = m_validator.Validate(m_editText.Text) ? null : m_validator.ErrorMessage;
        }

        public void Dispose()
        {
            if (m_editText != null)
            {
                m_editText.TextChanged -= EditText_TextChanged;
                m_editText = null;
            }
        }
    }
}
