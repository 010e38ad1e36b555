/*
 * Works out which app features, menus and licensed modules are available, from branding flags, an
 * injected subscription and an activation view model. The constructor stores the subscription,
 * listens to its PropertyChanged, sets default flags and then calls ReadConfigurationFile. Each
 * gate is a getter evaluated on every read rather than a stored value, so its result follows
 * IsBranded, IsUnlockable and the subscription's IsValid, IsConnectedTo and AccountId at the
 * moment of reading. Subscription changes and activation results are passed on as PropertyChanged
 * notifications for the derived properties, so that bound views read them again.
 */
using System;
using Renmevik.Model.Session;
using Renmevik.ViewModel.Session;
using Renmevik.Common;
using Renmevik.DCPSecurity.Base;
using System.ComponentModel;
using Java.Util.Zip;
using Android.Content;
using Android.Content.Res;

namespace Renmevik.Application.EasyCaptureBase
{
	/// <summary>
	/// The flag properties below are plain auto-properties, except AllowAnonymousLogin, so
	/// assigning them raises no PropertyChanged. Only the derived getters are announced again, by
	/// the Raise helpers further down.
	/// </summary>
	public class ApplicationConfiguration : BindableObject, IApplicationConfiguration
	{
		#region Confriguration
		
		//
		// The main application configuration class
		//
		
		public ApplicationConfiguration (ImyRenmevikSubscription myRenmevikSubscription)
		{
			// A null subscription is accepted. The menu and permission getters that check IsValid
			// treat null the same as an invalid subscription, for example ForceLogin returns true
			// and AllowDownload false in both cases.
			m_myRenmevikSubscription = myRenmevikSubscription;
			
			// Without this handler, IsValid and IsConnectedTo changes would never reach the views
			// bound to the derived menu and permission properties.
			if (m_myRenmevikSubscription != null) m_myRenmevikSubscription.PropertyChanged += new PropertyChangedEventHandler (OnmyRenmevikSubscriptionPropertyChanged);
			
			IsUnlockable = false;
			
			// The backing field already holds false, so this assignment hits the equality guard
			// and raises no notification.
			AllowAnonymousLogin = false;
			AllowSignUp = false;
			AllowFacebookSignIn = true;
			ForceMyRenmevik = false;
			
			CrossAppCredentials = true;
				
			ShowDisclaimer = false;
			Disclaimer = null;
			
			ShowEula = false;
			Eula = null;
			
			// With IsBranded false, scratch pad, cloud, camera, All Videos, Collections and the
			// introduction are enabled and login is not forced, whatever the subscription state.
			IsBranded = false;
			
			ShareTheAppLinkiOS = null;
			ShareTheAppLinkAndroid = null;
			AllowShareTheApp = true;
			InAppProductIds = null;
		
			WebNavigationUrl = null;
			
			ReadConfigurationFile();
		}
		
		/// <summary>
		/// Only read when IsBranded is true. Then false disables scratch pad, cloud, camera,
		/// download, export and share link and forces login, unless AllowAnonymousLogin is set.
		/// </summary>
		public bool IsUnlockable { get; set; }
		
		bool m_allowAnonymousLogin = false;
		
		public bool AllowAnonymousLogin
		{
			get { return m_allowAnonymousLogin; }
			set
			{
				// The equality guard prevents duplicate notifications. A change announces only
				// AllowAnonymousLogin itself, not ForceLogin, which reads it.
				if (value == m_allowAnonymousLogin) return;
				m_allowAnonymousLogin = value;
				RaisePropertyChanged("AllowAnonymousLogin");
			}
		}
		
		public bool AllowSignUp { get; set; }
				
		public bool AllowFacebookSignIn { get; set; }
		
		public bool CrossAppCredentials { get; set; }
		
		public bool ForceMyRenmevik { get; set; }
		
		public bool ShowDisclaimer { get; set; }
		public string Disclaimer { get; set; }
		
		public bool ShowEula { get; set; }
		public string Eula { get; set; }
		
		public bool IsBranded { get; set; }
		
		public string ShareTheAppLinkiOS { get; set; }
		public string ShareTheAppLinkAndroid { get; set; }

		public bool AllowShareTheApp { get; set; }

		public string[] InAppProductIds
		{
			get; set;
		}

