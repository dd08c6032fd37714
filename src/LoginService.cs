/*
 * Holds the latest login outcome as static state: PlayerLoginRequest.PlayerLogin clears it, stores
 * the server reply and token, and callers test that reply by its leading prefix.
 */
using System;
using UnityEngine;
public class LoginService
{
	static string sOk = GameUtils.XorWithDefaultKey("73").ToUpper();
    static string sNok = GameUtils.XorWithDefaultKey("673").ToUpper();
	static string sResult = string.Empty;
	static string sToken = string.Empty;

	public static void ClearResult()
	{
		sResult = string.Empty;
	}

	public static void SetResult(string _result, string _token)
	{
		LoginService.sResult = _result;
		LoginService.sToken = _token;
	}

	public static bool IsSuccess()
	{
		// A null result counts as not successful, and only the start of the stored reply is
		// compared, so any text after the prefix is ignored.
		return LoginService.sResult != null && LoginService.sResult.StartsWith(sOk);
	}

	public static bool IsError()
	{
		return LoginService.sResult != null && LoginService.sResult.StartsWith("ERROR");
	}

	public static string GetResult()
	{
		return LoginService.sResult;
	}
}
