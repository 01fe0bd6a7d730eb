// Stand-in for the NGUI UI kit: a widget that shows a texture.
using UnityEngine;

public class UITexture : UIWidget
{
    public Texture mainTexture;
}