		public bool HasInAppPurchases
		{
			// A null array and an empty array both count as having no in-app purchases.
			get { return InAppProductIds != null && InAppProductIds.Length > 0; }
		}

		public bool HasWebNavigation
		{
			// A null or empty URL both mean no web navigation.
			get { return string.IsNullOrEmpty(WebNavigationUrl) == false; }
		}

		public string WebNavigationUrl
		{
			get; set;
		}
		
		/// <summary>
		/// Each visible menu sets its own bit: All Videos 1, Collections 2, Subscriptions 4,
		/// Favorites 8, Playlists 16, Branded 32. For example, an unbranded build with a valid
		/// subscription gives 1|2|4|8|16 = 31. A branded, non-unlockable build whose subscription
		/// is connected gives 4|8|16|32 = 60.
		/// </summary>
		public int AvailableSpaces 
		{
			get
			{
				int availableSpaces = 0;
				availableSpaces |= ShowAllVideosMenu ? 1 : 0;
				availableSpaces |= ShowCollectionsMenu ? 2 : 0;
				availableSpaces |= ShowSubscriptionsMenu ? 4 : 0;
				availableSpaces |= ShowFavoritesMenu ? 8 : 0;
				availableSpaces |= ShowPlaylistsMenu ? 16 : 0;
				availableSpaces |= ShowBrandedMenu ? 32 : 0;
				
				return availableSpaces;
			}	
		}
		
		/// <summary>
		/// Unbranded builds allow it without conditions. Branded builds need IsUnlockable plus a
		/// non-null, valid subscription. ShowAllVideosMenu, ShowCollectionsMenu, CloudEnabled and
		/// CameraEnabled use this same chain.
		/// </summary>
		public bool AllowScratchPad
		{
			get
			{
				if (IsBranded == false) return true;
				
				if (IsUnlockable == false) return false;
				
				if (m_myRenmevikSubscription == null) return false;
				
				if (m_myRenmevikSubscription.IsValid == false) return false;
				
				return true;
			}	
		}
		
		/// <summary>
		/// For branded builds this is the inverse of the scratch-pad chain, but AllowAnonymousLogin
		/// is tested first and wins. Example: branded, anonymous off, unlockable, invalid
		/// subscription gives true. Turning anonymous on gives false.
		/// </summary>
		public bool ForceLogin
		{
			get
			{
				if (IsBranded == false) return false;
				
				if (AllowAnonymousLogin == true) return false;
				
				if (IsUnlockable == false) return true;
				
				if (m_myRenmevikSubscription == null) return true;
				
				if (m_myRenmevikSubscription.IsValid == false) return true;
				
				return false;
			}
		}
		
		public bool ShowAllVideosMenu
		{
			get
			{
				if (IsBranded == false) return true;
				
				if (IsUnlockable == false) return false;
				
				if (m_myRenmevikSubscription == null) return false;
				
				if (m_myRenmevikSubscription.IsValid == false) return false;
				
				return true;
			}
		}
		
		public bool ShowCollectionsMenu
		{
			get
			{
				if (IsBranded == false) return true;
				
				if (IsUnlockable == false) return false;
				
				if (m_myRenmevikSubscription == null) return false;
				
				if (m_myRenmevikSubscription.IsValid == false) return false;
				
				return true;
			}	
		}
		
		/// <summary>
		/// A branded app whose subscription reports IsConnectedTo shows this menu even if the
		/// subscription is not valid. Otherwise, branded or not, the menu needs a non-null, valid
		/// subscription. ShowPlaylistsMenu and ShowSubscriptionsMenu follow the same rule.
		/// </summary>
		public bool ShowFavoritesMenu
		{
			get
			{
				if (IsBranded == true && m_myRenmevikSubscription != null && m_myRenmevikSubscription.IsConnectedTo == true) return true;
			
				if (m_myRenmevikSubscription == null) return false;
				
				if (m_myRenmevikSubscription.IsValid == false) return false;
				
				return true;
			}	
		}
		
		public bool ShowPlaylistsMenu
		{
			get
			{
				if (IsBranded == true && m_myRenmevikSubscription != null && m_myRenmevikSubscription.IsConnectedTo == true) return true;
			
				if (m_myRenmevikSubscription == null) return false;
				
				if (m_myRenmevikSubscription.IsValid == false) return false;
				
				return true;
				
			}	
		}
		
