/*
 * Static helpers that take effect prefabs from the Effect pool through ObjectManager.LoadPrefab,
 * optionally parenting them and setting local position, rotation and scale. Awake fills the shared
 * pool name, so the helpers depend on an EffectManager having woken before they are called.
 * LoadBianShen and LoadBianShenBack load a named effect unparented and place it at height 200.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour {
	public static string strPoolName = null ;

	// Use this for initialization
	void Awake () {
		strPoolName = Enum_PoolName.Effect.ToString() ;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	public static void LoadBianShen()
	{ 
		string name = "BianShenRoot" ;
		Transform theTransform = LoadEffect( name , null);
		// The null check skips renaming and placing when no transform comes back.
		if( theTransform )
		{
			theTransform.name = name ;
			theTransform.position = new Vector3(0,200,0);
		}
	}
	public static void LoadBianShenBack()
	{ 
		string name = "BianShenBack" ;
		Transform theTransform = LoadEffect( name , null);
		if( theTransform )
		{
			theTransform.name = name ;
			theTransform.position = new Vector3(0,200,0);
		}
	}
	public static Transform LoadEffect( string name)
	{
		return ObjectManager.LoadPrefab(strPoolName, name ) ;
	}
	
	public static Transform LoadEffect( string name , Transform parent)
	{
		return ObjectManager.LoadPrefab(strPoolName, name , parent) ;
	}
	
	public static Transform LoadEffect( string name , Transform parent , 
	                                   Vector3 localPosition , Quaternion rotation)
	{
		Transform transform = ObjectManager.LoadPrefab(strPoolName, name , parent) ;
		// Local values are set after parenting, so they are relative to the parent.
		transform.localPosition = localPosition ;
		transform.localRotation = rotation ;
		return transform ;
	}
	
	public static Transform LoadEffect( string name , Transform parent , 
	                                   Vector3 localPosition , Quaternion rotation , Vector3 localScale)
	{
		Transform transform = ObjectManager.LoadPrefab(strPoolName, name , parent) ;
		transform.localPosition = localPosition ;
		transform.localRotation = rotation ;
		transform.localScale = localScale ;
		return transform ;
	}
}
