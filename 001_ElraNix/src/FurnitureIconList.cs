/*
 * Fills a fixed pool of scene-placed FurnitureIcon slots with ModelInfo5 entries in order, one
 * slot per entry, and exposes itself through a static instance set in Awake. The num counter is
 * both the number of filled slots and the index of the next free one. A reset hides the filled
 * slots and parks their models in pre_model_info. clearPreModels calls removeCloneObjects on every
 * parked model, except those that were added again in between.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using ElraNix.Data;
using BestHTTP;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FurnitureIconList : MonoBehaviour
{
    //from the Scene
    public List<FurnitureIcon>  furniture_icons;
    
    public static FurnitureIconList instance;
    public List<ModelInfo5> pre_model_info;
    public int num=0;

    void Awake()
    {
        FurnitureIconList.instance = this;

    }

    public void addModelInfo5IntoFurnitureIconList(ModelInfo5 _modelinfo5)
    {
        Debug.Log("FurnitureIconList.addModelInfo5IntoFurnitureIconList");
        // Slot check: with 4 icons, num values 0 to 3 fill a slot. At num 4 the entry gets no icon
        // and is dropped, but the removal from pre_model_info below still runs.
        if (num <= furniture_icons.Count-1)
        {
            furniture_icons[num].gameObject.SetActive(true);
            furniture_icons[num].addFurnitureObject(_modelinfo5);
            num++;
        }

        if (pre_model_info != null)
        {
                if (pre_model_info.Contains(_modelinfo5))
                {
                    pre_model_info.Remove(_modelinfo5);
                }
        }
    }

    public void resetFurnitureIconList()
    {
        if (pre_model_info == null)
        {
            pre_model_info = new List<ModelInfo5>();
        }

        // Only the first num slots are filled, so only they are parked and hidden. num then drops
        // to 0, so the next add starts again at slot 0.
        for (int i=0; i<num; i++)
        {
            pre_model_info.Add(furniture_icons[i].mModelInfo5);
            furniture_icons[i].reset();
            furniture_icons[i].gameObject.SetActive(false);
            
        }
        num=0;
    }

    public void clearPreModels()
    {
        if (pre_model_info != null)
        {
            int count = pre_model_info.Count;
            for (int i=0; i<count; i++)
            {
                pre_model_info[i].removeCloneObjects();
            }
            pre_model_info.Clear();
        }

    }

    public void getIconForFurnitureIcon(FurnitureIcon _icon)
    {
        StartCoroutine(_icon.loadIcon());
    }


}
