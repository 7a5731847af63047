using ElraNix.UI;
using UnityEngine;
using UnityEngine.UI;

namespace ElraNix.Start
{
    /// <summary>The house screens' parts that placeholders can't give: button groups, dialogs inside panels, the history row.</summary>
    public static partial class Views
    {
        /// <summary>A child of target named field (and set as it), holding buttons that call target's methods.</summary>
        static GameObject Group(Component target, string field, params string[] buttons)
        {
            var group = Node(field, target.transform, typeof(RectTransform));
            Buttons(target, buttons);
            foreach (var button in buttons) target.transform.Find(button).SetParent(group.transform, false);
            Set(target, field, group);
            return group;
        }

        /// <summary>History: Click_More in m_pMoreObj, the selection buttons in m_pSelectObj.</summary>
        static UIHistoryRecord HistoryPanel(Transform parent)
        {
            var history = Add<UIHistoryRecord>("HistoryRecord", parent);
            Set(history, "m_pPreUIHistoryRecordDay", Prefab("Prefabs/UIHistoryRecordDay"));
            Set(history, "m_pPreUIHouseDetails", Prefab("Prefabs/UIHouseRecord_Button"));
            Buttons(history, "Click_Back");
            Group(history, "m_pMoreObj", "Click_More");
            Group(history, "m_pSelectObj", "Click_All_Button", "Click_Delete_Button", "Click_Cancel_Button").SetActive(false);
            return history;
        }

        /// <summary>Settings: a clear button per kind (2 cache, 3 downloads), each asking in m_pClearCaChe.</summary>
        static UISet SetPanel(Transform parent)
        {
            var settings = Add<UISet>("Set", parent);
            Buttons(settings, "Click_Back", "Click_AboutMe", "Click_OnlyWifiDown");
            foreach (var index in new[] { 2, 3 })
                Add<Button>("Click_ClearButton(" + index + ")", settings.transform).onClick.AddListener(() => settings.Click_ClearButton(index));
            var ask = Group(settings, "m_pClearCaChe", "Click_ClearCache_Sure", "Click_ClearCache_Cancel");
            Set(settings, "m_pClearCaCheText", Add<Text>("m_pClearCaCheText", ask.transform));
            ask.SetActive(false);
            return settings;
        }

        /// <summary>About me: the update button is the one shown when there is a new version.</summary>
        static UIAboutMe AboutPanel(Transform parent)
        {
            var about = Add<UIAboutMe>("AboutMe", parent);
            Buttons(about, "Click_Back", "Click_UpdateVersion");
            Set(about, "m_pUpdataButton", about.transform.Find("Click_UpdateVersion").gameObject);
            return about;
        }

        /// <summary>A history row: its tick box inside m_pToggleObj; the main button hands presses to the row (long press).</summary>
        static GameObject HouseRecordButton()
        {
            var cell = Cell<UIHouseRecord_Button>("UIHouseRecord_Button", "Click_MainHouse_Button", "Click_Panorama_Button", "Click_VR_Button", "Click_Delete_Button");
            var row = cell.GetComponent<UIHouseRecord_Button>();
            var tick = Node("m_pToggleObj", cell.transform, typeof(RectTransform));
            Set(row, "m_pToggleObj", tick);
            Set(row, "m_pToggle", Add<Toggle>("m_pToggle", tick.transform));
            Set(cell.transform.Find("Click_MainHouse_Button").gameObject.AddComponent<UIHouseRecord_Button_Event>(), "m_pHouse", row);
            return cell;
        }
    }
}
