/*
 * Checks how SyntaxValidator rules, tied to an Android EditText through EditTextSyntaxValidator,
 * decide validity and set the field's error text as the text changes. Rules are added after the
 * binding and the text is set last, so validation runs on the text change itself.
 */
using Android.Content;
using Android.Widget;
using Renmevik.Application.EasyCapture;
using Xunit;

namespace Renmevik.Tests.App
{
	public class SyntaxValidatorTests
	{
		/// <summary>The tagger's rename rules (a non-blank name of at most 128 characters), as its dialog joins them to the field.</summary>
		[Theory]
		[InlineData("Match 1", true)]
		[InlineData("", false)]
		[InlineData("   ", false)]
		[InlineData("line one\nline two", true)]
		public void TheRenameFieldIsValidOnlyForANonBlankNameWithinTheLimit(string text, bool valid)
		{
			var input = new EditText(new Context());
			var validator = new SyntaxValidator();
			// The binder is not kept; constructing it is enough to tie the field to the validator.
			new EditTextSyntaxValidator(input, validator);
			// The negative lookahead fails when the text is empty or only whitespace, so both
			// blank cases fail this rule.
			validator.AddRule(new SyntaxRule("^(?!\\s*$).+", "blank"));
			validator.AddRule(new SyntaxRule(SyntaxRule.MaxLengthToPattern(128), "too long"));

			input.Text = text;

			Assert.Equal(valid, validator.IsValid);
			// For blank text only the first rule fails, so the error shown is that rule's message.
			Assert.Equal(valid ? null : "blank", input.Error);
		}

		[Fact]
		public void ANameOverTheLimitBreaksTheLengthRuleAndTheValidatorReportsTheChange()
		{
			var input = new EditText(new Context());
			var validator = new SyntaxValidator();
			new EditTextSyntaxValidator(input, validator);
			validator.AddRule(new SyntaxRule(SyntaxRule.MaxLengthToPattern(128), "too long"));
			input.Text = "ok";
			bool changed = false;
			// Subscribed after "ok" is set, so only a change caused by the long text counts.
			validator.PropertyChanged += (s, e) => changed |= e.PropertyName == nameof(SyntaxValidator.IsValid);

			// 129 characters is one over the limit passed to MaxLengthToPattern.
			input.Text = new string('x', 129);

			Assert.True(changed);
			Assert.False(validator.IsValid);
			Assert.Equal("too long", input.Error);
		}
	}
}
