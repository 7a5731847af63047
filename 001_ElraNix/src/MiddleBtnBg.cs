/*
 * A scroller cell with two buttons that open the brand-select and area-classify screens through
 * UIManager. Start wires the buttons to those handlers. A full refresh passes the cell's own
 * middledata back through SetData.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedScrollerDemos.MultipleCellTypesDemo;
public class MiddleBtnBg : EnhancedScrollerDemos.MultipleCellTypesDemo.CellView
{
    public MiddleBtnBgData middledata;
    public Button goto_brandSelsectUI_btn, goto_areaclassifyUI_btn;
    void Start()
    {
        goto_brandSelsectUI_btn.onClick.AddListener(gotoBrandselectUI);
        goto_areaclassifyUI_btn.onClick.AddListener(gotoAreaClassifyUI);
    }

    public void gotoBrandselectUI()
    {
        Debug.Log("gotoBrandselectUI!!!!");
        // Both buttons use the same call on MainUI.instance's screens with false as the second
        // argument; they differ only in the target screen.
        UIManager.Instance.SetInterfaceForward(
            MainUI.instance.Brand_select_UI, false);
    }

    public void gotoAreaClassifyUI()
    {
        UIManager.Instance.SetInterfaceForward(
            MainUI.instance.Area_classify_UI, false);
    }


    /// <summary>
    /// Left empty, so a plain refresh changes nothing in this cell.
    /// </summary>
    public override void RefreshCellView()
    {

    }
    /// <summary>
    /// Re-applies the serialized middledata field rather than taking new data from outside.
    /// </summary>
    public override void RefreshAllDataCellView()
    {
        SetData(middledata);
    }

    public override void SetData(Data _data)
    {
        base.SetData(_data);
    }

}
