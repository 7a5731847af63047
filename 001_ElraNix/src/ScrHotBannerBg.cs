/*
 * A scroller cell hosting the banner carousel. When data with its reload flag set arrives, it asks
 * the banner control to fetch banners again, then clears the flag so later refreshes with the same
 * data do not refetch.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
public class ScrHotBannerBg : CellView{

    public ScrHotBannerData hotdata;
    public HotBannerViewScrollerControl hotBannerViewControl;
    public EnhancedUI.EnhancedScroller.EnhancedScroller scroller;
    public override void RefreshCellView()
    {

    }

    public override void RefreshAllDataCellView()
    {
        SetData(hotdata);
    }

    public override void SetData(Data _data)
    {
        base.SetData(_data);
        if (_data != null 
            && (_data as ScrHotBannerData).reload)
        {
            //需要重新加载轮播数据
            Debug.Log("load hotbanner !!!!!!!!!!!!");
            // Uses GetComponent, not the hotBannerViewControl field, so the control must sit on
            // this same GameObject.
            this.GetComponent<HotBannerViewScrollerControl>().reloadData();
            (_data as ScrHotBannerData).reload = false;

        }
    }
}
