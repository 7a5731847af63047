/*
 * Test behaviour that on Start downloads a product JSON in a coroutine and logs several of its
 * fields. It also has a dial handler and a 50-entry sample list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
public class TestCall : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(testJson());
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// The parameter is ignored; the same fixed tel: URL is opened whatever is passed.
    /// </summary>
    public void call(string s = "tel://10000000000")
    {
        Application.OpenURL("tel://10000000000");
    }
    public static List<ProductPara> createTestData()
    {
        // Builds 10 × 5 = 50 entries with the brand index outer, so brand 0 gets products 0 to 4,
        // then brand 1 starts.
        int clen = 10;
        int rlen = 5;
        List<ProductPara> datas = new List<ProductPara>();
        for (int i = 0; i < clen; i++)
        {
            for (int j = 0; j < rlen; j++)
            {
                datas.Add(new ProductPara("品牌" + i, "产品" + j));
            }
        }
        return datas;
    }
    public void printOutUniqueID()
    {
    }
    IEnumerator testJson()
    {
        string url = "http://api.example/master/getproduct?pid=139&token=YOUR_TOKEN";
        WWW www = new WWW(url);
        yield return www;
        // A null error means the download succeeded; only then is the body parsed and logged.
        if (www.error == null)
        {
            string _userData = www.text;
            JsonData jsondata = JsonMapper.ToObject(_userData);
            Debug.Log(jsondata["code"]);
            Debug.Log(jsondata["message"]);
            Debug.Log(jsondata["data"]);
            JsonData jsData = jsondata["data"];
            Debug.Log(jsData["productImage"]);
        }
        // 释放
        www.Dispose();
        yield return new WaitForEndOfFrame();
    }
}
