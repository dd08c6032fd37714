using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Linq;
using System.Collections.Generic;
#if DEBUG
using UnityEngine;
#endif
#pragma warning disable 0219

public class AdminTools
{
    private List<AdminToolsClientInfo> admins = new List<AdminToolsClientInfo>();
    private List<AdminToolsClientInfo> moderators = new List<AdminToolsClientInfo>();
    private List<AdminToolsClientInfo> whitelist = new List<AdminToolsClientInfo>();
    private List<AdminToolsClientInfo> blacklist = new List<AdminToolsClientInfo>();


    public List<AdminToolsCommandPermissions> commandPermissions;

    public AdminTools()
    {
        commandPermissions = new List<AdminToolsCommandPermissions>();
        this.Load();
    }

    public string[] GetAllowedCommandsList(string _steamID)
    {
        return AdminToolsStuff.GetAllowedCommandsList(this, _steamID);
    }


    /// <summary>
    /// Add an admin
    /// </summary>
    public void AddAdmin(string _steamID, int _permissionLevel)
    {
        AdminToolsClientInfo adminData = new AdminToolsClientInfo();
        adminData.SteamID = _steamID;
        adminData.PermissionLevel = _permissionLevel;

        admins.Add(adminData);
    }
    /// <summary>
    /// Remove an admin
    /// </summary>
    public void RemoveAdmin(string _steamID)
    {
        admins.RemoveAll(delegate(AdminToolsClientInfo x) { return x.SteamID == _steamID; });
    }
    /// <summary>
    /// Update an admin
    /// </summary>
    public void UpdateAdmin(string _steamID, int _permissionLevel)
    {
        this.RemoveAdmin(_steamID);
        this.AddAdmin(_steamID, _permissionLevel);
    }
    /// <summary>
    /// Is an admin
    /// </summary>
    public bool IsAdmin(string _steamID)
    {
        return admins.Where(c => c.SteamID == _steamID).ToList().Count > 0;
    }


    /// <summary>
    /// Get the clients command info based on steamid
    /// </summary>
    public AdminToolsClientInfo GetClientCommandInfo(string _steamID)
    {
        if (this.IsAdmin(_steamID))
            return admins.Where(c => c.SteamID == _steamID).ToArray()[0];
        if (this.IsModerator(_steamID))
            return moderators.Where(c => c.SteamID == _steamID).ToArray()[0];
        if (this.IsWhitelisted(_steamID))
            return whitelist.Where(c => c.SteamID == _steamID).ToArray()[0];

        return new AdminToolsClientInfo();
    }


    /// <summary>
    /// Add a moderator
    /// </summary>
    public void AddModerator(string _steamID, int _permissionLevel)
    {
        AdminToolsClientInfo modData = new AdminToolsClientInfo();
        modData.SteamID = _steamID;
        modData.PermissionLevel = _permissionLevel;

        moderators.Add(modData);
    }
    /// <summary>
    /// Remove a moderator
    /// </summary>
    public void RemoveModerator(string _steamID)
    {
        moderators.RemoveAll(delegate(AdminToolsClientInfo x) { return x.SteamID == _steamID; });
    }
    /// <summary>
    /// Update a moderator
    /// </summary>
    public void UpdateModerator(string _steamID, int _permissionLevel)
    {
        this.RemoveModerator(_steamID);
        this.AddModerator(_steamID, _permissionLevel);
    }
    /// <summary>
    /// Is a moderator
    /// </summary>
    public bool IsModerator(string _steamID)
    {
        return moderators.Where(c => c.SteamID == _steamID).ToList().Count > 0;
    }


    /// <summary>
    /// Add command permission
    /// </summary>
    public void AddCommandPermission(string _cmd, int _permissionLevel)
    {
        AdminToolsCommandPermissions cmdData = new AdminToolsCommandPermissions();
        cmdData.Command = _cmd;
        cmdData.PermissionLevel = _permissionLevel;

        commandPermissions.Add(cmdData);
    }
    /// <summary>
    /// Remove command permission
    /// </summary>
    public void RemoveCommandPermission(string _cmd)
    {
        commandPermissions.RemoveAll(delegate(AdminToolsCommandPermissions p) { return p.Command == _cmd; });
    }
    /// <summary>
    /// Update command permission
    /// </summary>
    public void UpdateCommandPermission(string _cmd, int _permissionLevel)
    {
        this.RemoveCommandPermission(_cmd);
        this.AddCommandPermission(_cmd, _permissionLevel);
    }