		public bool ShowSubscriptionsMenu
		{
			get
			{
				if (IsBranded == true && m_myRenmevikSubscription != null && m_myRenmevikSubscription.IsConnectedTo == true) return true;
			
				if (m_myRenmevikSubscription == null) return false;
				
				if (m_myRenmevikSubscription.IsValid == false) return false;
				
				return true;
			}	
		}
		
		public bool ShowBrandedMenu
		{
			get
			{
				if (IsBranded == false) return false;
				
				return true;
			}	
		}	
		
		public bool ShowIntroduction
		{
			get
			{
				if (IsBranded == false) return true;
				
				return false;
			}	
		}
		
		/// <summary>
		/// Unlike the scratch-pad chain, an unbranded build still needs a valid subscription here.
		/// Only a branded, non-unlockable build is refused before the subscription is checked.
		/// AllowExportToTv and AllowShareLink repeat this logic.
		/// </summary>
		public bool AllowDownload
		{
			get
			{
				if (IsBranded == true && IsUnlockable == false) return false;
				
				if (m_myRenmevikSubscription == null) return false;
				
				if (m_myRenmevikSubscription.IsValid == false) return false;
				
				return true;
			}	
		}
		
		public bool AllowExportToTv
		{
			get
			{
				if (IsBranded == true && IsUnlockable == false) return false;
				
				if (m_myRenmevikSubscription == null) return false;
				
				if (m_myRenmevikSubscription.IsValid == false) return false;
				
				return true;
			}	
		}
		
		public bool AllowShareLink
		{
			get
			{
				if (IsBranded == true && IsUnlockable == false) return false;
				
				if (m_myRenmevikSubscription == null) return false;
				
				if (m_myRenmevikSubscription.IsValid == false) return false;
				
				return true;
			}	
		}
		
		public bool CloudEnabled
		{
			get
			{
				if (IsBranded == false) return true;
				
				if (IsUnlockable == false) return false;
				
				if (m_myRenmevikSubscription == null) return false;
				
				if (m_myRenmevikSubscription.IsValid == false) return false;
				
				return true;
			}	
		}
		
		public bool CameraEnabled
		{
			get
			{
				if (IsBranded == false) return true;
				
				if (IsUnlockable == false) return false;
				
				if (m_myRenmevikSubscription == null) return false;
				
				if (m_myRenmevikSubscription.IsValid == false) return false;
				
				return true;
			}	
		}

		private IActivationViewModel	m_activationViewModel;

		public IActivationViewModel	ActivationViewModel {
			get { return m_activationViewModel; }
			set
			{
				// Removing with a newly created delegate works because delegate equality compares
				// target and method. After that, a replaced view model no longer triggers feature
				// notifications here.
				if (m_activationViewModel != null) m_activationViewModel.ActivateFinished -= new EventHandler<CreateActivationOperationStatusEnum>(OnActivationViewModelActivateFinished);
				
				m_activationViewModel = value;
				
				if (m_activationViewModel != null) m_activationViewModel.ActivateFinished += new EventHandler<CreateActivationOperationStatusEnum>(OnActivationViewModelActivateFinished);
				
				// Every module gate reads this view model, so all of them are announced again
				// after a swap, including a swap to null.
				RaiseFeatureProperties();
			}
		}
		
		public bool AllowLaunchApplication
		{
			get
			{
				// Every licensed-module getter starts with this guard. With no view model, no
				// subscription or an AccountId of 0, it returns false without calling
				// IsFeatureActivated.
				if (ActivationViewModel == null || m_myRenmevikSubscription == null || m_myRenmevikSubscription.AccountId == 0)
					return false;
				
				// IsFeatureActivated receives a module Guid, an RSA public key in XML form and the
				// account id, and returns a Guid.
				Guid	moduleGuid = ActivationViewModel.IsFeatureActivated(new Guid("56ca7996-14b2-42a2-8e8e-64994d6ce3d1"), "<RSAKeyValue><Modulus>nJnapLvBz/yxkS8YamXd/eGlUsYWp3BM2G862JPD+FDGkbpashkXuKbCxEuRkibKKjpLthJ9dcJdqkOiXzRtoklpgb4AxEG/mYCF8RmEUZYEmBf5a6Qrc/CehBC6fdDSnP0G2OfsFSZh03+e6xIrqJATs27EPpmDJqIto8jK4vc=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>", m_myRenmevikSubscription.AccountId);
				
				// The feature counts as active only when the returned Guid equals this expected
				// value. Any other result means off.
				return moduleGuid == new Guid("d56c5017-c872-4e90-b619-0b96d7c592ac");
			}
		}
		
