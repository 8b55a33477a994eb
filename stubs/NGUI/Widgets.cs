// Plain stand-in for the NGUI widget kit: the widgets the game's code uses (no drawing).
using UnityEngine;

// Base of every drawn widget: a colour; shown or hidden through Behaviour.enabled.
public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UISlicedSprite : UISprite
{
}

public class UITiledSprite : UISlicedSprite
{
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