    /// <summary>
    /// Add a player to the whitelist
    /// </summary>
    public void AddWhitelist(string _steamID, int _permissionLevel)
    {
        AdminToolsClientInfo whitelistedData = new AdminToolsClientInfo();
        whitelistedData.SteamID = _steamID;
        whitelistedData.PermissionLevel = _permissionLevel;

        whitelist.Add(whitelistedData);
    }
    /// <summary>
    /// Remove a player from the whitelist
    /// </summary>
    public void RemoveWhitelist(string _steamID)
    {
        whitelist.RemoveAll(delegate(AdminToolsClientInfo x) { return x.SteamID == _steamID; });
    }
    /// <summary>
    /// Is a player whitelisted
    /// </summary>
    public bool IsWhitelisted(string _steamID)
    {
        return whitelist.Where(c => c.SteamID == _steamID).ToList().Count > 0 || admins.Where(c => c.SteamID == _steamID).ToList().Count > 0 || moderators.Where(c => c.SteamID == _steamID).ToList().Count > 0;
    }
    /// <summary>
    /// Is whitelist enabled
    /// </summary>
    public bool IsWhiteListEnabled()
    {
        return whitelist.Count > 0;
    }



    /// <summary>
    /// Add a player to the blacklist
    /// </summary>
    public void AddBan(string _steamID, DateTime _banUntil)
    {
        AdminToolsClientInfo banData = new AdminToolsClientInfo();
        banData.SteamID = _steamID;
        banData.BannedUntil = _banUntil;

        blacklist.Add(banData);

        this.RemoveAdmin(_steamID);
        this.RemoveModerator(_steamID);
    }
    /// <summary>
    /// Remove a player from the blacklist
    /// </summary>
    public void RemoveBan(string _steamID)
    {
        blacklist.RemoveAll(delegate(AdminToolsClientInfo x) { return x.SteamID == _steamID; });
    }
    /// <summary>
    /// Update a player from the blacklist
    /// </summary>
    public void UpdateBan(string _steamID, DateTime _banUntil)
    {
        this.RemoveBan(_steamID);
        this.AddBan(_steamID, _banUntil);
    }
    /// <summary>
    /// Is player banned
    /// </summary>
    public bool isBanned(string _steamID)
    {
        return blacklist.Where(c => c.SteamID == _steamID).ToList().Count > 0;
    }
    /// <summary>
    /// Is player banned
    /// </summary>
    public bool isBanned(string _steamID, out DateTime _bannedUntil)
    {
        List<AdminToolsClientInfo> clients = blacklist.Where(c => c.SteamID == _steamID && c.BannedUntil > DateTime.Now).ToList();
        if (clients.Count > 0)
        {
            _bannedUntil = clients[0].BannedUntil;
        }
        else
        {
            _bannedUntil = DateTime.Now;
        }
        return clients.Count > 0;
    }