		/// <summary>
		/// The getters from here on use the same pattern, each with its own module Guid, key and
		/// expected result.
		/// </summary>
		public bool AllowEditRemoteDocument
		{
			get
			{
				if (ActivationViewModel == null || m_myRenmevikSubscription == null || m_myRenmevikSubscription.AccountId == 0)
					return false;
				
				Guid	moduleGuid = ActivationViewModel.IsFeatureActivated(new Guid("fbd068e6-0ee8-4703-9d60-bb9e0683979b"), "<RSAKeyValue><Modulus>r7B8WQf9ML0JP3G1l90ZGDnwTEdb5/Uzh2ZwyQHWfJO74d5nBpILYE5tmgdyH/vZr0VSZGNmC3cY+Cf5w6MihNfB5uUwRyfH7BZdN6ZHl86hPvQPX0pLPj7TXLjgu77mE/GTO2ZXq7tCJvgCtgn/rDVkBNvFJkZrHrDdmvFUO5E=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>", m_myRenmevikSubscription.AccountId);
				
				return moduleGuid == new Guid("c83c8a17-6607-42f9-97ba-1fc9739b0337");
			}
		}
		
		public bool AllowSharedCamera
		{
			get
			{
				if (ActivationViewModel == null || m_myRenmevikSubscription == null || m_myRenmevikSubscription.AccountId == 0)
					return false;
				
				Guid	moduleGuid = ActivationViewModel.IsFeatureActivated(new Guid("e2e4131c-d4e5-4c8f-8e4b-39355af94131"), "<RSAKeyValue><Modulus>xuxY3f/C4psa/gG0b+aWRdGLE+rmyHyDabaZe1dS1ZU4B+ogbmksg9ycm7LMFICUWMIy8RGG0XFHmjdEAqmEcOxazbecZCt8+seUcLiPDZ41x7qXUbW7Ttl6zAAo+8IKVD6eLV6IdBggYgZoLlbwpzcHZYTsrdCMfa7OSlP91T0=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>", m_myRenmevikSubscription.AccountId);
				
				return moduleGuid == new Guid("171bcbff-9100-4958-84a6-c50afa4e44ef");
			}
		}
		
		public bool AllowAnyIPSource
		{
			get
			{
				if (ActivationViewModel == null || m_myRenmevikSubscription == null || m_myRenmevikSubscription.AccountId == 0)
					return false;
				
				Guid	moduleGuid = ActivationViewModel.IsFeatureActivated(new Guid("8699eecc-7846-4673-b3aa-cc5eca532185"), "<RSAKeyValue><Modulus>xUjWyNG4Crft1qm8unIz+fSElQkfJVjwqrctRcQN4Mm41l13gvJnGal2GDbheCKCL0fr+ifN65O5RaGahZEmDKz0QvdjGSRvpjYGubvP2tV+qLyN4vwg5s8Xp3t8bbSzznd9zPsw8cvlPPdmzN17n8xb9oXdpTY93IAFDDiaLE0=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>", m_myRenmevikSubscription.AccountId);
				
				if (moduleGuid == new Guid("5c3c26d4-20fd-42ab-b7d6-bfaeca0da00b")) return true;
				
				return false;
			}
		}
		
		public bool AllowSomeIPSources
		{
			get
			{
				// Short-circuit evaluation skips AllowAnyIPSource when AllowSharedCamera is
				// already true. Otherwise both module checks run on this read.
				if (AllowSharedCamera == true || AllowAnyIPSource == true) return true;
				
				return false;
			}
		}
		
