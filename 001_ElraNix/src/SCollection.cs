/*
 * Adds or removes a favourite on the server and, on success, updates the collect flag of the
 * currently selected house. ChangeFavorState runs a coroutine on the shared instance that posts
 * the user id, token, type and item id, waits for the reply and reads its JSON code.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BestHTTP;
using LitJson;
using System;
using ElraNix.Data;

public class SCollection : MonoBehaviour
{
    public static SCollection instance;

	void Awake ()
    {
        // Each Awake overwrites this, so callers reach the most recently awakened component.
        instance = this;
    }

    public void ChangeFavorState(int type, string id, bool isFavor)
    {
        StartCoroutine(ChangeFavorStateThread(type, id, isFavor));
    }

    IEnumerator ChangeFavorStateThread(int type, string id, bool isFavor)
    {
        string url = "";
        if (isFavor)
        {
            url = ElraNix.Data.UrlManager.GetAddFavorUrl();
        }
        else
        {
            url = ElraNix.Data.UrlManager.GetDeleteFavorUrl();
        }
        // The same four form fields go to either endpoint; only the URL depends on isFavor.
        HTTPRequest httpRequest = new HTTPRequest(new System.Uri(url), HTTPMethods.Post);
        httpRequest.AddField("user_id", ElraNix.DataNotConfuser.UserConfig.userData.data.user_id);
        httpRequest.AddField("type", type.ToString());
        httpRequest.AddField("id", id);
        httpRequest.AddField("token", ElraNix.DataNotConfuser.UserConfig.userData.data.token);
        httpRequest.Send();
        // Waiting on the request as a coroutine suspends until it finishes; with no response, data
        // stays null and all handling below is skipped.
        yield return StartCoroutine(httpRequest);//返回成功还是失败
        string data = httpRequest.Response != null ? httpRequest.Response.DataAsText : null;
        Debug.Log("Add Favorite: " + url + " , Result: " + data);
        if (data != null)
        {
            try
            {
                PreUIData newData = LitJson.JsonMapper.ToObject<PreUIData>(data);
                // Code 1001 sets if_collect on selectHouseDetailsData rather than on an entry
                // looked up by id, so the flag changes for the selected house whatever id was
                // sent.
                if (newData.code.Equals("1001"))
                {
                    if (isFavor)
                    {
                        ElraNix.DataNotConfuser.UserConfig.selectHouseDetailsData.if_collect = "1";
                    }
                    else
                    {
                        ElraNix.DataNotConfuser.UserConfig.selectHouseDetailsData.if_collect = "0";
                    }
                }
                else if (newData.code.Equals("1002"))
                {//已经是该状态
                }
                else
                {
                    Debug.LogError("操作失败-> " + newData.code);
                }
            }
            catch (Exception e)
            {
                // Parse failures, including a null code, are logged and leave if_collect
                // unchanged.
                Debug.LogError(e);
            }
        }
        yield return null;
    }
}
