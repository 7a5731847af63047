/*
 * Plays open and close animations on named child parts of a model. ResolveJson reads the part list
 * from JSON into per-part toggles, and runAction alternates each part between its open and close
 * clips. setAnimationMode moves collision from the whole model to those parts so they can be
 * picked one by one. ResolveJson has to run first, since every other method looks parts up by name
 * in the dictionary it fills.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
public class MutipleAction : MonoBehaviour
{
    private ModelInfo5 model;

  
    private Animation anima;
    private string modelname;

    private Dictionary<string, SubActionInfo> subActionInfos = new Dictionary<string, SubActionInfo>();

    private bool isAnimationMode = false;

    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void ResolveJson(string jsonstr)
    {
        //读取动作文件
        Debug.Log("Loading!!!");
        // Expects an object with modelname and a submodels array whose items hold submodelname,
        // openaction and closeaction; a repeated submodelname, or a second call with the same
        // names, makes Add throw.
        JsonData json = JsonMapper.ToObject(jsonstr);
        modelname = (string)json["modelname"];
        JsonData submodels = json["submodels"];
        for (int i = 0; i < submodels.Count; i++)
        {
            SubActionInfo subaction = new SubActionInfo((string)submodels[i]["openaction"], (string)submodels[i]["closeaction"]);
            subActionInfos.Add((string)submodels[i]["submodelname"], subaction);
        }
        
    }
	public void runAction(string _modelname)
    {
        if(anima==null)anima = gameObject.GetComponent<Animation>();
        // The part's state flips before the clip is chosen, so the first call on a part plays its
        // open clip and the next one its close clip; an unknown name throws KeyNotFoundException.
        anima.Play(subActionInfos[_modelname].getActionName());
    }
    public void resetModelAction(string _modelname)
    {
        if (anima == null) anima = gameObject.GetComponent<Animation>();
        // Only open parts are played, and getActionName flips them to closed, so this plays the
        // close clip.
        if (subActionInfos[_modelname].getActionState())
        {
            anima.Play(subActionInfos[_modelname].getActionName());
        }
    }
    public void resetModelAction()
    {
        int num = subActionInfos.Count;
        foreach (string key in subActionInfos.Keys)
        {
            resetModelAction(key);
        }
    }
    public void EnterAnimation(GameObject go)
    {
        //第一步，大组件的碰撞体关闭，小物体碰撞体开启
        go.GetComponent<BoxCollider>().enabled = false;
        foreach (string name in subActionInfos.Keys)
        {
            go.transform.Find(name).GetComponent<BoxCollider>().enabled = true;
        }
    }
    public void setAnimationMode(bool _isAnimation)
    {
        isAnimationMode = _isAnimation;
        // Root and part colliders are always set opposite to each other: in animation mode only
        // the parts react to hits.
        gameObject.GetComponent<BoxCollider>().enabled = !isAnimationMode;
        foreach (string name in subActionInfos.Keys)
        {
            gameObject.transform.Find(name).tag = StaticFunctionList.submodelanimation;
            gameObject.transform.Find(name).GetComponent<BoxCollider>().enabled = isAnimationMode;
        }
    }
}

class SubActionInfo
{
    private string openActionName;
    private string closeActionName;

    private bool isOpen = false;
    public SubActionInfo(string _open_name, string _close_name,bool _is_open=false)
    {
        closeActionName = _close_name;
        openActionName = _open_name;
        isOpen = _is_open;
    }
    public string getActionName()
    {
        // Toggles before choosing, so the returned name belongs to the state just entered.
        isOpen = !isOpen;
        if (isOpen)
        {
            return openActionName;
        }
        else
        {
            return closeActionName;
        }
    }
    public bool getActionState()
    {
        return isOpen;
    }
} 
