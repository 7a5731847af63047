using UnityEngine;

/// <summary>
/// Holds the dot prefab; nothing is created yet.
/// </summary>
public class PointsScroll : MonoBehaviour {

	/// <summary>  
	/// 轮播点的创建  
	/// </summary>  
	public GameObject pointPrefab; 
	// Use this for initialization  
	void Start () {  
		
	}  

	// Update is called once per frame  
	void Update () {  

	}
}
