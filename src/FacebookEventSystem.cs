/*
 * FacebookLogin raises OnFacebookLogin, and does nothing when nobody has subscribed.
 */
using System;

public static class FacebookEventSystem {

    public static Action OnFacebookLogin;
    public static void FacebookLogin() { if (OnFacebookLogin != null) { OnFacebookLogin(); } }
}
