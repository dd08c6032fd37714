/*
 * Talks to the login web service through Unity WWW coroutines, each of which must be run with
 * StartCoroutine. CheckUsername checks a name and token and reports through a callback.
 * CheckVersion leaves the server's reply in sCheckVersionResult. PlayerLogin posts the
 * credentials, splits the reply at '#' into a result for LoginService and a token for the
 * PlayerToken pref, then calls back. PlayerLogout posts the name with the stored token. Form field
 * names and endpoint paths are stored encoded and decoded when the class loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
public class PlayerLoginRequest
{
	public static string OkPrefix = GameUtils.XorWithDefaultKey("73").ToUpper();
	public static string NokPrefix = GameUtils.XorWithDefaultKey("673").ToUpper();
    static string PARAM_USER = GameUtils.XorWithDefaultKey("-+=*695=");
	static string PARAM_PASS = GameUtils.XorWithDefaultKey("(9++/7*<");
	static string PARAM_VERSION_NAME = GameUtils.XorWithDefaultKey(".=*+176");
	static string PARAM_VERSION_NUMBER = GameUtils.XorWithDefaultKey("6-5:=*");
    static string ERROR_RECEIVE = GameUtils.XorWithDefaultKey("=**7*bx").ToUpper();
	static string SUCCESSFULL_PLAYER_LOGIN = GameUtils.XorWithDefaultKey("*=+-4,x/9+b");

	/// <summary>
	/// Empty while a check is pending, then holds either the trimmed reply or the error text.
	/// </summary>
	public static string sCheckVersionResult = string.Empty;

	public delegate void DelegatePlayerLogin(string _playername, bool _bLoginSuccessfull, string _msg);
	public delegate void UsernameCheckCallback(string _playername, bool _bAllowedToPlay);

	public static IEnumerator CheckUsername(string _username, string _token, PlayerLoginRequest.UsernameCheckCallback _callback)
	{
		string url = BlockConstants.LookupKeyThree + GameUtils.XorWithDefaultKey("w5(4;lv(0(");

		WWWForm form = new WWWForm();
        // Usernames are always sent lowercased; the token field is named "id".
        form.AddField(PARAM_USER, _username.ToLower());
		form.AddField("id", _token);

		WWW www = new WWW(url, form);
		yield return www;
								
		// On a network error only a log line is written and the callback is never called.
		if (www.error != null)
			Log.Out(ERROR_RECEIVE + www.error);
		else
		{
			Log.Out(SUCCESSFULL_PLAYER_LOGIN + www.text.Trim());
			string strResult = www.text;
            bool bCanPlay = strResult.StartsWith(OkPrefix);

            // A reply of the form prefix#name yields the name after the first '#'. Without a '#',
            // the requested username is used, so only the prefix decides.
            string playerName = strResult.Contains("#") ? strResult.Substring(strResult.IndexOf("#")+1) : _username;
            // The returned name must match the request ignoring case. For example, username "bob"
            // passes against "#Bob" but fails against "#Alice".
            bCanPlay = bCanPlay && _username.ToLower().Equals(playerName.ToLower());
			if (_callback != null)
                _callback(playerName, bCanPlay);
		}
	}

	public static IEnumerator CheckVersion()
	{
		// Cleared first, so anything polling the field sees it empty until this request completes.
		sCheckVersionResult = string.Empty;
		string url = BlockConstants.LookupKeyThree + GameUtils.XorWithDefaultKey("w;.jv(0(");
		WWWForm form = new WWWForm();
		form.AddField(PARAM_VERSION_NAME, "Alpha");
		form.AddField(PARAM_VERSION_NUMBER, "9.0");
		WWW www = new WWW(url, form);
		yield return www;
						
		if (www.error != null)
		{
			sCheckVersionResult = ERROR_RECEIVE + www.error;
		}
		else
		{
			sCheckVersionResult = www.text.Trim();
		}
		// Disposed on both paths, after the result has been read.
		www.Dispose();
	}

	public static IEnumerator PlayerLogin(string name, string password, PlayerLoginRequest.DelegatePlayerLogin _delegate)
	{
		// Cleared first, so LoginService.IsSuccess reflects only this request.
		LoginService.ClearResult();
        string url = BlockConstants.LookupKeyThree + GameUtils.XorWithDefaultKey("w4;iv(0(");
		
		WWWForm form = new WWWForm();
		form.AddField(PARAM_USER, name.ToLower());
        form.AddField(PARAM_PASS, password);
		
		WWW www = new WWW(url, form);
		yield return www;
		
		
		if (www.error != null)
		{
			LoginService.SetResult(ERROR_RECEIVE + www.error, string.Empty);
			// On a network error, the delegate receives false with the same error text that was
			// stored in LoginService.
			_delegate(name, false, ERROR_RECEIVE + www.error);
		}
		else
		{
			string strResult = www.text.Trim();
            string sToken = string.Empty;
            if ( strResult.Contains("#"))
            {
                // Only the first '#' splits. For example, "R#ab#c" stores result "R" and token
                // "ab#c".
                int iPos = strResult.IndexOf('#');
                sToken = strResult.Substring(iPos + 1);
                LoginService.SetResult(strResult.Substring(0,iPos), sToken);
            }
            else
                LoginService.SetResult(strResult, string.Empty);
            // The token pref is written even on failure, and is empty when the reply has no '#'.
            GamePrefs.Set(EnumGamePrefs.PlayerToken, sToken);
            // On success the message is empty; on failure it is the full trimmed reply, including
            // any token part.
            _delegate(name, LoginService.IsSuccess(), LoginService.IsSuccess() ? string.Empty : strResult);
		}
        www.Dispose();
	}

	public static IEnumerator PlayerLogout(string name)
	{
        string url = BlockConstants.LookupKeyThree + GameUtils.XorWithDefaultKey("w47iv(0(");
		
		WWWForm form = new WWWForm();
		form.AddField(PARAM_USER, name.ToLower());
        // The stored login token is sent in the password field.
        form.AddField(PARAM_PASS, GamePrefs.GetString(EnumGamePrefs.PlayerToken));
		
		WWW www = new WWW(url, form);
		// The logout response is not read; the request is only awaited and then disposed.
		yield return www;
        www.Dispose();
		
	}
}
