/*
 * Places a picture in the scene, either with a frame or without one. CombinationMural shows both
 * the frame and mural objects, asks ARContent to load each image into its object, and scales both.
 * DirectCreatMural hides the frame and loads only the mural. Both size the BoxCollider from the
 * outer width and height, putting height on Z and a fixed 12 on Y. Awake must run first so that
 * mBoxCollider is set.
 */
using UnityEngine;
using System.Collections;


public class CreatMural:MonoBehaviour {
	
	
	public GameObject frame_go;
	public GameObject mural_go;
	private BoxCollider mBoxCollider;
	
	private string path;
	void Awake () {
		path = StaticFunction.GetPersistentDataPath ();


		mBoxCollider = GetComponent<BoxCollider> ();
	}



	/// <summary>
	/// Combinations the mural.with Frame only on the Y axis
	/// </summary>
	/// <param name="_frame_width">Frame width.</param>
	/// <param name="_frame_height">Frame height.</param>
	/// <param name="_frame_url">Frame URL.</param>
	/// <param name="_picture_width">pic width</param>
	/// <param name="_picture_height">pic height .</param>
	/// <param name="_picture_url">Picture URL.</param>
	public void CombinationMural(float _frame_width, float _frame_height,string _frame_url,float _picture_width,float _picture_height,string _picture_url){
		frame_go.SetActive (true);
		mural_go.SetActive (true);


		// ARContent loads each image using this component as host. Without an ARContent instance
		// only the scales change, and no image is loaded.
		if (ARContent.intance != null) {
			ARContent.intance.loadPictureThread (_picture_url, mural_go, this);
			ARContent.intance.loadPictureThread (_frame_url, frame_go, this);
		} else {
			Debug.Log ("Sorry, ARContent.instance is null");
		}
		mural_go.transform.localScale = new Vector3(_picture_width,_picture_height,1);
		frame_go.transform.localScale = new Vector3(_frame_width ,_frame_height,1);
		// The collider follows the frame size, not the picture size, so the frame sets the hit
		// area.
		mBoxCollider.size = new Vector3 (_frame_width, 12, _frame_height);
	}

	/// <summary>
	/// 直接投影花型，或者加载其他不含画框的图片 
	/// Directs the creat mural.
	/// </summary>
	/// <param name="url">URL.</param>
	/// <param name="mural_width">Mural width.</param>
	/// <param name="mural_height">Mural height.</param>
	public void DirectCreatMural(string url,float mural_width,float mural_height){
		// With the frame hidden, both the mural scale and the collider follow the mural size.
		frame_go.SetActive (false);
		mural_go.SetActive (true);
		
		mural_go.transform.localScale = new Vector3(mural_width,mural_height,1);
		mBoxCollider.size = new Vector3 (mural_width, 12, mural_height);

		if (ARContent.intance != null) {
			ARContent.intance.loadPictureThread (url, mural_go, this);
		} else {
			Debug.Log ("ARContent.instance is null!");
		}
	}
		


	[System.Obsolete("可以使用ARContent 中的loadPictureThread")]
	IEnumerator loadProductImage(string iconUrl,GameObject go){
		bool isError = false;
		float temp_time = 0.0f;
		WWW download = new WWW (iconUrl);
		// The error is checked right after the request is created. After an error the texture is
		// cleared, the wait loop still runs, and the final assignment is skipped.
		if (download.error != null) {
			Debug.LogError("CreatMural: 这里需要重新设计，审核： " + download.error);
			download.Dispose ();
			go.GetComponent<MeshRenderer> ().material.mainTexture= null;
			isError = true;

		}
		
		while (!download.isDone) {
			if (temp_time > StaticFunctionList.overTime) { 
				download.Dispose();
				break;
			} 
			temp_time += StaticFunctionList.spanTime;
			yield return new WaitForSeconds(StaticFunctionList.spanTime);
		}
		
		
		if(!isError && download.isDone){
			Texture2D temp_texture =  download.texture;
			go.GetComponent<MeshRenderer>().material.mainTexture = temp_texture;
		}
		yield return null;
	}


}
