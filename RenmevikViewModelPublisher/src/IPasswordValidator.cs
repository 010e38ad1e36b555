namespace Renmevik.ViewModel.Publisher
{
  /// <summary>
  /// Checks a password's syntax and strength.
  /// </summary>
  public interface IPasswordValidator : ISyntaxValidator
  {
  }
}
