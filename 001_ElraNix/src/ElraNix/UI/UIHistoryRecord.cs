using FrameWork.Sys;
using ElraNix.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ElraNix.UI
{
    /// <summary>
    /// History screen listing browsed floor plans grouped by day, with a multi-select delete mode
    /// driven by messages broadcast to its child buttons.
    /// </summary>
    public class UIHistoryRecord : UIInterface
    {
        public static UIHistoryRecord instance;
    
        [SerializeField]
        private GameObject m_pPreUIHistoryRecordDay;
        [SerializeField]
        private GameObject m_pPreUIHouseDetails;
    
        [SerializeField]
        private GameObject m_pViewGrid;
        [SerializeField]
        private GameObject m_pSelectObj;
        [SerializeField]
        private GameObject m_pMoreObj;
    
        private List<HouseDetailsData2> m_arrayHouseDetail;
    
        private void Awake()
        {
            instance = this;
            // Subscribed once in Awake and never removed, so the back input keeps calling this
            // handler after the panel is disabled.
            SysInput.instance.DownBack += Click_Back;
        }
    
        private void OnEnable()
        {
            // Rebuilds the list on every enable, so records added while the panel was hidden
            // appear when it is shown again.
            RefAndLoad();
        }
    
        public override void SetUIData(UIData _data)
        {
            RefAndLoad();
        }
    
        public void Click_Cancel_Button()
        {
            InitState(false);
            // DontRequireReceiver lets the broadcast go out even when no row is listening, for
            // example when the history is empty.
            this.BroadcastMessage("ReceiveMsg_Cancel", SendMessageOptions.DontRequireReceiver);
        }
    
        public void Click_Delete_Button()
        {
            StartCoroutine(DeleteFly());
        }

        /// <summary>
        /// Shows the deleting dialog, waits 0.1 s so it can draw, then asks every row to delete
        /// itself if selected and rebuilds from the database.
        /// </summary>
        IEnumerator DeleteFly()
        {
            UIDeleteDialog.instance.Show("正在删除");
            yield return new WaitForSeconds(0.1f);
            // Rows must act on the broadcast before RefAndLoad queries the database, or deleted
            // records would be listed again.
            this.BroadcastMessage("ReceiveMsg_AutoDelete", SendMessageOptions.DontRequireReceiver);
            RefAndLoad();
            UIDeleteDialog.instance.Hide();
        }
    
        public void Click_All_Button()
        {
            this.BroadcastMessage("ReceiveMsg_SelectAll", SendMessageOptions.DontRequireReceiver);
        }
    
        public void Click_Back()
        {
            UIMainSwitch.instance.GotoMain(this);
        }
    
        public void Click_More()
        {
            UIMainSwitchDialog.instance.Show();
        }
    
        /// <summary>
        /// Destroy only takes effect at the end of the frame, so old rows still exist while the new
        /// ones are created in this call.
        /// </summary>
        public void RefAndLoad()
        {
            UIHistoryRecordDay[] _arr0=GetComponentsInChildren<UIHistoryRecordDay>();
            foreach(UIHistoryRecordDay _item0 in _arr0){
                Destroy(_item0.gameObject);
            }
            UIHouseRecord_Button[] _arr1=GetComponentsInChildren<UIHouseRecord_Button>();
            for (int i1 = 0; i1 < _arr1.Length; i1++)
            {
                Destroy(_arr1[i1].gameObject);
            }
            // Each rebuild leaves delete-selection mode, so selections never survive a refresh.
            InitState(false);

            GameObject _obj0;
            UIHistoryRecordDay _script0;
            UIHouseRecord_Button _script1;

            // Each entry yields one day header followed by its rows, all placed in the same grid,
            // so list order is display order.
            List<DayBrowseHouseDetails> _list0 = DBManager.instance.Select_BrowseHouseDetailsDay();
            for (int i0 = 0; i0 < _list0.Count; i0++)
            {
                _obj0 = Instantiate(m_pPreUIHistoryRecordDay);
                _obj0.transform.SetParent(m_pViewGrid.transform);
                // Reparenting can change the scale under a scaled canvas, so it is reset to one.
                _obj0.GetComponent<RectTransform>().localScale = Vector3.one;
                _script0 = _obj0.GetComponent<UIHistoryRecordDay>();
                _script0.SetDate(_list0[i0].mmmmyydd);

                List<HouseDetailsData2> _list1 = _list0[i0].szHouseDetails;
                for (int i1 = 0; i1 < _list1.Count; ++i1)
                {
                    _obj0 = Instantiate(m_pPreUIHouseDetails);
                    _obj0.transform.SetParent(m_pViewGrid.transform);
                    _obj0.GetComponent<RectTransform>().localScale = Vector3.one;
                    _script1 = _obj0.GetComponent<UIHouseRecord_Button>();
                    _script1.SetHouseDeta(_list1[i1]);
                    Debug.Log("UIHistoryRecord: " + _list1[i1].house_mes.house_id);
                }
            }
        }
    
        public void InitState(bool isDelete)
        {
            // A static flag, so it is shared by every UIHouseRecord_Button instance, including
            // those on other panels.
            UIHouseRecord_Button.s_bDeleteSelect = isDelete;
            m_pMoreObj.SetActive(!isDelete);
            m_pSelectObj.SetActive(isDelete);
        }
    }
}
