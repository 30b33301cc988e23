// The first scene's account part: the game's web service stand-in, the account screens and the
// states of the ACCOUNT machine.
using System;
using GUINodes;
using Nodes;
using State = Nodes.State;
using UnityEngine;

namespace Player
{
	public static partial class GameScene
	{
		/// <summary>
		/// The web service stand-in, started once per process on the port of Configuration.WebServiceUrl
		/// (0: a free one); the setting then points at it.
		/// </summary>
		public static GameServer Server;

		/// <summary>
		/// The file the web service stand-in keeps its data in between runs; none keeps it in memory.
		/// </summary>
		public static string ServerStore;

		static partial void BuildAccounts()
		{
			if (Server == null)
			{
				Server = GameServer.Start(new Uri(Configuration.WebServiceUrl).Port, ServerStore);
				// Only the port of LocalizationUrl changes, to that of Server.Url; its scheme,
				// host and path stay as they were.
				Configuration.WebServiceUrl = Server.Url;
				// It also stands in for the Game Localizer.
				Configuration.LocalizationUrl = new UriBuilder(Configuration.LocalizationUrl) { Port = new Uri(Server.Url).Port }.Uri.ToString();
			}
		}

		/// <summary>
		/// The splash's Login opens LoginCreate, which leads to the email login (and from there to
		/// the forgotten password), the terms then the new account, or the Facebook login.
		/// </summary>
		static partial void AccountStates(State accountWait)
		{
			// Each AddState pairs a state of the ACCOUNT machine with the screen built for it
			// below; the links that follow need all of these states to exist first.
			State loginCreate = AddState<StateAccountLoginCreate>(Account, LoginCreateScreen());
			State loginEmail = AddState<StateAccountLoginEmail>(Account, LoginEmailScreen());
			State forgotPassword = AddState<StateAccountForgotPassword>(Account, ForgotPasswordScreen());
			State clickWrap = AddState<StateAccountClickWrap>(Account, ClickWrapScreen());
			State newAccount = AddState<StateAccountNewAccount>(Account, NewAccountScreen());
			// The social login has no screen of its own: it is a bare child of Account's object,
			// and its only setting here is the text shown when it fails.
			StateAccountLoginSocial loginSocial = AddChild<StateAccountLoginSocial>(Account.gameObject, "StateAccountLoginSocial");
			Set(loginSocial, "errorLoginBody", AccountText("error_login_social"));
			// The splash's wait state and LoginCreate lead to each other: NextScreen goes from the
			// wait state to LoginCreate, and PreviousScreen goes back.
			Link<NextScreenCondition>(Account, accountWait, loginCreate);
			Link<PreviousScreenCondition>(Account, loginCreate, accountWait);
			Link<ActiveEventTriggeredCondition<StateAccountLoginEmailEvent>>(Account, loginCreate, loginEmail);
			// The new-account event leads to the terms, not to the new account itself; newAccount
			// is reached only through NextScreen from clickWrap, which is that screen's Accept
			// button.
			Link<ActiveEventTriggeredCondition<StateAccountNewAccountEvent>>(Account, loginCreate, clickWrap);
			Link<ActiveEventTriggeredCondition<StateAccountLoginSocialEvent>>(Account, loginCreate, loginSocial);
			// forgotPassword is entered only from loginEmail, and its PreviousScreen leads back to
			// loginEmail rather than to LoginCreate; it has no way out to the wait state.
			Link<ActiveEventTriggeredCondition<StateAccountForgotPasswordEvent>>(Account, loginEmail, forgotPassword);
			Link<PreviousScreenCondition>(Account, forgotPassword, loginEmail);
			Link<NextScreenCondition>(Account, clickWrap, newAccount);
			// The three states that can finish a login or an account go back to the wait state on
			// ToWaitCondition; clickWrap and forgotPassword are not among them.
			foreach (State state in new State[] { loginEmail, newAccount, loginSocial })
			{
				Link<ToWaitCondition>(Account, state, accountWait);
			}
			// PreviousScreen from any of these four returns to LoginCreate; clickWrap's Decline
			// button raises PreviousScreen, so declining the terms lands here.
			foreach (State state in new State[] { loginEmail, clickWrap, newAccount, loginSocial })
			{
				Link<PreviousScreenCondition>(Account, state, loginCreate);
			}
		}

		private static GameObject LoginCreateScreen()
		{
			GameObject screen = NewScreen("ScreenAccountLoginCreate");
			// These events are raised on the ACCOUNT machine and match the links from LoginCreate:
			// email, terms, social, and back to the wait state.
			AddEventButton<StateAccountLoginEmailEvent>(screen, "LoginEmail", GUINodesMachineType.ACCOUNT);
			AddEventButton<StateAccountNewAccountEvent>(screen, "CreateAccount", GUINodesMachineType.ACCOUNT);
			AddEventButton<StateAccountLoginSocialEvent>(screen, "LoginFacebook", GUINodesMachineType.ACCOUNT);
			AddEventButton<PreviousScreenEvent>(screen, "LoginCreateBack", GUINodesMachineType.ACCOUNT);
			return screen;
		}

