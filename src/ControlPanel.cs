using UnityEngine;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Web control panel. Each session is keyed by a hash of the client address and holds a token that
/// is replaced after every accepted command. Replies have the form "token^body", with "null" as the
/// token when there is no session.
/// </summary>
public static class ControlPanel
{
    /// <summary>
    /// Used as the token lifetime in minutes (5).
    /// </summary>
    private const int httpMaxRequests = 5;
    /// <summary>
    /// Number of console lines kept for the consoleOutput command.
    /// </summary>
    private const int outputBufferSize = 1000;

    private static WebServer webServer;

    private static List<string> configString = new List<string>();

    private static string httpURLBinding = "http://*:{0}/";
    private static Dictionary<string, string> webResources = new Dictionary<string, string>();

    /// <summary>
    /// Clients sharing one address string share one session entry.
    /// </summary>
    private static Dictionary<int, SessionInfo> generatedToken = new Dictionary<int, SessionInfo>();
    /// <summary>
    /// Every accepted token is appended and never removed here, so each token is accepted at most
    /// once.
    /// </summary>
    private static List<string> usedToken = new List<string>();

    private static ConsoleSdtd consoleSdtd;

    private static List<string> serverConsoleOutput;

    /// <summary>
    /// Generate a random token
    /// </summary>
    /// <returns></returns>
    private static SessionInfo GenerateToken()
    {
        //Length of token string
        const int length = 32;
        //Random buffer, one byte per token character
        var rngBuffer = new byte[length];
        // Each random byte picks one of the 62 characters by b % 62, e.g. byte 70 gives index 8,
        // 'i'.
        var crypto = new RNGCryptoServiceProvider();
        //Gets the buffer
        crypto.GetBytes(rngBuffer);
        //The generator chooses values from this string
        var chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
        //build the token retturn it back to caller.
        return new SessionInfo
        {
            //Build the token
            Token = new string(rngBuffer.Select(b => chars[b % chars.Length]).ToArray()),
            //Generated date time
            GeneratedDateTime = System.DateTime.Now,
        };
    }

    public static void Start(int port)
    {

        // Pages are loaded once. The keys must match the names used by BindData and
        // BindDialogData.
        if (webResources.Count == 0)
        {
            webResources.Add("template", LoadHtmlFile("template"));
            webResources.Add("controlMenu", LoadHtmlFile("controlMenu"));
            webResources.Add("login", LoadHtmlFile("login"));
            webResources.Add("dialog", LoadHtmlFile("dialog"));
        }
        //Bind the web server to all interfaces
        if (configString.Count == 0)
            configString.Add(string.Format(httpURLBinding, port));
            // The binding list is filled only on the first call, so the port passed to later calls
            // is not used. The buffer is created before the server so IsStarted implies the buffer
            // exists.
            serverConsoleOutput = new List<string>();
            webServer = new WebServer(configString.ToArray(), SendResponse);
            webServer.Run();
    }

    /// <summary>
    /// Sets the console interface.
    /// </summary>
    /// <param name="console">Console.</param>
    public static void SetConsole(ConsoleSdtd console)
    {
        consoleSdtd = console;
    }

    /// <summary>
    /// Determines whether is started
    /// </summary>
    /// <returns><c>true</c> if is started; otherwise, <c>false</c>.</returns>
    public static bool IsStarted()
    {
        return webServer != null;
    }

    public static void End()
    {
        if (webServer != null)
            webServer.Stop();
        // After this IsStarted is false, so the console stops feeding the buffer.
        webServer = null;
    }

    public static string SendResponse(HttpListenerRequest request)
    {
        //Generate a uid for the request. uid should be unique
        var uid = request.RemoteEndPoint.Address.ToString().GetHashCode();
        var returnString = string.Empty;
        //Pass the request to the web request generator
        //to setup the data context for logging the user in
        //if needed and generate the data for the page
        returnString += GenerateWebResponse(request.Url.ToString(), uid, request);
        return returnString;
    }

