/*
 * Declares the bindable state of an account registration form. Username, email, password and their
 * confirmation fields each expose a validator. The rest covers consent to terms with links to the
 * terms and privacy policy, personal and address details, language and country picked from
 * supported lists and held as both a name and a code, a newsletter choice, client app info and an
 * overall IsValid flag.
 */
using System.ComponentModel;
using Renmevik.DCPSecurity.Base;
using Renmevik.Common;

namespace Renmevik.ViewModel.Publisher
{
  public interface IAccountInfoViewModel : INotifyPropertyChanged, IViewModelBase
  {
    #region Properties

    string Username { get; set; }
    ISyntaxValidator UserNameValidator { get; }

    string Email { get; set; }
    ISyntaxValidator EmailValidator { get; }

    string ConfirmEmail { get; set; }
    ISyntaxValidator ConfirmEmailValidator { get; }

    string Password { get; set; }
    IPasswordValidator PasswordValidator { get; }

    string ConfirmPassword { get; set; }
    ISyntaxValidator ConfirmPasswordValidator { get; }

    bool AgreeToTerms { get; set; }
    string TermsAndConditionsUrl { get; }
    string PrivacyPolicyUrl { get; }

    string FirstName { get; set; }

    string LastName { get; set; }

    string[] SupportedLanguages { get; }
    string Language { get; set; }
    string LanguageCode { get; set; }

    string Organization { get; set; }

    string Address { get; set; }

    string Zip { get; set; }

    string City { get; set; }

    string[] SupportedCountries { get; }
    string Country { get; set; }
    string CountryCode { get; set; }

    bool WantsNewsletter { get; set; }
    
    ClientAppInfo ClientAppInfo { get; set; }

    bool IsValid { get; }

    #endregion
  }
}
