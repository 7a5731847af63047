/*
 * Loads a panorama image from the URL in the static Panorama_Img.img_url onto the sphere's
 * material, and rotates obj_rote by either the gyroscope's attitude or a single-finger drag. Start
 * hooks up the back button, begins the download and turns the gyroscope on only in Gyro mode.
 * Update then picks its mode by checking Input.gyro.enabled. Panorama_Img.isOpen becomes true once
 * loading ends, whether it succeeds, fails or has no URL.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;//头部需要导入所需要的类

public class Panorama_Img
{
	public static string img_url = null;
	public static bool isOpen = false;
}

public class Panorama_Control : MonoBehaviour
{
	public GameObject btn_back;
	public GameObject obj_rote;
	public GameObject obj_img;
	public Text text;
	public Operation type = Operation.Hand;

	private Vector3 rote = new Vector3();
	public float speed = 0.5f;
	private Quaternion quatMult;

	public Material material;    //把贴在球体的材质球放到该属性里（第二个槽）
	void Start ()
	{
		btn_back.GetComponent<Button> ().onClick.AddListener (OnClick_Back);
		DownImg ();
		switch (type) {
		case Operation.Hand:
			Input.gyro.enabled = false;//设置陀螺仪不可用
			break;
		case Operation.Gyro:
			Input.gyro.enabled = true;//设置陀螺仪可用
			if (Input.gyro.enabled){
				Input.gyro.updateInterval = 0.1f;
				// The gyro branch in Update multiplies by this every frame, and only Gyro mode
				// sets it.
				quatMult = new Quaternion(0, 0, 1, 0);
			}
			break;
		default:
			break;
		}
	}

	void Update ()
	{

		if (Input.gyro.enabled) {
			obj_rote.transform.rotation = Input.gyro.attitude * quatMult;
		} else {
			if (Input.touchCount == 1) {
				if (Input.GetTouch (0).phase == TouchPhase.Moved) {
					float X = Input.GetAxis ("Mouse X");
					float Y = Input.GetAxis ("Mouse Y");
					// Vertical drag changes pitch and horizontal drag changes yaw in reverse. For
					// example, Mouse X of 2 at speed 0.5 turns yaw by -1 degree.
					rote += new Vector3 (Y, -X, 0) * speed;
					float x = rote.x;
					float y = rote.y;
					// Pitch is held to ±90 so the view can't tip past straight up or down, while
					// yaw is left unbounded.
					x = Mathf.Clamp (x, -90, 90);

					rote = new Vector3 (x, y, 0);

					obj_rote.transform.rotation = Quaternion.Euler (rote);
				}
			}
		}
	}

	public void DownImg ()
	{
		// With a null or empty URL, obj_img shows a message and no request is made.
		if (Panorama_Img.img_url != null && Panorama_Img.img_url != "") {
			Debug.Log ("下载地址：" + Panorama_Img.img_url);
			StartCoroutine (LoadImage (Panorama_Img.img_url));
		} else {
			obj_img.SetActive (true);
			Debug.Log ("下载地址为空！");
			text.text = "全景图地址为空！";
			Panorama_Img.isOpen = true;
		}
	}

	IEnumerator LoadImage (string loadUrl)
	{
		WWW www = new WWW (loadUrl);
		yield return www;
		if (www.error != null) {
			obj_img.SetActive (true);
			Debug.Log ("全景图下载出错：" + www.text);
			text.text = "全景图下载出错！";
			Panorama_Img.isOpen = true;
		} else {
			obj_img.SetActive (false);
			Texture2D tex = www.texture;
			material.mainTexture = www.texture;    //把下载好的图片贴到球体上
			Panorama_Img.isOpen = true;
		}
	}

	public void OnClick_Back ()
	{
		SysSceneManager.GoToStartScene ();
	}

	private void OnDestroy ()
	{
		// The gyroscope is global input state, so it is turned off when this object goes away.
		Input.gyro.enabled = false;//设置陀螺仪不可用
	}
}
