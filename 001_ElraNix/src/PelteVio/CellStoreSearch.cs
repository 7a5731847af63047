/*
 * Displays one store row in a search list. SetData fills the name, description and phone texts and
 * resets the icon state, so the next OnEnable runs loadProductImage. That coroutine downloads the
 * store icon and, when there is a banner address, the banner with WWW under one shared time
 * budget. Clicking the cell or the icon button moves forward to the store detail screen and passes
 * the store data with the banner image, or with the icon image when there is no banner address. A
 * failed icon download sets isDownLoadError, so the next icon click tries again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using UnityEngine.EventSystems;

namespace PelteVio
{
    public class CellStoreSearch : CellView, IPointerClickHandler
    {
        /// <summary>
        /// Set only by SetData; until then it is null and loadProductImage polls for it.
        /// </summary>
        private StoreData storeData;

        public Text storeName;
        public Text store_describe;
        public Text store_phone;
        public Text store_mobile;
        public Image store_icon;
        public Image storeBanner;
        public Button store_phone_btn, store_mobile_btn, store_icon_btn;

        /// <summary>
        /// Unlike in the product cell, OnEnable reloads only from NotStart, not after an error.
        /// </summary>
        private DownloadState icon_load_state = DownloadState.NotStart;

        static string path;
        /// <summary>
        /// Separate failure flags for the icon and the banner; each load clears both first.
        /// </summary>
        private bool isDownLoadError,isBannerDownLoadError;

        void OnEnable()
        {
            if (icon_load_state == DownloadState.NotStart)
            {
                store_icon.sprite = null;
                storeBanner.sprite = null;
                icon_load_state = DownloadState.Downloading;
                StartCoroutine(loadProductImage());
            }
        }

        void Awake()
        {
            path = StaticFunction.GetPersistentDataPath();
        }

        // Use this for initialization
        void Start()
        {
            store_icon_btn.onClick.AddListener(delegate
            { 
                if (isDownLoadError)
                {
                    StartCoroutine(loadProductImage());
                }

                //跳转到商家门店详情界面
                UIManager.Instance.SetInterfaceForward(MainUI.instance.Store_Detail_UI, true);

                if (StoreDestailControl.instance != null)
                {
                    // The image is chosen by whether a banner address exists, not by whether the
                    // download worked, so the Image passed on may hold the failure sprite.
                    if (storeData.para.storeBanner != null)
                    {
                        Debug.Log("storeBanner==>" + storeData.para.storeBanner);
                        StoreDestailControl.instance.Init(storeData.para, storeBanner);
                    }
                    else
                    {
                        StoreDestailControl.instance.Init(storeData.para, store_icon);
                    }
                }
                else
                {
                    Debug.Log("StoreDestailControl.instance is null!!");
                }
                
            });
        }

        public override void RefreshAllDataCellView()
        {
            SetData(storeData);
        }

        public override void SetData(Data data)
        {
            // data must be a StoreData: a failed as-cast gives null, and the next line reads from
            // it.
            storeData = data as StoreData;
            storeName.text = storeData.para.sellerName;
            store_describe.text = storeData.para.seller_describe;
            store_phone.text = CallPhoneFunction.instance.getPhone(storeData.para.store_phone, store_phone_btn);
			store_mobile.text = CallPhoneFunction.instance.getMobilePhone(storeData.para.store_mobile, store_mobile_btn, true);

            store_icon_btn.onClick.AddListener(delegate
            {
                if (isDownLoadError)
                {
                    StartCoroutine(loadProductImage());
                }
            });
            // NotStart makes the next OnEnable load this store's images.
            icon_load_state = DownloadState.NotStart;
        }

        IEnumerator loadProductImage()
        {
            while (storeData == null)
            {
                yield return new WaitForEndOfFrame();
            }
            if (storeData != null)
            {
                // T is shared by both waits, so the banner gets only the time the icon left.
                // Example with overTime 5 and spanTime 0.5: if the icon finishes at T = 3, the
                // banner loop waits at T = 3.5, 4, 4.5, 5 and 5.5, then gives up when 5.5 > 5,
                // which is 2.5 seconds more.
                float T = 0;
                // Each load starts clean, so an earlier failure does not hide this one's images.
                isDownLoadError = isBannerDownLoadError = false;
                WWW icon_ww = new WWW(storeData.para.seller_icon_url);
                // A store without a banner address loads no banner.
                WWW banner_ww = storeData.para.storeBanner != null ? new WWW(storeData.para.storeBanner) : null;

                //这个体现了可以不使用协程来判断是否已经下载图片
                while (!icon_ww.isDone)
                {
                    if (T > StaticFunctionList.overTime)
                    {
                        // On timeout, the request is disposed, the failure sprite is shown and the
                        // error flag blocks the sprite creation below.
                        icon_ww.Dispose();
                        isDownLoadError = true;
                        store_icon.sprite = Resources.Load<Sprite>("shibai");
                        break;
                    }
                    T += StaticFunctionList.spanTime;
                    yield return new WaitForSeconds(StaticFunctionList.spanTime);
                }

                while (banner_ww != null && !banner_ww.isDone)
                {
                    if (T > StaticFunctionList.overTime)
                    {
                        banner_ww.Dispose();
                        isBannerDownLoadError = true;
                        storeBanner.sprite = Resources.Load<Sprite>("shibai");
                        break;
                    }
                    T += StaticFunctionList.spanTime;
                    yield return new WaitForSeconds(StaticFunctionList.spanTime);
                }

                // A request that finished with an error also counts as a failure.
                if (icon_ww.error != null)
                {
                    icon_ww.Dispose();
                    store_icon.sprite = Resources.Load<Sprite>("shibai");
                    isDownLoadError = true;
                }
                if(banner_ww != null && banner_ww.error != null)
                {
                    banner_ww.Dispose();
                    storeBanner.sprite = Resources.Load<Sprite>("shibai");
                    isBannerDownLoadError = true;
                }

                if (!isDownLoadError)
                {
                    if (icon_ww.isDone)
                    {
                        Texture2D store_icon_texture = icon_ww.texture;
                        store_icon.type = Image.Type.Simple;
                        // The sprite covers the whole texture, and the (0,0) pivot puts it at the
                        // bottom-left corner.
                        store_icon.sprite = Sprite.Create(store_icon_texture, new Rect(0, 0, store_icon_texture.width, store_icon_texture.height), new Vector2(0, 0));
                        icon_load_state = DownloadState.Downloaded;
                    }
                }

                if (!isBannerDownLoadError && banner_ww != null)
                {
                    if (banner_ww.isDone)
                    {
                        Texture2D storeBanner_texture = banner_ww.texture;
                        storeBanner.type = Image.Type.Simple;
                        storeBanner.sprite = Sprite.Create(storeBanner_texture, new Rect(0, 0, storeBanner_texture.width, storeBanner_texture.height), new Vector2(0, 0));
                        // Either image loading makes the state Downloaded, even if the other one
                        // failed.
                        icon_load_state = DownloadState.Downloaded;
                    }
                }

                yield return null;
            }
            yield break;
        }

        /// <summary>
        /// Does the same detail navigation as the icon button, without the retry.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            Debug.Log("CellStoreSeach OnPointerClick ");
            //跳转到商家门店详情界面
            UIManager.Instance.SetInterfaceForward(MainUI.instance.Store_Detail_UI, true);

            if (StoreDestailControl.instance != null)
            {
                if (storeData.para.storeBanner != null)
                {
                    Debug.Log("storeBanner==>" + storeData.para.storeBanner);
                    StoreDestailControl.instance.Init(storeData.para, storeBanner);
                }
                else
                {
                    StoreDestailControl.instance.Init(storeData.para, store_icon);
                }
            }
            else
            {
                Debug.Log("StoreDestailControl.instance is null!!");
            }
        }
    }
}