		public bool AllowNASImport
		{
			get
			{
				if (ActivationViewModel == null || m_myRenmevikSubscription == null || m_myRenmevikSubscription.AccountId == 0)
					return false;
				
				Guid	moduleGuid = ActivationViewModel.IsFeatureActivated(new Guid("27ab65e9-566d-4b51-9442-6de82aa9f192"), "<RSAKeyValue><Modulus>tS7CUJ0F3q/dK3SdDCkrGqewOo0hFaN4Sy5pbl1fZfpdnQSFNb4XDrjuBo18vZzhQyl1iR9Bp3v9OrhcuhVY/I+mrDFXivr0FF0bAl1d5aTkvSO84Qb7H7nrwpz0IPtTtV7Bm1f9yY/B5P+2F0OtP3x32W6i+CPivf+XNTUWy30=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>", m_myRenmevikSubscription.AccountId);
				
				return moduleGuid == new Guid("0e5e9cbb-c44f-4e8b-8e13-405a91ec5c6c");
			}
		}
		
		public bool AllowMetadataRecording
		{
			get
			{
				if (ActivationViewModel == null || m_myRenmevikSubscription == null || m_myRenmevikSubscription.AccountId == 0)
					return false;
				
				Guid	moduleGuid = ActivationViewModel.IsFeatureActivated(new Guid("f0997c0a-4631-418d-893e-fe8a2981110e"), "<RSAKeyValue><Modulus>no7zV//AijZrdHfpLMzObANyxMI2st/gOrzgeutwNuWGCYTNBsPWrz6uZXGwSyOZgzxcLuS4rRpIvJ8R9JG+1Ae9svc9Vsn1WG2mLtUtUp2rsigzW1fZjHpKp2+vc1otOrKVuod6QRZk0iYc3FPntq3CZCcX5fLqlgyJw/WJrds=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>", m_myRenmevikSubscription.AccountId);
				
				return moduleGuid == new Guid("a8afd50c-624a-430b-8a2c-48b758ea4c2d");
			}
		}
		
		public bool AllowLiveReplay
		{
			get
			{
				if (ActivationViewModel == null || m_myRenmevikSubscription == null || m_myRenmevikSubscription.AccountId == 0)
					return false;
				
				Guid	moduleGuid = ActivationViewModel.IsFeatureActivated(new Guid("558b10b7-43ca-4cc2-b8db-17c0bdbb1a17"), "<RSAKeyValue><Modulus>pYBcoA7SGBGoK589ziaSuqmm48LZljSg7HyBAeneUGrLmtkL9N3vLLKa398AeviDZ9M4Q7diYC+tk0TXQb543qb6rtjgfy87wlPF+0YpJ6DbJi9RqGIDqkOTBDoG5hXbqZlnNDGtH4HSs+TdFHQVDoW0gTUxCD2PJPqE0zPCNHc=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>", m_myRenmevikSubscription.AccountId);
				
				return moduleGuid == new Guid("69af1517-fa4e-4878-ae98-42d6fdb68ad0");
			}
		}
		
		public bool AllowLiveCollaboration
		{
			get
			{
				if (ActivationViewModel == null || m_myRenmevikSubscription == null || m_myRenmevikSubscription.AccountId == 0)
					return false;
				
				Guid	moduleGuid = ActivationViewModel.IsFeatureActivated(new Guid("57efbd55-4ad8-4c00-ad90-02eafc9b3863"), "<RSAKeyValue><Modulus>uL1gfe5MF1es/aBQ3AOaeQG2hP8qxlpzWNIAaB27vGreD7icz7bzZC0mB8LQ78AeOLvAwgejyCGYtCmKPNkUvNnnzMlqZRIuT0JnGo8bgsl9maXcsb1bBzVruLRW8Vdlfc5oVhuMpW1cPb6FfqyJOc/RRQwMiunyNhXzLZdeRfE=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>", m_myRenmevikSubscription.AccountId);
				
				return moduleGuid == new Guid("47895519-8182-4c6e-ae25-65c4a01bd48e");
			}
		}
		
		public bool AllowCameraStreaming
		{
			get
			{
				if (ActivationViewModel == null || m_myRenmevikSubscription == null || m_myRenmevikSubscription.AccountId == 0)
					return false;
				
				Guid	moduleGuid = ActivationViewModel.IsFeatureActivated(new Guid("8863fa53-2c15-43e7-9a12-25f2f170113f"), "<RSAKeyValue><Modulus>vNZT5FjbIyiC7PKbKiOJ6MsFS4ePJq0WnQCVQKgtNHrAXEV11JdAPyMguSi+FrC5Zyj14TmSQiUOeYyDv3Jp7h0zZl5AU956GIbaP3ElDvzNP2xjpNVSiC1Xi0fIDu89o6QRZppAXup2gkQFhW1JWRNh9xU0DPpk8So/OLT6XOU=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>", m_myRenmevikSubscription.AccountId);
				
				return moduleGuid == new Guid("c641895b-e843-4dcc-8282-1c769fcd46f4");
			}
		}
		
