// Stand-in for the 2D Toolkit plug-in (tk2d): UI camera, sprites, text meshes and buttons as plain
// state. Nothing is drawn and no rays are cast: a tap on a button is the engine's OnMouseDown,
// then OnMouseUp, on its object.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    public Camera ScreenCamera => GetComponent<Camera>();
}

public class tk2dCameraAnchor : MonoBehaviour { }

public class tk2dSpriteCollectionData : MonoBehaviour { }

public class tk2dSpriteCollectionSize
{
    public float pixelsPerMeter;
    public static tk2dSpriteCollectionSize PixelsPerMeter(float pixelsPerMeter) => new tk2dSpriteCollectionSize { pixelsPerMeter = pixelsPerMeter };
}

public class tk2dSprite : MonoBehaviour
{
    public int spriteId;
    public Color color = Color.white;
    public tk2dSpriteCollectionData Collection;

    public void SetSprite(int newSpriteId) => spriteId = newSpriteId;

    /// <summary>A sprite object for the texture, with its collection on an object of its own.</summary>
    public static GameObject CreateFromTexture(Texture2D texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor)
    {
        var sprite = new GameObject("icon").AddComponent<tk2dSprite>();
        sprite.Collection = new GameObject("icon collection").AddComponent<tk2dSpriteCollectionData>();
        return sprite.gameObject;
    }
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
}

public class tk2dButton : MonoBehaviour
{
    public delegate void ButtonHandlerDelegate(tk2dButton source);
    public event ButtonHandlerDelegate ButtonDownEvent, ButtonUpEvent, ButtonPressedEvent;

    public GameObject targetObject;
    public string messageName = "";
    public float targetScale = 1.1f;

    void OnMouseDown() => ButtonDownEvent?.Invoke(this);

    void OnMouseUp()
    {
        ButtonUpEvent?.Invoke(this);
        ButtonPressedEvent?.Invoke(this);
        if (targetObject != null && messageName != "") targetObject.SendMessage(messageName);
    }
}
