/*
 * Base for panels listing houses from a server. Subclasses supply the URL, the load coroutine and
 * the delete coroutine. The base holds the row prefab, the grid and the last parsed list.
 * Init_HouseUI clears the grid and adds one UIHouseBaseData row per list entry.
 * ReceivesMessage_Delete is the public entry that starts deletion by id.
 */
using UnityEngine;
using System.Collections;
using ElraNix.Data;
using BestHTTP;
using LitJson;
using ElraNix.DataNotConfuser;

namespace ElraNix.UI
{
    public class UIHouseList : UIInterface
    {
        [SerializeField]
        protected GameObject m_pPreUIHouseData;//把实体预设赋值进来
        [SerializeField]
        protected GameObject m_pViewGrid;

        protected HouseListData m_vListData = null;

        public override void SetUIData(UIData _data)
        {
            Debug.LogError("Not Implemented !!!");
        }

        public void ReceivesMessage_Delete(string id)
        {
            // Stops every coroutine on this component, including a list load in progress, so that
            // only the delete and its refresh continue.
            StopAllCoroutines();
            StartCoroutine(RemoveAndRefresh(id));
        }

        protected virtual string GetLoadUrl()
        {
            Debug.LogError("Not Implemented !!!");
            return null;
        }

        protected virtual void Init_HouseUI()
        {
            GameObject cell;
            UIHouseBaseData row;

            UIHouseBaseData[] oldRows = m_pViewGrid.GetComponentsInChildren<UIHouseBaseData>();
            foreach (UIHouseBaseData oldRow in oldRows)
            {
                Destroy(oldRow.gameObject);
            }
            // Old rows are removed before this check, so null data leaves an empty grid.
            if (m_vListData==null)
            {
                return;
            }

            foreach (HouseBaseData house in m_vListData.data.list)
            {
                cell = Instantiate(m_pPreUIHouseData);
                cell.transform.SetParent(m_pViewGrid.transform);
                cell.GetComponent<RectTransform>().localScale = Vector3.one;
                row = cell.GetComponent<UIHouseBaseData>();
                row.SetHouseDeta(house);
                row.SetBelonePage(this.gameObject);
            }
        }


        /// <summary>
        /// The default load and delete coroutines do nothing but wait one frame.
        /// </summary>
        protected virtual IEnumerator LoadDataThread()
        {
            yield return null;
        }

        protected virtual IEnumerator RemoveAndRefresh(string id)
        {
            yield return null;
        }
    }
}