		public bool AllowRemoteMediaControl
		{
			get
			{
				if (ActivationViewModel == null || m_myRenmevikSubscription == null || m_myRenmevikSubscription.AccountId == 0)
					return false;
				
				Guid	moduleGuid = ActivationViewModel.IsFeatureActivated(new Guid("62a0367a-a257-4511-99ec-41a48d2c73d7"), "<RSAKeyValue><Modulus>1LL1qa8K4dZugOu1DOFhpANyo86SE7USPExQfRrBD2R3+4NLjJ8TPC1wsAelIRgxDOnIH3AOwW9EDrpuYKZ04g3Yc9w6AaQnmDZnaPDjmEkMTN5OGTfZDG7xriHHsmeX9zksZmTUy4mw9QADNZVRVM/IHsKn+ZoWzSLR5rmkwIk=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>", m_myRenmevikSubscription.AccountId);
				
				return moduleGuid == new Guid("0508da4e-b817-435d-bb8b-2100dccaf4e9");
			}
		}
		
		/// <summary>
		/// Announces properties whose values depend on the subscription's IsValid, so that bindings
		/// read them again. It is called when the subscription reports an IsValid change.
		/// </summary>
		protected void RaiseDynamicProperties()
		{
			RaisePropertyChanged("AvailableSpaces");
		
			RaisePropertyChanged("CameraEnabled");
			RaisePropertyChanged("CloudEnabled");
			RaisePropertyChanged("AllowDownload");
				
			RaisePropertyChanged("ShowSubscriptionsMenu");
			
			RaisePropertyChanged("ShowAllVideosMenu");
			RaisePropertyChanged("ShowCollectionsMenu");
			
			RaisePropertyChanged("AllowScratchPad");
		}
		
		/// <summary>
		/// Called from the ActivationViewModel setter and after any activation finishes, so that
		/// bindings read the module gates again.
		/// </summary>
		protected void RaiseFeatureProperties()
		{
			RaisePropertyChanged("AllowLaunchApplication");
			RaisePropertyChanged("AllowEditRemoteDocument");
			RaisePropertyChanged("AllowSharedCamera");
			RaisePropertyChanged("AllowAnyIPSource");
			RaisePropertyChanged("AllowSomeIPSources");
			RaisePropertyChanged("AllowNASImport");
			RaisePropertyChanged("AllowMetadataRecording");
			RaisePropertyChanged("AllowLiveReplay");
			RaisePropertyChanged("AllowLiveCollaboration");
		}
		
		protected void OnmyRenmevikSubscriptionPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// An IsValid change announces the dynamic set and stops there, so the same event does
			// not also go through the IsConnectedTo branch.
			if (BindableObject.IsProperty(sender, e, "IsValid"))
			{
				RaiseDynamicProperties();
				return ;
			}
			
			// IsConnectedTo is passed on only for branded builds, because unbranded menu getters
			// never read it. Other property names raise nothing.
			if (IsBranded == true && BindableObject.IsProperty(sender, e, "IsConnectedTo"))
			{
				RaisePropertyChanged("AvailableSpaces");
				RaisePropertyChanged("ShowSubscriptionsMenu");
				RaisePropertyChanged("ShowFavoritesMenu");
				RaisePropertyChanged("ShowPlaylistsMenu");
				return ;
			}
		}
		
		/// <summary>
		/// The completion status is not inspected, so success and failure both announce the feature
		/// gates again.
		/// </summary>
		private void OnActivationViewModelActivateFinished(object sender, CreateActivationOperationStatusEnum e)
		{
			RaiseFeatureProperties();
		}
		
		protected void ReadConfigurationFile()
		{
			
		}
		
		/// <summary>
		/// Assigned only in the constructor. Every gate reads it on each call instead of caching
		/// subscription state.
		/// </summary>
		private ImyRenmevikSubscription 		m_myRenmevikSubscription = null;
		
		#endregion
	}
}
