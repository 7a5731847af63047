/*
 * Carries one placed model instance: the ModelInfo5 data, a parent object, a model and a size
 * marker. bindWithModelInfo adopts the objects the info already holds. The addModelInfo overloads
 * instead clone the info's model and size objects under a supplied parent, placed beside the
 * info's parent. changeDisplayMeasureOrFurniture swaps between showing the model and showing its
 * size marker, and keeps the AR measure panel in step. resetDisplayState brings back the model
 * view.
 */
using iBoxDB.LocalServer;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using Vuforia;
using UnityEngine.UI;
using Galbevel.Common;
using LitJson;


/// <summary>
/// 携带SubInstance信息，这些数据类似于modelinfo
/// </summary>
public class SubInstanceInfo : MonoBehaviour
{
	public ModelInfo5 mModelInfo;
	public GameObject parent_obj;//放入ModelInfo的parent
	public GameObject model;//放入ModelInfo的model
	public GameObject size_obj;//放入ModelInfo的size

	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{

	}
	/// <summary>
	/// 创建并绑定一个SubInstance时立即执行，将传进来的数据赋值给自身
	/// </summary>
	/// <param name="_info"></param>
	public void bindWithModelInfo(ModelInfo5 _info){
		// Copies references only; nothing is instantiated, so these are the same objects the info
		// holds.
		mModelInfo = _info;
		parent_obj = _info.parent_object;
		model = _info.model_object;
		size_obj = _info.size_object;
	}
	/// <summary>
	/// 创建SubInstance之后调用，赋值已经拷贝好的SubObject
	/// </summary>
	public void addModelInfo(ModelInfo5 _info,GameObject _parent_obj){
		parent_obj = _parent_obj;//用来放置模型以及尺寸的物体，一对模型与尺寸一个
		Debug.Log ("SubInstanceInfo.AddModelInfo!!!");
		// Assigning Transform.parent keeps the world transform, so the scale copied on the next
		// line is applied relative to the new parent.
		parent_obj.transform.parent = _info.parent_object.transform.parent;//把父物体的父亲设置为ModelInfo设置的父亲，一般是vuforia上的imagetarget
		parent_obj.transform.localScale = _info.parent_object.transform.localScale;//父物体的大小和初始大小相同
		mModelInfo = _info;//数据保存
		// Clones are made so each instance owns its own model and size marker, separate from the
		// info's templates.
		model = Instantiate (_info.model_object);
		model.SetActive (true);
		size_obj = Instantiate (_info.size_object);

		size_obj.SetActive (false);//尺寸先隐藏

		model.transform.parent = parent_obj.transform;
		size_obj.transform.parent = parent_obj.transform;

		// Width and length are scaled by 0.001 before reaching ResizeRectangle2; for example,
		// width 1200 and length 600 give 1.2 and 0.6.
		size_obj.GetComponent<ResizeRectangle2> ().setInitSize (_info.width * 0.001f, _info.length * 0.001f);

		parent_obj.SetActive(true);

		Debug.Log ("create object " + _info.modelname);
	}
	/// <summary>
	/// 创建SubInstance之后调用，赋值已经拷贝好的SubObject
	/// </summary>
	public void addModelInfo(ModelInfo5 _info,GameObject _parent_obj,Vector3 _pos,Vector3 _rotation){
		parent_obj = _parent_obj;//用来放置模型以及尺寸的物体，一对模型与尺寸一个
		Debug.Log ("SubInstanceInfo.AddModelInfo!!! parent_obj.name: " + parent_obj.name);
		parent_obj.transform.parent = _info.parent_object.transform.parent;//把父物体的父亲设置为ModelInfo设置的父亲，一般是vuforia上的imagetarget
		parent_obj.transform.localScale = _info.parent_object.transform.localScale;//父物体的大小和初始大小相同
		mModelInfo = _info;//数据保存
		model = Instantiate (_info.model_object);
		model.SetActive (true);
		size_obj = Instantiate (_info.size_object);

		size_obj.SetActive (false);//尺寸先隐藏

		model.transform.parent = parent_obj.transform;
		size_obj.transform.parent = parent_obj.transform;
		size_obj.GetComponent<ResizeRectangle2> ().setInitSize (_info.width * 0.001f, _info.length * 0.001f);
		// Position and rotation are world values, so setting them after parenting still puts the
		// object exactly at _pos.
		parent_obj.transform.position = _pos;
		parent_obj.transform.eulerAngles = _rotation;
		parent_obj.SetActive (true);
		Debug.Log ("create object " + _info.modelname);
	}


	public void changeDisplayMeasureOrFurniture(){
		// Returns before any binding or adding has happened, when there is no size marker to
		// toggle.
		if (size_obj == null) {
			return;
		}
		Debug.Log ("SubInstanceInfo.changeDisplayMeasureOrFurniture!!!!");
		model.SetActive (!model.activeSelf);
		// The marker is set to the opposite of the model's new state, so exactly one of the two is
		// active after each call.
		size_obj.SetActive (!model.activeSelf);

		if (ARInterface.instance != null) {
			// The measure panel follows the marker, and the sizes are passed as length first, then
			// width.
			ARInterface.instance.measure_info_interface.SetActive (size_obj.activeSelf);
			if (FurnitureSize.instance != null) {
				if (mModelInfo == null) {
					Debug.Log ("SubInstanceInfo.mModelInfo5 is null!");
				} else {
					FurnitureSize.instance.refresh_size (mModelInfo.length, mModelInfo.width);
				}

			} else {
				Debug.Log ("change Display state, but FurnitureSize.instance is null");
			}

		}
	}
	/// <summary>
	/// 当物体被移动的时候，复位物体
	/// </summary>
	public void resetDisplayState(){
		// Shows the model and hides the marker and the measure panel, whichever state they were
		// in.
		model.SetActive (true);
		size_obj.SetActive (false);
		if (ARInterface.instance != null) {
			ARInterface.instance.measure_info_interface.SetActive (false);
		}
	}
}