    /// <summary>
    /// Load the XML configuration
    /// </summary>
    public void Load()
    {
        Stream fileStream = null;

        // Search current game save directory first
        if (GameUtils.FileExists(GamePrefs.GetString(EnumGamePrefs.SaveGameFolder) + "/" + GamePrefs.GetString(EnumGamePrefs.AdminFileName)))
            fileStream = GameUtils.OpenFileStream(GamePrefs.GetString(EnumGamePrefs.SaveGameFolder) + "/" + GamePrefs.GetString(EnumGamePrefs.AdminFileName));
        else if (GameUtils.FileExists(GameUtils.GetBasePath() + "/" + GamePrefs.GetString(EnumGamePrefs.AdminFileName)))
            fileStream = GameUtils.OpenFileStream(GameUtils.GetBasePath() + "/" + GamePrefs.GetString(EnumGamePrefs.AdminFileName));
        else
        {
            Log.Out(string.Format("{0} not found, skipping loading of admin file.", GamePrefs.GetString(EnumGamePrefs.AdminFileName)));
            return;
        }

        // Load xml from file stream
        byte[] bytes = new byte[fileStream.Length];
        fileStream.Read(bytes, 0, Convert.ToInt32(fileStream.Length));
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(Encoding.UTF8.GetString(bytes));
        XmlNode root = xmlDoc.SelectSingleNode("//adminTools");

        foreach (XmlNode _childNode in root.ChildNodes)
        {
            // Add Admin
            if (_childNode.Name == "admins")
            {
                foreach (XmlNode subChildNode1 in _childNode.ChildNodes)
                {
                    if (subChildNode1.NodeType == System.Xml.XmlNodeType.Comment)
                        continue;

                    XmlElement childElement = (XmlElement)subChildNode1;

                    if (!childElement.HasAttribute("steamID"))
                        continue;
                    if (!childElement.HasAttribute("permission_level"))
                        continue;

                    int permissionLevel = 999;
                    permissionLevel = int.Parse(childElement.GetAttribute("permission_level"));
                    
                    this.AddAdmin(childElement.GetAttribute("steamID"), permissionLevel);
                }
            }

            // Add moderator
            if (_childNode.Name == "moderators")
            {
                foreach (XmlNode subChildNode1 in _childNode.ChildNodes)
                {
                    if (subChildNode1.NodeType == System.Xml.XmlNodeType.Comment)
                        continue;

                    XmlElement childElement = (XmlElement)subChildNode1;

                    if (!childElement.HasAttribute("steamID"))
                        continue;
                    if (!childElement.HasAttribute("permission_level"))
                        continue;

                    int permissionLevel = 999;
                    permissionLevel = int.Parse(childElement.GetAttribute("permission_level"));
                    
                    this.AddModerator(childElement.GetAttribute("steamID"), permissionLevel);
                }
            }

            // Add Permissions
            if (_childNode.Name == "permissions")
            {
                foreach (XmlNode subChildNode1 in _childNode.ChildNodes)
                {
                    if (subChildNode1.NodeType == System.Xml.XmlNodeType.Comment)
                        continue;

                    XmlElement childElement = (XmlElement)subChildNode1;

                    if (!childElement.HasAttribute("cmd"))
                        continue;
                    if (!childElement.HasAttribute("permission_level"))
                        continue;

                    int permissionLevel = 0;
                    permissionLevel = int.Parse(childElement.GetAttribute("permission_level"));
                    
                    this.AddCommandPermission(childElement.GetAttribute("cmd"), permissionLevel);
                }
            }

            // Add whitelist
            if (_childNode.Name == "whitelist")
            {
                foreach (XmlNode subChildNode1 in _childNode.ChildNodes)
                {
                    if (subChildNode1.NodeType == System.Xml.XmlNodeType.Comment)
                        continue;

                    XmlElement childElement = (XmlElement)subChildNode1;

                    if (!childElement.HasAttribute("steamID"))
                        continue;
                    if (!childElement.HasAttribute("permission_level"))
                        continue;

                    int permissionLevel = 999;
                    permissionLevel = int.Parse(childElement.GetAttribute("permission_level"));
                    
                    this.AddWhitelist(childElement.GetAttribute("steamID"), permissionLevel);
                }
            }

            // Add blacklist
            if (_childNode.Name == "blacklist")
            {
                foreach (XmlNode subChildNode1 in _childNode.ChildNodes)
                {
                    if (subChildNode1.NodeType == System.Xml.XmlNodeType.Comment)
                        continue;

                    XmlElement childElement = (XmlElement)subChildNode1;

                    if (!childElement.HasAttribute("steamID"))
                        continue;
                    if (!childElement.HasAttribute("unbandate"))
                        continue;

                    DateTime permissionLevel = DateTime.Now;
                    permissionLevel = DateTime.Parse(childElement.GetAttribute("unbandate"));

                    this.AddBan(childElement.GetAttribute("steamID"), permissionLevel);
                }
            }
        }

        if (fileStream != null)
        {
            fileStream.Close();
        }
    }