		private static GameObject LoginEmailScreen()
		{
			GameObject screen = NewScreen<ScreenAccountLoginEmail>("ScreenAccountLoginEmail");
			ScreenAccountLoginEmail login = screen.GetComponent<ScreenAccountLoginEmail>();
			Set(login, "emailInput", AddChild<UIInput>(screen, "LoginEmailEmail"));
			Set(login, "passwordInput", AddChild<UIInput>(screen, "LoginEmailPassword"));
			Set(login, "submitButton", AddChild<UIButton>(screen, "LoginEmailSubmit"));
			Set(login, "errorEmptyFields", AccountText("error_empty_fields"));
			Set(login, "errorLogin", AccountText("error_login_email"));
			// This event drives the link from loginEmail to forgotPassword.
			AddEventButton<StateAccountForgotPasswordEvent>(screen, "ForgotPassword", GUINodesMachineType.ACCOUNT);
			AddEventButton<PreviousScreenEvent>(screen, "LoginEmailBack", GUINodesMachineType.ACCOUNT);
			return screen;
		}

		private static GameObject ForgotPasswordScreen()
		{
			GameObject screen = NewScreen<ScreenAccountForgotPassword>("ScreenAccountForgotPassword");
			ScreenAccountForgotPassword forgot = screen.GetComponent<ScreenAccountForgotPassword>();
			Set(forgot, "emailInput", AddChild<UIInput>(screen, "ForgotPasswordEmail"));
			Set(forgot, "submitButton", AddChild<UIButton>(screen, "ForgotPasswordSubmit"));
			Set(forgot, "errorEmptyFields", AccountText("error_empty_fields"));
			Set(forgot, "successSent", AccountText("forgot_password_sent"));
			AddEventButton<PreviousScreenEvent>(screen, "ForgotPasswordBack", GUINodesMachineType.ACCOUNT);
			return screen;
		}

		/// <summary>
		/// The terms of use, accepted before an account is made.
		/// </summary>
		private static GameObject ClickWrapScreen()
		{
			GameObject screen = NewScreen("ScreenAccountClickWrap");
			// The label is given the localized text of the terms key rather than a literal string.
			AddChild<UILabel>(screen, "ClickWrapTerms").text = AccountText("clickwrap_terms");
			AddEventButton<NextScreenEvent>(screen, "ClickWrapAccept", GUINodesMachineType.ACCOUNT);
			AddEventButton<PreviousScreenEvent>(screen, "ClickWrapDecline", GUINodesMachineType.ACCOUNT);
			return screen;
		}

		private static GameObject NewAccountScreen()
		{
			GameObject screen = NewScreen<ScreenAccountNewAccount>("ScreenAccountNewAccount");
			ScreenAccountNewAccount newAccount = screen.GetComponent<ScreenAccountNewAccount>();
			UIInput displayName = AddChild<UIInput>(screen, "NewAccountName");
			// The profanity filter is attached to the display name only; the email and password
			// inputs have none.
			Set(displayName.gameObject.AddComponent<ProfanityInputFilter>(), "loadFilterFromResources", true);
			Set(newAccount, "displayNameInput", displayName);
			Set(newAccount, "emailInput", AddChild<UIInput>(screen, "NewAccountEmail"));
			Set(newAccount, "passwordInput", AddChild<UIInput>(screen, "NewAccountPassword"));
			Set(newAccount, "passwordCheckInput", AddChild<UIInput>(screen, "NewAccountPasswordCheck"));
			Set(newAccount, "submitButton", AddChild<UIButton>(screen, "NewAccountSubmit"));
			// Each field name is also the tail of its text key. For example,
			// "errorPasswordTooShort" becomes the key "newaccount_errorpasswordtooshort" through
			// ToLower.
			foreach (string field in new[] { "errorPasswords", "errorEmtpyFields", "errorServerOrEmail", "successServer", "errorIllegalCharacters",
				"errorPasswordContainsSpaces", "errorPasswordTooShort", "errorPasswordTooLong" })
			{
				Set(newAccount, field, AccountText("newaccount_" + field.ToLower()));
			}
			AddEventButton<PreviousScreenEvent>(screen, "NewAccountBack", GUINodesMachineType.ACCOUNT);
			return screen;
		}

		/// <summary>
		/// A text of the localization's text sheet.
		/// </summary>
		private static SerializedString AccountText(string key)
		{
			// The sheet is fixed to "text" and the key is used as given. TextLabel and the journey
			// result labels also get their text through this method.
			return new SerializedString { LocalizedSheet = "text", LocalizedKey = key };
		}
	}
}
