/*
 * A lazily created singleton component that runs coroutines on behalf of other objects, such as
 * icon loading and the hot-banner data load.
 */
using UnityEngine;
using BestHTTP;
using LitJson;
using ElraNix.Data;


public class Threads : MonoBehaviour
{

    private static Threads instance;

    private Coroutine hotBannerLoad;

    public Threads()
    {

    }

    public static Threads Instance
    {
        get
        {
            if (instance == null)
            {
                // A component needs a game object to run coroutines on.
                instance = new GameObject("Threads").AddComponent<Threads>();
            }
            return instance;
        }
    }

    void Awake()
    {
        Debug.Log("Threads Awake!!!!!!!!!!!");
        instance = this;
    }

    public void getIconForFurnitureIcon(FurnitureIcon _icon)
    {
        StartCoroutine(_icon.loadIcon());
    }

    public void loadHotBanner(HotBannerViewScrollerControl _hot)
    {
        // Stopping the earlier load first means that when this is called again, only the newest
        // banner request keeps running.
        if (hotBannerLoad != null)
            StopCoroutine(hotBannerLoad);
        hotBannerLoad = StartCoroutine(_hot.LoadData(StaticFunctionList.GethomePageRoll_url()));
    }


 

  
}
