/*
 * Receives text messages from the native Android side, works out whether each one carries a
 * panorama image address or a JSON AR or VR payload, and additively loads the matching scene. The
 * first Start freezes Unity and asks the Java tool class to hide the Unity view. Later Starts
 * either return to the host view, if the last message handler set Back2H5, or resume Unity. The
 * static fields loadtype, operationType and ajc keep this state across scene loads. Incoming
 * messages resume Unity before dispatching, and each loader sets Back2H5, so the next Start goes
 * back to the host view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Galbevel.Data;
using System;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using LitJson;
using UnityEngine.UI;

/// <summary>
/// Read by Start once a content scene has run: Back2H5 returns to the host view, and any other
/// value resumes Unity.
/// </summary>
public enum OperationType
{
	Back2H5,
	OpenUnity,
	WaitLoadARVR
}

public class DCloud : MonoBehaviour
{
	//传入加载的图片地址
	public GameObject LoadStaticBg;
	//ar vr type
	static string ar_type="ar";
	static string vr_type="vr";
	//展会暂定标识
	static string str_tag01="http://share1.example/share/index.php?pic_url=";
	static string str_tag02="http://share2.example/share/index.php?pic_url=";
	//是否加载场景
	static int loadtype=1;
	public static OperationType operationType=OperationType.WaitLoadARVR;
	/// <summary>
	/// Created lazily and shared by every static and instance call into the Java tool class.
	/// </summary>
	static AndroidJavaClass ajc;
	/// <summary>
	/// Filled by PauseUnity and put back by ResumeUnity.
	/// </summary>
	static float timeScale = 0;
	static int targetFrameRate = 0;

	void Awake(){
		if (loadtype==1) {
			try {
				ApplicationChrome.statusBarState = ApplicationChrome.States.TranslucentOverContent;
			} catch (Exception e) {
				Debug.Log("DCloud Awake: " + e.ToString ());
			}
		}
	}

	/// <summary>
	/// Panorama_Img.isOpen works as a one-shot flag: it is cleared here, so the loading background
	/// is hidden once rather than on every frame.
	/// </summary>
	void Update(){
		if (Panorama_Img.isOpen) {
			Debug.Log ("关闭下载界面！");
			LoadStaticBg.SetActive (false);
			Panorama_Img.isOpen = false;
		}
	}

	string printstring;
	void Start()
	{
        if (loadtype == 1)
        {
            PauseUnity();
            Debug.Log("#### Unity:  DCloud.HideUnityView!!!");
            if (ajc == null)
            {
                ajc = new AndroidJavaClass("com.ralvovik.tool.SuperTool");
            }
            if (ajc == null)
            {
                Debug.LogError("###Try to create AndroidJavaClass(com.ralvovik.tool.SuperTool), failed!");
            }
            Debug.Log("#### Unity:  DCloud.ShowDCloudView, before CallStatic(HideUnityView)!!!");

            ajc.CallStatic("HideUnityView");
            Debug.Log("#### Unity:  DCloud.HideUnityView, After CallStatic(HideUnityView)!!!");
            loadtype = 2;
        }
        else
        {
            Debug.Log("### ### operationType: " + operationType);
            // The handler set Back2H5. It is reset to WaitLoadARVR so that the following Start
            // resumes Unity instead of leaving again.
            if (operationType.Equals(OperationType.Back2H5))
            {
                operationType = OperationType.WaitLoadARVR;

                Screen.fullScreen = false;
                PauseUnity();
                ShowDCloudView();
                ApplicationChrome.statusBarState = ApplicationChrome.States.TranslucentOverContent;
            }
            else
            {
                Debug.Log("### ResumeUnity()");
                ResumeUnity();
            }
        }
    }

	/// <summary>
	/// Saves the live values before overwriting them, so ResumeUnity can restore them later.
	/// </summary>
	void PauseUnity()
	{
		timeScale = Time.timeScale;
		targetFrameRate = Application.targetFrameRate;

		Debug.Log("####  Pause: ");
		Debug.Log("#### Time Scale: " + Time.timeScale);
		Debug.Log("#### targetFrameRate: " + Application.targetFrameRate);
		Time.timeScale = 0;
		Application.targetFrameRate = 1;
	}

	void ResumeUnity()
	{
		Debug.Log("ResumeUnity!!!");
		// Restores only while paused. With a time scale of 1 nothing changes, so a running game
		// keeps its settings.
		if (Time.timeScale == 0.0f)
		{
			Time.timeScale = timeScale;
			Application.targetFrameRate = targetFrameRate;
		}
		Debug.Log("#### after resume: ");
		Debug.Log("#### Time Scale: " + Time.timeScale);
		Debug.Log("#### targetFrameRate: " + Application.targetFrameRate);

	}

	//退回DCloud列表
	public static void ShowDCloudView()
	{
        Debug.Log("#### Unity:  DCloud.ShowDCloudView!!!");
        if (ajc == null)
        {
            ajc = new AndroidJavaClass("com.ralvovik.tool.SuperTool");
        }
        if (ajc == null)
        {
            Debug.LogError("###Try to create AndroidJavaClass(com.ralvovik.tool.SuperTool), failed!");
        }
        ajc.CallStatic("ShowDCloudView");
        Debug.Log("#### Unity:  DCloud.ShowDCloudView, After CallStatic(ShowDCloudView)!!!");
    }
	//接受DCloud信息
	public void OnReceiveMsgFromDCloud(string _msg)
	{
		
		try{
			// Resumes first, so the frame rate is back to normal before any scene load starts.
			ResumeUnity ();
			Debug.Log ("### Unity ReceiveMsgFromDCloud: " + _msg);
			//解出url，判断类型
			if (_msg.Contains (str_tag01)) {
				_msg=_msg.Substring(str_tag01.Length, _msg.Length - str_tag01.Length);
				Debug.Log ("### 全景图url：" + _msg);
				OnReceiveParonamaMsgFromDCloud (_msg);
			}else if(_msg.Contains(str_tag02)){
				_msg=_msg.Substring(str_tag02.Length, _msg.Length - str_tag02.Length);
				Debug.Log ("### 全景图url：" + _msg);
				OnReceiveParonamaMsgFromDCloud (_msg);
			}else{
				// Any other message is treated as JSON. Only its type is read here, and the AR or
				// VR handler parses the full text again. A type matching neither value loads
				// nothing.
				GalbevelReceiveMsg reMsg = JsonMapper.ToObject<GalbevelReceiveMsg>(_msg);
				if (reMsg.type.Equals (ar_type)) {
					OnReceiveARMsgFromDCloud (_msg);
				} else if (reMsg.type.Equals (vr_type)) {
					OnReceiveVRMsgFromDCloud (_msg);
				}
			}
			// Reached on every path that does not throw.
			ApplicationChrome.statusBarState = ApplicationChrome.States.Hidden;
		}catch(Exception e)
		{
			Debug.LogError("### OnReceiveMsgFromDCloud: " + e.ToString());
		}
    }

    /// <summary>
    /// 接受DCloud的AR消息并解析，加载
    /// </summary>
    /// <param name="_msg"></param>
	public void OnReceiveARMsgFromDCloud(string _msg)
    {
		try{
			GalbevelReceiveARMsg _arMsg = JsonMapper.ToObject<GalbevelReceiveARMsg>(_msg);

			if (_arMsg.productlist == null) {
				Debug.Log ("### DCloud.OnReceiveARMsgFromDCloud _arMsg.productlist is null!");
			}
			if (_arMsg.productlist.Count == 0) {
				Debug.Log ("### DCloud.OnReceiveARMsgFromDCloud _arMsg.productlist is null!");
				return;
			}
			//第一步，拿到数组
			//第二步，删除历史数组中相同的产品
			//第三步，控制数组元素个数在10

			if (VuforiaLoadThread.m_pProductList == null) {
				VuforiaLoadThread.m_pProductList = new List<ProductPara>();
			}
			// For each incoming product, the first stored entry with the same product_id is
			// removed, so a product that arrives again is stored only once.
			int _msgCount = _arMsg.productlist.Count;
			int oldCount = VuforiaLoadThread.m_pProductList.Count;
			if (oldCount > 0) {		
				for(int i=0;i<_msgCount;i++){
					oldCount = VuforiaLoadThread.m_pProductList.Count;
					if (oldCount > 0) {						
						for(int j=0;j<oldCount;j++){
							if (_arMsg.productlist [i].GetProductPara ().product_id.Equals (VuforiaLoadThread.m_pProductList [j].product_id)) {

								VuforiaLoadThread.m_pProductList.RemoveAt (j);
								break;
							}
						}
					} else {
						break;
					}				
				}			
			}
			// Each product is inserted at index 0, so the newest product comes first and the
			// incoming order is reversed: A, B, C arriving on list X gives C, B, A, X.
			for(int i=0;i<_msgCount;i++){
				if(VuforiaLoadThread.m_pProductList.Count==0){
					VuforiaLoadThread.m_pProductList.Add (_arMsg.productlist [i].GetProductPara ());
				}else{
					VuforiaLoadThread.m_pProductList.Insert (0, _arMsg.productlist [i].GetProductPara ());
				}			
			}
			//保存数量限制在十
			if(VuforiaLoadThread.m_pProductList.Count>10){
				VuforiaLoadThread.m_pProductList.RemoveRange(10, VuforiaLoadThread.m_pProductList.Count - 10);
				VuforiaLoadThread.m_pProductList.Capacity=10;
			}

			//启动线程
			StartCoroutine(LoadARThread());
			operationType = OperationType.Back2H5;
		}catch(Exception e){
			Debug.LogError("### OnReceiveARMsgFromDCloud: " + e.ToString());
		}
    }

	/// <summary>
	/// Activation is held back while loading. Unity stops reported progress at 0.9 until
	/// allowSceneActivation is true, so the loop waits until loading is complete and then activates
	/// the scene.
	/// </summary>
	IEnumerator LoadARThread(){
		AsyncOperation aop = SceneManager.LoadSceneAsync("MergeApp2", LoadSceneMode.Additive);
		aop.allowSceneActivation = false;
		while (aop.progress < 0.9f)
		{
			yield return new WaitForEndOfFrame();
		}
		aop.allowSceneActivation = true;
		yield return aop;
		yield return null;
	}

    /// <summary>
    /// 接受VR的消息并解析，加载
    /// </summary>
    /// <param name="_msg"></param>
    public void OnReceiveVRMsgFromDCloud(string _msg)
    {
		try{
			GalbevelReceiveVRMsg _vrMsg = JsonMapper.ToObject<GalbevelReceiveVRMsg>(_msg);
			if (_vrMsg.roominfo == null) {
				Debug.Log ("### DCloud.OnReceiveVRMsgFromDCloud _vrMsg.roominfo is null!");
			}
			if (_vrMsg.roominfo.Count == 0) {
				Debug.Log ("### DCloud.OnReceiveVRMsgFromDCloud _vrMsg.roominfo is null!");
				return;
			}
			// Only the first room entry is used, and it is passed to the VR scene through a static
			// field.
			LoadVR.m_pHouseDetailsData2 = _vrMsg.roominfo[0].GetHouseDetailsData2();
			StartCoroutine(LoadVRThread());
			operationType = OperationType.Back2H5;

			Debug.Log("#### Unity:  DCloud.ShowDCloudView!!!");
			if (ajc == null)
			{
				ajc = new AndroidJavaClass("com.ralvovik.tool.SuperTool");
			}
			if (ajc == null)
			{
				Debug.LogError("###Try to create AndroidJavaClass(com.ralvovik.tool.SuperTool), failed!");
			}
			// Called on the Java tool class after the VR scene load has started.
			ajc.CallStatic("ResumeMojing");
			Debug.Log("#### Unity:  DCloud.ShowDCloudView, After CallStatic(ResumeMojing)!!!");
		}
		catch(Exception e)
		{
			Debug.LogError("### OnReceiveVRMsgFromDCloud: " + e.ToString());
		}
    }
	/// <summary>
	/// Follows the same hold-then-activate pattern as LoadARThread, for InitVR.
	/// </summary>
	public IEnumerator LoadVRThread() {
		AsyncOperation aop = SceneManager.LoadSceneAsync("InitVR", LoadSceneMode.Additive);
		aop.allowSceneActivation = false;
		while (aop.progress < 0.9f)
		{
			yield return new WaitForEndOfFrame();
		}
		aop.allowSceneActivation = true;
		yield return aop;
	}
    //加载AR的物体
    IEnumerator LoadFurnitureData(List<ProductPara> list)
    {
        // Polls once per frame until the manager exists, then hands the product list to
        // createModelInfos.
        while (ModelManager5.instance.m_pUsefulFunitureManager == null)
        {
            yield return new WaitForEndOfFrame();
            Debug.Log("### Wait ModelManager5.instance.m_pUsefulFunitureManager Ready!");
        }
        //在有新物品加载才调用
        Debug.Log("ShowTestData!!!");
        if (ModelManager5.instance != null)
        {
            ModelManager5.instance.createModelInfos(list);
        }
        yield return null;
    }

	//加载VR
	IEnumerator LoadVRoom(VRContentData _content){
		Debug.LogError ("### Not Implemented Yet!");
		yield return null;
	}

	/// <summary>
	/// 接受DCloud的Prinorama消息并解析，加载
	/// </summary>
	/// <param name="_msg"></param>
	public void OnReceiveParonamaMsgFromDCloud(string _msg)
	{
		try{
			// A null address returns before any state is set or any scene loads.
			if (_msg == null) {
				Debug.Log ("### 全景图地址为空！");
				return;
			}
			//设置全局变量
			Panorama_Img.img_url="";
			Panorama_Img.img_url=_msg;
			//启动线程
			StartCoroutine(LoadParonamaThread());
			operationType=OperationType.Back2H5;
		}catch(Exception e){
			Debug.LogError("### OnReceiveParonamaMsgFromDCloud: " + e.ToString());
		}
	}
	/// <summary>
	/// Uses the same hold-then-activate pattern for Panorama360.
	/// </summary>
	public IEnumerator LoadParonamaThread(){
		AsyncOperation aop = SceneManager.LoadSceneAsync("Panorama360", LoadSceneMode.Additive);
		aop.allowSceneActivation = false;
		while (aop.progress < 0.9f)
		{
			yield return new WaitForEndOfFrame();
		}
		aop.allowSceneActivation = true;
		yield return aop;
	}
}
