/*
 * Loads the sprite named by imageName from Resources/Sprites into this object's Image while
 * enabled, and releases it on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextureLoader : MonoBehaviour
{
    public string imageName;

    private Image image;
    private Sprite assetSprite;

    void OnEnable()
    {
        if (image == null)
            image = GetComponent<Image>();

        // Loaded only when no reference is cached, so repeated enables reuse the same object.
        if (assetSprite == null)
            assetSprite = Resources.Load("Sprites/" + imageName, typeof(Sprite)) as Sprite;

        image.sprite = assetSprite;
    }

    void OnDisable()
    {
        // The Image is cleared first so it no longer references the sprite before the asset is
        // unloaded.
        image.sprite = null;

        Resources.UnloadAsset(assetSprite);
    }
}
