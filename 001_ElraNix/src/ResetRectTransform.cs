/*
 * On every enable, an object flagged AreaSearch gets the bottom offset of its RectTransform set to
 * zero. The horizontal offset is kept, and the other two flags do nothing.
 */
using UnityEngine;
public class ResetRectTransform : MonoBehaviour {

    public enum UI_NAME
    {
        AreaSearch,
        ProductSearch,
        PictureSearch
    }

    public UI_NAME uiname = UI_NAME.AreaSearch;
    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        if(uiname ==UI_NAME.AreaSearch)
        {
            resetForAreaSearch();
        }
    }

    private void resetForAreaSearch()
    {
        Debug.Log("Reset obj.name is " + gameObject.name);
        RectTransform m_RectTransform = GetComponent<RectTransform>();
        // Unity's implicit bool check; with no RectTransform the method only logs.
        if (m_RectTransform)
        {
            Debug.Log("Change rect: gameobject:" + gameObject.name);
            // offsetMin.y is the bottom edge's distance from its anchor, so offsetMin (20, 35)
            // becomes (20, 0).
            m_RectTransform.offsetMin = new Vector2(m_RectTransform.offsetMin.x, 0.0f);
        }
        else
        {
            Debug.Log("can not change rect , gameobject"+gameObject.name);
        }
    }
}
