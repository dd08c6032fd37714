/*
 * A star icon on a server browser row that toggles that server's favorite flag on click. It
 * recolours itself and sends a save or remove message up the hierarchy.
 */
using System.Xml.XPath;

using UnityEngine;

public class MonoGameBrowserFavoritesIcon : MonoBehaviour
{
    public MonoGameBrowserServerRow serverRowController;

    private UITexture textureWidget;

    protected void Awake()
    {
        // The row controller sits two levels above the icon.
        this.serverRowController = base.transform.parent.parent.gameObject.GetComponent<MonoGameBrowserServerRow>();
    }

    protected void OnClick()
    {
        this.textureWidget = base.GetComponent<UITexture>();
        // Gray marks a server that is no longer a favorite and yellow marks one that is; the flag
        // is changed before the message is sent.
        if (this.serverRowController.gameServerInfo.GetValue(GameInfoBool.IsFavorite))
        {
            this.textureWidget.color = Color.gray;
            this.serverRowController.gameServerInfo.SetValue(GameInfoBool.IsFavorite, false);
            base.gameObject.SendMessageUpwards("RemoveFavorite", this.serverRowController.gameServerInfo);
        }
        else
        {
            this.textureWidget.color = Color.yellow;
            this.serverRowController.gameServerInfo.SetValue(GameInfoBool.IsFavorite, true);
            base.gameObject.SendMessageUpwards("SaveServerAsFavorite", this.serverRowController.gameServerInfo);
        }
    }
}
