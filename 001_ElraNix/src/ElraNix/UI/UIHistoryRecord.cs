/*
 * Builds a history list grouped by day. Each refresh destroys the existing day headers and house
 * rows under this object. It then reads days and their house details from DBManager and, for each
 * day, instantiates one header prefab followed by one row prefab per house, all parented to the
 * grid. InitState switches between normal and delete-selection mode by setting a static flag on
 * the row buttons and swapping the More and Select controls. Cancel, select-all and delete reach
 * the children through BroadcastMessage, and a delete ends with a full rebuild.
 */
using FrameWork.Sys;
using ElraNix.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ElraNix.UI
{
    public class UIHistoryRecord : UIInterface
    {
        /// <summary>
        /// Assigned in Awake, so the most recently woken panel is the one this points to.
        /// </summary>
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
            // Routes the back-key event to Click_Back, which returns to the main panel.
            SysInput.instance.DownBack += Click_Back;
        }
    
        private void OnEnable()
        {
            // The list is rebuilt every time the panel becomes active.
            RefAndLoad();
        }
    
        public override void SetUIData(UIData _data)
        {
            // The passed data is ignored because the list always comes from the database.
            RefAndLoad();
        }
    
        public void Click_Cancel_Button()
        {
            // Leaving delete mode first means the static flag is already false when the children
            // receive the cancel message.
            InitState(false);
            this.BroadcastMessage("ReceiveMsg_Cancel", SendMessageOptions.DontRequireReceiver);
        }
    
        public void Click_Delete_Button()
        {
            StartCoroutine(DeleteFly());
        }

        /// <summary>
        /// Shows the deleting dialog and waits 0.1 s before children act on ReceiveMsg_AutoDelete.
        /// It then rebuilds from the database, which also resets to normal mode, and hides the
        /// dialog.
        /// </summary>
        IEnumerator DeleteFly()
        {
            UIDeleteDialog.instance.Show("正在删除");
            yield return new WaitForSeconds(0.1f);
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
    
        public void RefAndLoad()
        {
            // Destroy takes effect at the end of the frame, so the old cells are still children
            // while the new ones are added to the grid below them.
            UIHistoryRecordDay[] oldDays=GetComponentsInChildren<UIHistoryRecordDay>();
            foreach(UIHistoryRecordDay oldDay in oldDays){
                Destroy(oldDay.gameObject);
            }
            UIHouseRecord_Button[] oldRows=GetComponentsInChildren<UIHouseRecord_Button>();
            for (int i = 0; i < oldRows.Length; i++)
            {
                Destroy(oldRows[i].gameObject);
            }
            InitState(false);

            GameObject cell;
            UIHistoryRecordDay dayHeader;
            UIHouseRecord_Button houseRow;

            List<DayBrowseHouseDetails> days = DBManager.instance.Select_BrowseHouseDetailsDay();
            for (int i = 0; i < days.Count; i++)
            {
                cell = Instantiate(m_pPreUIHistoryRecordDay);
                cell.transform.SetParent(m_pViewGrid.transform);
                // SetParent keeps world scale, so local scale is reset to one to stop the cell
                // inheriting the canvas scaling.
                cell.GetComponent<RectTransform>().localScale = Vector3.one;
                dayHeader = cell.GetComponent<UIHistoryRecordDay>();
                dayHeader.SetDate(days[i].mmmmyydd);

                List<HouseDetailsData2> houses = days[i].szHouseDetails;
                for (int j = 0; j < houses.Count; ++j)
                {
                    cell = Instantiate(m_pPreUIHouseDetails);
                    cell.transform.SetParent(m_pViewGrid.transform);
                    cell.GetComponent<RectTransform>().localScale = Vector3.one;
                    houseRow = cell.GetComponent<UIHouseRecord_Button>();
                    houseRow.SetHouseDeta(houses[j]);
                    Debug.Log("UIHistoryRecord: " + houses[j].house_mes.house_id);
                }
            }
        }
    
        public void InitState(bool isDelete)
        {
            // Static, so every UIHouseRecord_Button shares one mode. InitState(true) shows the
            // Select bar and hides More, and InitState(false) does the reverse.
            UIHouseRecord_Button.s_bDeleteSelect = isDelete;
            m_pMoreObj.SetActive(!isDelete);
            m_pSelectObj.SetActive(isDelete);
        }
    }
}