    /// <summary>
    /// Adds the text to the output buffer.
    /// </summary>
    /// <param name="text">Text.</param>
    public static void AddTextToOutputBuffer(string text)
    {
        lock (serverConsoleOutput)
        {
            if (serverConsoleOutput.Count >= outputBufferSize)
                serverConsoleOutput.RemoveAt(0);
            serverConsoleOutput.Add(text);
        }
    }

    private static string GenerateWebResponse(string url, int uid, HttpListenerRequest request)
    {
        // Only the last path segment is checked, by substring. Any segment containing "command" is
        // treated as a command post.
        string[] requestPage = url.Split('/');
        //Split the request and get the current request
        var pageRequest = requestPage[requestPage.Length - 1];
        //Test for favicon. Ignore.
        if (pageRequest.Contains(".ico"))
            return string.Empty;
        //Check for command
        if (pageRequest.Contains("command"))
        {
            //Parse the commands
            var commParms = ParseCommands(new StreamReader(request.InputStream, request.ContentEncoding).ReadToEnd());

            //Store the command to be run
            var execCommand = commParms["command"];
            //Check for a token. First  check to see if the user has a token and then reset ther request
            //timeout
            lock (generatedToken)
            {
                // A command runs only if the posted token matches, is at most 5 minutes old and
                // was never used. On success the token is retired, a new one is issued and it is
                // returned ahead of the result.
                if (generatedToken.ContainsKey(uid))
                {
                    //Check to see if a token was passed in the request. This token should be generated
                    //by the server
                    if (commParms.ContainsKey("token"))
                    {
                        //Get the token
                        var tokenString = commParms["token"];
                        //Get generated token record
                        var genTokenReq = generatedToken[uid];
                        //Check the return generated token is equal to the user token
                        //Check the token hasnt expired
                        if (tokenString == genTokenReq.Token)
                        {
                            //Get the current date time to test for expired token
                            var currDateTime = System.DateTime.Now;
                            //Time since the token was generated
                            var diff = currDateTime - generatedToken[uid].GeneratedDateTime;
                            //Check for token expiry. Tokens last for 5 mins.
                            if (diff.TotalMinutes <= httpMaxRequests)
                            {
                                //Check to see if the token has been used
                                if (!usedToken.Contains(generatedToken[uid].Token))
                                {
                                    //Add the existing token to the used token list
                                    usedToken.Add(generatedToken[uid].Token);
                                    //Generate a new token and replace the 'old' token
                                    generatedToken[uid] = GenerateToken();
                                    //Return the saved token, and form results
                                    return generatedToken[uid].Token + "^" + ExecuteCommand(commParms, uid);
                                }
                            }
                        }
                        //User token found but an error has occured. 
                        //Token out of bounds, expired token, reused token.
                        //Remove the existing token from the generatedToken buffer
                        generatedToken.Remove(uid);
                    }


                }

            
            }
            //If the user doesnt have a token then check to see if they
            //are logging in
            if (execCommand == "login")
            {
                //Check user login and generate a new token
                return ControlPanel.Login(commParms, uid);

            }
            // Any other command without a valid session gets the login page and a null token.
            return "null^" + BindData("login", uid);
        }
        //Default is the control panel menu
        //Everything from the client comes in as a command
        return BindData("template", uid);
    }

    private static string Login(Dictionary<string, string> commParms, int uid)
    {
        // A correct password replaces any existing token. A wrong one deletes the session.
        if (commParms["password"] == GamePrefs.GetString(EnumGamePrefs.ControlPanelPassword))
        {
            //Generate a new token 
            lock (generatedToken)
            {
                //Generate a new token
                    if (generatedToken.ContainsKey(uid))
                    {

                        generatedToken[uid] = GenerateToken();
                    }
                    else
                    {
                        generatedToken.Add(uid, GenerateToken());
                    }
            }
            //Return the token and login message                
            return generatedToken[uid].Token + "^Logged In";

        }

        lock (generatedToken)
        {
            if (generatedToken.ContainsKey(uid))
            {
                generatedToken.Remove(uid);
            }
        }
        //Return null token and login message
        return "null^Login Failed";
    }

