/*
 * Holds scene references for a parent, a child and a measuring plane, plus a static instance slot.
 * It also keeps the ids and info of product AR models on display, with a display cap of five.
 * Start and Update are empty.
 */
using iBoxDB.LocalServer;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using Vuforia;
using UnityEngine.UI;
using Galbevel.Common;
using LitJson;

public class ProductModelManager : MonoBehaviour
{
    public GameObject parent;
    public GameObject son;
    public GameObject measure_plane;
	public static ProductModelManager instance;
	public string current_son_object;
	public ProductARModelInfo currentModelInfo;
	public List<string> ar_model_id;//当前展示的产品AR模型的Id集合
	/// <summary>
	/// Keyed by string id, presumably matching entries in ar_model_id.
	/// </summary>
	private Dictionary<string, ProductARModelInfo> display_modelinfo_dict = new Dictionary<string, ProductARModelInfo>();//当前展示的产品AR模型的信息
	public int max_model_num = 5;//最大展示产品个数

    // Use this for initialization
    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {
	}
}