    /// <summary>
    /// Save the XML configuration
    /// </summary>
    public void Save()
    {
        StreamWriter sw = new StreamWriter(GamePrefs.GetString(EnumGamePrefs.SaveGameFolder) + "/" + GamePrefs.GetString(EnumGamePrefs.AdminFileName));
        sw.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
        sw.WriteLine("<!--");
        sw.WriteLine("\t This file holds the settings for who is banned, whitelisted,");
        sw.WriteLine("   admins, moderators, and server command permissions.");
        sw.WriteLine("   Steam ID can be found using http://steamid.co/");
        sw.WriteLine("");
        sw.WriteLine("   STEAM ID INSTRUCTIONS:");
        sw.WriteLine("   ===============================================================");
        sw.WriteLine("   http://steamid.co/ instructions:");
        sw.WriteLine("   Input the player's name in the search field. example: Telmevan");
        sw.WriteLine("   If the name doesn't work, you can also use the url of their steam page.");
        sw.WriteLine("   Also you may add/remove admins, mods, whitelist, blacklist using in game commands.");
        sw.WriteLine("   You will want the STEAM64ID. example: 76561190000000001");
        sw.WriteLine("");
        sw.WriteLine("\t PERMISSION LEVEL INSTRUCTIONS:");
        sw.WriteLine("   ===============================================================");
        sw.WriteLine("   permission level : 0-1000, a user may run any command equal to or above their permission level.");
        sw.WriteLine("");
        sw.WriteLine("\t COMMAND PERMISSIONS INSTRUCTIONS:");
        sw.WriteLine("   ===============================================================");
        sw.WriteLine("   cmd : This is the command name, any command not in this list will not be usable by anyone but the server.");
        sw.WriteLine("   permission level : 0-1000, a user may run any command equal to or above their permission level.");
        sw.WriteLine("-->");
        sw.WriteLine("");
        sw.WriteLine("<adminTools>");
        sw.WriteLine("    <admins>");
        sw.WriteLine("        <!-- <admin steamID=\"76561190000000001\" permission_level=\"0\" /> -->");
        foreach (AdminToolsClientInfo admin in admins)
        {
            sw.WriteLine(string.Format("        <admin steamID=\"{0}\" permission_level=\"{1}\" />", admin.SteamID, admin.PermissionLevel));
        }
        sw.WriteLine("    </admins>");
        sw.WriteLine("");
        sw.WriteLine("    <moderators>");
        sw.WriteLine("        <!-- <moderator steamID=\"76561190000000002\" permission_level=\"1\" /> -->");
        foreach (AdminToolsClientInfo mod in moderators)
        {
            sw.WriteLine(string.Format("        <moderator steamID=\"{0}\" permission_level=\"{1}\" />", mod.SteamID, mod.PermissionLevel));
        }
        sw.WriteLine("    </moderators>");
        sw.WriteLine("");
        sw.WriteLine("    <permissions>");
        sw.WriteLine("        <!-- <permission cmd=\"dm\" permission_level=\"0\" /> -->");

        sw.WriteLine("        <!-- <permission cmd=\"kick\" permission_level=\"1\" /> -->");
        sw.WriteLine("        <!-- <permission cmd=\"ban\" permission_level=\"1\" /> -->");
        foreach (AdminToolsCommandPermissions cmdPermission in commandPermissions)
        {
            sw.WriteLine(string.Format("        <permission cmd=\"{0}\" permission_level=\"{1}\" />", cmdPermission.Command, cmdPermission.PermissionLevel));
        }
        sw.WriteLine("    </permissions>");
        sw.WriteLine("");
        sw.WriteLine("    <!-- ONLY PUT ITEMS IN WHITELIST IF YOU WANT WHITELIST ONLY ENABLED!!! -->");
        sw.WriteLine("    <!-- If there are any items in the whitelist, the whitelist only mode is enabled -->");
        sw.WriteLine("    <!-- Nobody can join that ISN'T in the whitelist once whitelist only mode is enabled -->");
        sw.WriteLine("");
        sw.WriteLine("    <whitelist>");
        sw.WriteLine("        <!-- <whitelisted steamID=\"\" permission_level=\"\" /> -->");
        foreach (AdminToolsClientInfo whitelisted in whitelist)
        {
            sw.WriteLine(string.Format("        <whitelisted steamID=\"{0}\" permission_level=\"{1}\" />", whitelisted.SteamID, whitelisted.PermissionLevel));
        }
        sw.WriteLine("    </whitelist>");
        sw.WriteLine("");
        sw.WriteLine("    <blacklist>");
        sw.WriteLine("        <!-- <blacklisted steamID=\"\" unbandate=\"\" /> -->");
        foreach (AdminToolsClientInfo blacklisted in blacklist)
        {
            sw.WriteLine(string.Format("        <blacklisted steamID=\"{0}\" unbandate=\"{1}\" />", blacklisted.SteamID, blacklisted.BannedUntil.ToString()));
        }
        sw.WriteLine("    </blacklist>");
        sw.WriteLine("</adminTools>");

        sw.Flush();
        sw.Close();
    }
}
