/*
 * Exercises HTTP and JSON calls by hand. On start and on each button click it posts a form
 * request, shows the raw reply in a Text field and parses it into a picture list, printing each
 * entry. Errors while reading or parsing the reply are shown in the same Text field instead of
 * being thrown.
 */
using BestHTTP;
using LitJson;
using lanravan;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TestFunction : MonoBehaviour
{

    public Button post;
    public Text postresult;
    void Start()
    {
        StartCoroutine(testAPIPictureFavorite());
    }

    void Awake()
    {       
        // Awake runs before Start, so the click handler is in place before the first request goes
        // out.
        post.onClick.AddListener(test);
        
    }

    void Update()
    {

    }
    public void testString()
    {
        String url = " http://www.shop.example?pid=21-14444878093";
        // Takes a product id out of a product page address, then builds an info address from that
        // id and a fixed device id.
        String pid =  ProductInfoParse.getProductIdfromUrl(url);
        String  product_info_url = ProductInfoParse.getProductInfoFromid(pid,"deviceidtest");

        Debug.Log("pid: " + pid);
        Debug.Log("product_info_url : " + product_info_url);

        BestHTTP.HTTPRequest r3 = new BestHTTP.HTTPRequest(new System.Uri("www.sohu.com"), BestHTTP.HTTPMethods.Post);
    }
    public void test()
    {
        StartCoroutine(testAPIPictureFavorite());
    }

    public IEnumerator testAPIFavorite()
    {
        Debug.Log("start test API Favorite");
        var r4 = new BestHTTP.HTTPRequest(new System.Uri("http://api.store.example/master/get_collect"), BestHTTP.HTTPMethods.Post);

        r4.AddField("A1F4CCD319", "0");
        r4.AddField("743311312A", "0");
        r4.AddField("DFEEE64EE6", "0");
        r4.AddField("DFEEE64EE6", "0");
        r4.Send();
        // Waits on the request itself as a coroutine, so the response is read only after the
        // exchange has ended.
        yield return StartCoroutine(r4);
        try
        {
            String re = r4.Response.DataAsText;
            postresult.text = re;
            // A missing response, or a reply that does not map to the list type, lands in the
            // catch below.
            var responceData = JsonMapper.ToObject<ProductListStruct>(re);
            for (int i = 0; i < responceData.data.Count; i++)
                responceData.data[i].print();
            Debug.Log(re);
        }
        catch (Exception ex)
        {
            postresult.text = ex.Message.ToString();
        }
        yield return null;

    }
    public IEnumerator testAPIPictureFavorite()
    {
        Debug.Log("start test API Favorite");
        var r4 = new BestHTTP.HTTPRequest(new System.Uri("http://api.store.example/master/get_collect"), BestHTTP.HTTPMethods.Post);

        r4.AddField("A1F4CCD319", "1");
        r4.AddField("743311312A", "1");
        r4.AddField("DFEEE64EE6", "1");
        r4.AddField("8062DA3403", "1");
        r4.AddField("4192688360", "1");

        r4.Send();
        yield return StartCoroutine(r4);
        try
        {
            String re = r4.Response.DataAsText;
            postresult.text = re;
            // Same handling as testAPIFavorite, but the reply is parsed as a picture list instead
            // of a product list.
            var responceData = JsonMapper.ToObject<PictureListStruct>(re);
            for (int i = 0; i < responceData.data.Count; i++)
                responceData.data[i].print();
            Debug.Log(re);
        }
        catch (Exception ex)
        {
            postresult.text = ex.Message.ToString();
        }
        yield return null;

    }
}
