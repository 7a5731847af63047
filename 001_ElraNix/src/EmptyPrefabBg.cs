/*
 * Cell view for an empty placeholder entry; refreshing re-applies its inspector-assigned
 * EmptyPrefabData.
 */
using UnityEngine;
using EnhancedScrollerDemos.MultipleCellTypesDemo;

public class EmptyPrefabBg : CellView {
    public EmptyPrefabData emptydata;
    public override void RefreshAllDataCellView() {
        SetData(emptydata);
    }

    public override void SetData(Data _data) {
        base.SetData(_data);
    }
}
