/*
 * Fills a scroller cell with a furniture suit's name and description and downloads its icon from
 * the suit's icon URL. SetData stores the data and marks the icon for download. The next OnEnable
 * starts the download coroutine, which waits for the data, polls with a timeout and shows a
 * fallback sprite on error. A tap on the icon retries a failed download, and a tap on the cell
 * opens the detail page for the suit's product code.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
using System.Collections;
using UnityEngine.EventSystems;
using Galbevel.Data;
public class CellFurnitureSuit : EnhancedScrollerDemos.MultipleCellTypesDemo.CellView, IPointerClickHandler {
    FurnitureSuitData furnitureSuitData;

    public Text forniture_suit_name;
    public Text forniture_suit_describe;
    public Image forniture_suit_icon;
    public Button forniture_icon_image_Btn;



    /// <summary>
    /// NotStart tells OnEnable to download. SetData sets it, OnEnable moves it to Downloading, and
    /// a successful load sets Downloaded.
    /// </summary>
    private DownloadState icon_load_state = DownloadState.NotStart;
    /// <summary>
    /// Set only by the error path. The icon button restarts the download only while this is true,
    /// and it clears the flag first.
    /// </summary>
    private bool isDownLoadError = false;


    /// <summary>
    /// Also removes the retry listener added in SetData, so SetData must run again before the icon
    /// button works.
    /// </summary>
    void OnDisable() {
        forniture_icon_image_Btn.onClick.RemoveAllListeners();
    }

    void OnEnable() {
        Debug.Log("OnEnable in cell view brand!!");
        if (icon_load_state == DownloadState.NotStart) {
            // Clears the previous item's icon so it does not show while the new one loads.
            forniture_suit_icon.sprite = null;
            icon_load_state = DownloadState.Downloading;
            StartCoroutine(loadProductImage());
        }
    }

    public override void RefreshAllDataCellView() {
        SetData(furnitureSuitData);
    }

    public override void SetData(EnhancedScrollerDemos.MultipleCellTypesDemo.Data data) {

        base.SetData(data);

        furnitureSuitData = data as FurnitureSuitData;
        forniture_suit_name.text = furnitureSuitData.para.productName;
        forniture_suit_describe.text = furnitureSuitData.para.productDescribe;

        forniture_icon_image_Btn.onClick.AddListener(() => {
            if (isDownLoadError) {
                isDownLoadError = false;
                StartCoroutine(loadProductImage());
            }
        });
        // The download is not started here. It starts on the next OnEnable, which checks for this
        // state.
        icon_load_state = DownloadState.NotStart;
    }

    /// <summary>
    /// Polls the download and gives up once waitedTime passes overTime; it rises by spanTime on
    /// each pass, so the wait is about overTime seconds plus frame time; for example, 10 / 0.5
    /// gives about 20 passes.
    /// </summary>
    IEnumerator loadProductImage() {
        WWW www;
        float waitedTime;
        // OnEnable can start this before SetData has handed the cell its set.
        while (furnitureSuitData == null) {
            yield return new WaitForEndOfFrame();
        }
        if (furnitureSuitData != null) {
            waitedTime = 0f;
            www = new WWW(furnitureSuitData.para.productIcon_url);

            while (!www.isDone) {
                yield return new WaitForEndOfFrame();
                if (waitedTime > StaticFunctionList.overTime) {
                    www.Dispose();
                    break;
                }
                waitedTime += StaticFunctionList.spanTime;
                yield return new WaitForSeconds(StaticFunctionList.spanTime);
            }
            // On error the state stays Downloading, so OnEnable will not restart the download;
            // only the icon button retry does.
            if (www.error != null) {
                www.Dispose();
                forniture_suit_icon.sprite = Resources.Load<Sprite>("shibai");
                isDownLoadError = true;
            }
            if (!isDownLoadError && www.isDone) {
                Texture2D tex = www.texture;
                forniture_suit_icon.type = UnityEngine.UI.Image.Type.Simple;
                // Uses the whole texture as the sprite, with the pivot at the bottom-left corner
                // (0,0).
                forniture_suit_icon.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
                icon_load_state = DownloadState.Downloaded;
            }
            yield return null;
        }
    }

    public void OnPointerClick(PointerEventData eventData) {
        // The URL is the shared product URL plus "code=" and this suit's product code. It is
        // stored in the static field before the detail page is brought forward.
        WelvoRaDetail.url = StaticFunctionList.GetfunitureProduct_url() + "code=" + furnitureSuitData.para.productCode;
        UIManager.Instance.SetInterfaceForward(MainUI.instance.Welvora_Detail_UI);

        if (WelvoRaDetail.instance != null) {

            // Hands the detail page this cell's data and its icon Image. This runs only when a
            // detail instance exists.
            WelvoRaDetail.instance.Init(furnitureSuitData.para, forniture_suit_icon);
        }
    }
}
