/*
 * Loads an image from a URL into the UI Image on the same GameObject and records progress in
 * loadState. loadImage stores the URL, clears the sprite and, when the object is active and has an
 * Image, starts the loadImageThread coroutine. That coroutine downloads with WWW and sets either a
 * sprite built from the texture or the "shibai" fallback. OnEnable restarts the stored URL when
 * the last attempt failed, or was left at Loading because the coroutine stopped with the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using System.IO;
using DG.Tweening;
using Vuforia;
using UnityEngine.UI;
using Galbevel.Common;
using System;
using LitJson;

namespace Galbevel.Common{
public class ImageLoader:MonoBehaviour{
	private UnityEngine.UI.Image image;
	private string m_sCurrentUrl;
	public LoadingState loadState = LoadingState.NotStart;
	private float request_timeout = 60f;
	private float connect_timeout = 60f;
	void OnEnable(){
		if (loadState == LoadingState.LoadWithError || loadState == LoadingState.Loading) {
			if (m_sCurrentUrl != null) {
				loadImage (m_sCurrentUrl);
			}
		}
	}
	void Disable(){
	}
	public virtual void loadImage(string _url){
		m_sCurrentUrl = _url;
		if(image != null){
			image.sprite = null;
		}
		// Reset before the checks, so a call that is turned away never leaves an older Loaded
		// state behind.
		loadState = LoadingState.NotStart;
		if (!gameObject.activeInHierarchy) {//判断该UI是否被激活？?没被激活，不予以处理？
			Debug.LogError("loadImage , not Active , return ! object Name: " + gameObject.name);
			loadState = LoadingState.LoadWithError;
			return;
		} else {
			if(image == null){
				image = GetComponent<UnityEngine.UI.Image>();
			}
			if(image == null){
				loadState = LoadingState.LoadWithError;
				return;
			}
			// A null or empty URL shows the "imageloaderror" sprite and leaves loadState at
			// NotStart, so OnEnable does not retry it.
			if(_url == null || _url.Equals("")){
				image.sprite = Resources.Load<Sprite>("imageloaderror");
				Debug.Log("LoadImage is null!");
				return;
			}
			loadState = LoadingState.Loading;
			StartCoroutine(loadImageThread(_url));
		}
	}
	public virtual IEnumerator loadImageThread(string _url){
		bool bishibai = false;
		WWW www = new WWW(_url);
		yield return www;
		if(www.error != null){
			Debug.Log("Load icon error: " + www.error + " , _url:" + _url);
			www.Dispose();
			image.sprite = Resources.Load<Sprite>("shibai");
			bishibai = true;
		}
		if(!bishibai){
			if(www.isDone){
				Texture2D texture = www.texture;
				// An 8 by 8 texture is treated as a failed download and gets the same fallback
				// sprite as a network error.
				if(texture.width == 8 && texture.height == 8){
					image.sprite = Resources.Load<Sprite>("shibai");
					bishibai = true;
					www.Dispose();
				}else{
					image.type = UnityEngine.UI.Image.Type.Simple;
					// The rect covers the whole texture and the pivot (0,0) is its bottom-left
					// corner.
					image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
					www.Dispose();
				}
			}
		}
		// A failure is kept as LoadWithError, so OnEnable tries again; a loaded image stays.
		loadState = bishibai ? LoadingState.LoadWithError : LoadingState.Loaded;
		yield return null;
	}
}
}