    private static string LoadHtmlFile(string file)
    {
        var htmlFile = Resources.Load("Html/" + file) as TextAsset;
        return htmlFile.text;
    }

    /// <summary>
    /// Executes the command.
    /// </summary>
    /// <returns>The command.</returns>
    /// <param name="commParms">Comm parms.</param>
    private static string ExecuteCommand(Dictionary<string, string> commParms, int uid)
    {

        // Only the controlMenu page can be requested. Other names return nothing, so arbitrary
        // resource keys are not served.
        if (commParms["command"] == "control")
        {
            // match with a loaded resource so user cant view base file sys.  
            if (commParms["control"] == "controlMenu")
                return BindData("controlMenu", uid);
            return string.Empty;
        }

        if (commParms["command"] == "serverCommand")
        {
            // '+' becomes a space as in form encoding. No other escapes are decoded. The command
            // runs later from ConsoleSdtd.Run, and its output is read back through consoleOutput.
            consoleSdtd.QueueCommand(commParms["serverCommand"].Replace('+', ' '));
            return string.Empty;

        }

        if (commParms["command"] == "consoleOutput")
        {
            var retValue = string.Empty;
            lock (serverConsoleOutput)
            {
                foreach (var message in serverConsoleOutput)
                {
                    // Each line is XML-escaped before being joined with <br>.
                    retValue += System.Security.SecurityElement.Escape(message) + ("<br>");
                }
            }
            return retValue;
        }

        return BindDialogData("Command not found", "Command, " + System.Security.SecurityElement.Escape(commParms["command"]) + ", not found");
    }

    private static string GetAdvancedTemplateVariablesSection()
    {
        return string.Empty;
    }

    /// <summary>
    /// Parses the commands.
    /// </summary>
    /// <returns>The commands.</returns>
    /// <param name="commandString">Command string.</param>
    private static Dictionary<string, string> ParseCommands(string commandString)
    {
        // Pairs are split at '&' and '='. The value ends at a second '=', so "a=b=c" gives "b". A
        // pair without '=' throws IndexOutOfRangeException and a repeated key throws
        // ArgumentException.
        var retValue = new Dictionary<string, string>();
        var commandStringSplit = commandString.Split('&');
        foreach (var command in commandStringSplit)
        {
            var commandVar = command.Split('=')[0];
            var commandValue = command.Split('=')[1];
            retValue.Add(commandVar, commandValue);
        }
        return retValue;
    }

    private static string GetHtmlResource(string webResource)
    {
        return webResources[webResource];
    }

    private static string GetAdvDataListSection(string section)
    {
        switch (section)
        {
            case "playerList":
                return GetAdvancedTemplateVariablesSection();
        }
        return string.Empty;
    }

    private static string GetTmplDataListSection(string section)
    {
        switch (section)
        {
            case "shutdown":
                return BindDialogData("Alert!", "Server shutting down!");
        }
        return string.Empty;
    }

    private static string BindData(string pageView, int uid)
    {
        // Get basic html file
        //Bind variable info
        //This data used to sub out the {variable}
        var output = webResources[pageView].Replace("{GameName}", GamePrefs.GetString(EnumGamePrefs.GameName))
                    .Replace("{GameHost}", GamePrefs.GetString(EnumGamePrefs.ServerName))
                    .Replace("{UID}", uid.ToString());
        return output;
    }

    private static string BindDialogData(string title, string content)
    {
        //This data used to sub out the {variable}
        var output = webResources["dialog"].Replace("{Title}", title)
                    .Replace("{Content}", content);
        return output;
    }

    private struct SessionInfo
    {
        public string Token;
        public System.DateTime GeneratedDateTime;
    }
}
