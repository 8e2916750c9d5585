// Stand-in for NGUI (Tasharen): UITexture. Holds its texture and material; no rendering.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Material material;
}
