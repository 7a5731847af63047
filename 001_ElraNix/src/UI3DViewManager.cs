/*
 * On enable, sets the favorite toggle from the selected house's stored flag, and shows the effect
 * and panorama buttons only when their image lists exist and are non-empty. ChangedCollection
 * sends a favorite change for that house when the toggle moves away from the stored flag.
 */
using UnityEngine;
using UnityEngine.UI;

using ElraNix.DataNotConfuser;

public class UI3DViewManager:MonoBehaviour {

    [SerializeField]
    private Toggle m_pCollection;
    [SerializeField]
    private GameObject m_pEffect;
    [SerializeField]
    private GameObject m_pPanorama;


    private void OnEnable() {
        InitUIListBtn();
    }

    private void InitUIListBtn() {
        //收藏按钮状态，效果图与全景图按钮在有图时显示
        m_pCollection.isOn = UserConfig.selectHouseDetailsData.if_collect == "1";
        m_pEffect.SetActive(UserConfig.selectHouseDetailsData.house_img_effect != null && UserConfig.selectHouseDetailsData.house_img_effect.Count > 0);
        m_pPanorama.SetActive(UserConfig.selectHouseDetailsData.house_img_panorama != null && UserConfig.selectHouseDetailsData.house_img_panorama.Count > 0);
    }

    public void ChangedCollection() {
        // Setting isOn from if_collect in InitUIListBtn matches the stored flag, so it produces no
        // request even if this method hears that change.
        if (m_pCollection.isOn == (UserConfig.selectHouseDetailsData.if_collect == "1"))
            return;

        // Type names other than the two listed, including a null name, keep the default of 3.
        int houseType = 3; ;
        if (UserConfig.selectHouseDetailsData.house_mes.type_name == "白板房" || UserConfig.selectHouseDetailsData.house_mes.type_name == "毛坯房") {
            houseType = 1;
        }
        SCollection.instance.ChangeFavorState(houseType, UserConfig.selectHouseDetailsData.house_mes.house_id, m_pCollection.isOn);
    }


   
}
