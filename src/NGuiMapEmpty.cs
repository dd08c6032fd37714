/// <summary>
/// Minimap variant that turns off player drawing and selection, hides the map texture, and makes
/// positioning and object updates do nothing.
/// </summary>
public class NGuiMapEmpty : NGuiMapBase
{
    protected override void initializeMap() {
            bDrawLocalPlayer = false;
            bAllowSelecting = false;
            if (gameManager == null)
                gameManager = (GameManager)FindObjectOfType(typeof(GameManager));
            // Returns without setting bMapInitialized, so the base class retries each frame until
            // a world and local player exist.
            if (gameManager.World == null || gameManager.World.GetLocalPlayer() == null)
                return;
            bMapInitialized = true;
            // hide the map texture
            uiTexture = transform.Find("Map").GetComponent<UITexture>();
             
            uiTexture.gameObject.SetActive(false);
    }
    protected override void positionMap() { 
    }
    protected override void updateMapObjects() {
    }
}
