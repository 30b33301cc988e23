namespace GUINodes
{
    /// <summary>
    /// Sent by the buttons of the account screens to open the state of the same name.
    /// </summary>
    public class StateAccountLoginEmailEvent : GUIEvent
    {
    }

    public class StateAccountNewAccountEvent : GUIEvent
    {
    }

    public class StateAccountLoginSocialEvent : GUIEvent
    {
    }

    public class StateAccountForgotPasswordEvent : GUIEvent
    {
    }
}
