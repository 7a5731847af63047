/*
 * Keeps a name-keyed registry of UI panels, built in Start from the inspector list, and plays
 * DOTween animations on them by name. Keys are GameObject names, so two panels with the same name
 * make Start throw on Add. An unknown name, or any call before Start, throws KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 功能：UI管理器，负责UI，面板的管理，带有动画
/// </summary>
public class UIManagement : MonoBehaviour
{
   public static UIManagement instance;
   private Dictionary<string, GameObject> ui_dict = new Dictionary<string, GameObject>();
   public List<GameObject> ui_list;
   private int length;

    void Awake() {
        instance = this;
    }

    void Start()
    {
        length = ui_list.Count;
        for (int i = 0; i < length; i++)
        {
            ui_dict.Add(ui_list[i].name, ui_list[i]);
        }
    }

    public void playForward(string _name)
    {
      ui_dict[_name].GetComponent<DG.Tweening.DOTweenAnimation>().DOPlayForward();
    }

    public void playForwardByID(string _name,string _id)
    {
        // An unknown name throws at the indexer before this check; the check catches an entry
        // whose object has been destroyed, which Unity compares equal to null.
        if (ui_dict[_name]!=null)
        {
            // The panel is activated first so the forward animation is visible.
            ui_dict[_name].SetActive(true);
            ui_dict[_name].GetComponent<DG.Tweening.DOTweenAnimation>().DOPlayForward(_id);
        }
    }

    public void playBackwardByID(string _name, string _id)
    {
        ui_dict[_name].GetComponent<DG.Tweening.DOTweenAnimation>().DOPlayBackwards(_id);
    }
}
