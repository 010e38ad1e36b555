namespace Renmevik.ViewModel.Publisher
{
  /// <summary>
  /// Checks the syntax of one field of a form (a user name, an e-mail, a confirmation).
  /// </summary>
  public interface ISyntaxValidator
  {
  }
}
