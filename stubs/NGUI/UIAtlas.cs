// Stand-in for NGUI (Tasharen): UIAtlas, the material (and its texture) that sprites are cut from.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;

	public Texture texture
	{
		get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; }
	}
}
