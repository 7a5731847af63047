/*
 * Loads a Vuforia image-target dataset by name, first from the app package and then from the
 * folder that DatasetWWW writes to, and activates it on the object tracker. Each new trackable is
 * then renamed, given a DefaultTrackableEventHandler and placed under ar_object_root. The
 * dataset_loaded flag makes LoadDataSet and removeDataSet alternate, so a second load is ignored
 * until a remove has run. changeDataSetName switches between the two known names, and the new name
 * takes effect on the next LoadDataSet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vuforia;

public class DynamicDataSetLoader : MonoBehaviour
{
	
	public GameObject ar_object_root;
    public GameObject augmentationObject = null;
    /// <summary>
    /// The packaged load uses this bare name, and the external load appends ".xml" to it.
    /// </summary>
    public string dataSetName = "zaltevio";
    private bool dataset_loaded = false;

	// Use this for initialization
    void Awake()
    {
        Debug.LogError("DynamicDataSetLoader");
        // the folder DatasetWWW saves downloaded data sets into
        extend_dir = Application.persistentDataPath + "/dataset/";

    }
    void Start () {
        
    }

    List<GameObject> image_target_objs;
    string extend_dir;

    /// <summary>
    /// Returns at once while a dataset is loaded, so the coroutine is never started on top of a
    /// loaded set.
    /// </summary>
    public void initImageTargetTracking()
    {

        if (this.dataset_loaded == true)
        {
            return;
        }
        StartCoroutine(InitAndLoadDataset());
        
    }

    IEnumerator InitAndLoadDataset() 
	{
        VuforiaBehaviour vbf = FindObjectOfType<VuforiaBehaviour>();
		if (vbf) 
		{
			Debug.Log ("find VuforiaBehaviour");
		}else{
			Debug.Log ("Sorry, can not find VuforiaBehaviour!!!");
		}

		

        yield return null;
	}

    public void changeDataSetName()
    {
        // Toggles the name: "zaltevio" becomes "rmb", and any other value becomes "zaltevio".
        if (this.dataSetName == "zaltevio")
        {
            this.dataSetName = "rmb";
        }
        else
        {
            this.dataSetName = "zaltevio";
        }

    }
    public void LoadDataSet()
	{

        Debug.LogError("### DynamicDataSetLoader.LoadDataSet!!!");
        if (this.dataset_loaded == true)
        {
            return;
        }
        // The flag is set before the load attempts and cleared only when both attempts fail, so
        // the branch below can test it.
        this.dataset_loaded = true;
        ObjectTracker objectTracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
        DataSet dataSet = objectTracker.CreateDataSet();
        // For example, with the name "rmb" this first tries the packaged set "rmb" and then the
        // absolute path extend_dir + "rmb.xml", which matches the default file that DatasetWWW
        // saves.
        if (dataSet.Load(this.dataSetName))
        {
            Debug.Log("Load dataset: "+ this.dataSetName + " directly!!");
        }
        else if (dataSet.Load(this.extend_dir + this.dataSetName + ".xml", VuforiaUnity.StorageType.STORAGE_ABSOLUTE))
        {
            Debug.Log("Load dataset: " + this.dataSetName + " From external storage!!!");
        }
        else
        {
            this.dataset_loaded = false;
        }

        if (this.dataset_loaded == true)
        {
            // The tracker is stopped before activation and started again afterwards, and the
            // restart is attempted even when activation failed.
            objectTracker.Stop();

            if (!objectTracker.ActivateDataSet(dataSet))
            {
                Debug.Log("<color=yellow>Failed to Activate DataSet: " + this.dataSetName + "</color>");
            }
            else
            {
                Debug.Log("Activate Dataset: " + this.dataSetName);
            }

            if (!objectTracker.Start())
            {
                Debug.Log("<color=yellow>Tracker Failed to Start.</color>");
            }
            else
            {
                Debug.Log("Start Tracker!!!");
            }
            // Walks every trackable behaviour, not only the new ones. Only those still named "New
            // Game Object" are handled, and renaming them to their trackable name keeps them from
            // matching again on a later load.
            IEnumerable<TrackableBehaviour> tbs = TrackerManager.Instance.GetStateManager().GetTrackableBehaviours();

            foreach (TrackableBehaviour tb in tbs)
            {
                Debug.Log("TrackableBehaviour tb.name = " + tb.name);
                Debug.Log("TrackableBehaviour tb gameobject.name :" + tb.gameObject.name);
                if (tb.name == "New Game Object")
                {
                    tb.gameObject.name = tb.TrackableName;

                    // Add the Default Event Handler to the GameObject.
                    DefaultTrackableEventHandler dteh = tb.gameObject.AddComponent<DefaultTrackableEventHandler>();

                    tb.gameObject.transform.parent = ar_object_root.transform;

                    // The cast assumes every matched trackable is an image target.
                    ImageTarget it = ((ImageTargetBehaviour)tb).ImageTarget;
                    it.StartExtendedTracking();


                    // Add the augmentation object if any:
                    if (augmentationObject != null)
                    {
                        // The one augmentation object is moved under each matched target in turn,
                        // so it ends up under the last one and stays inactive.
                        augmentationObject.transform.parent = tb.gameObject.transform;
                        augmentationObject.SetActive(false);
                    }
                    else
                    {
                        Debug.Log("<color=yellow>Warning: No augmentation object specified for: " + tb.TrackableName + "</color>");
                    }
                     
                }
            }
        }
        else
        {
            Debug.LogError("<color=yellow>Failed to load dataset: '" + dataSetName + "'</color>");
        }
	} 

    public void removeDataSet()
    {
        // Does nothing unless a dataset is currently loaded.
        if (this.dataset_loaded == false)
        {
            return;
        }
        this.dataset_loaded = false;
        ObjectTracker objectTracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
        objectTracker.Stop();


        IEnumerable<DataSet> dss = objectTracker.GetActiveDataSets();

        // The loop exits after the first active dataset, so only that one is deactivated.
        foreach (DataSet ds2 in dss )
        {
            objectTracker.DeactivateDataSet(ds2);
            break;
        }

        // Collects the trackable of every behaviour before any are destroyed, so destruction does
        // not change the sequence being enumerated.
        List<Trackable> trackables = new List<Trackable>();

        IEnumerable<TrackableBehaviour> tbs = TrackerManager.Instance.GetStateManager().GetTrackableBehaviours();
        foreach (TrackableBehaviour tb in tbs)
        {
            Debug.Log("After Destroy data set: tb.name: "+ tb.name);
            trackables.Add(tb.Trackable);
        }

        Debug.Log("Finish Destroy All DataSets!!!!");

        // The augmentation object goes back under the root first, so it is not among the target
        // GameObjects destroyed below.
        if (augmentationObject != null)
        {
            augmentationObject.transform.parent = ar_object_root.transform;
        }
        
        int trackableCount = trackables.Count;
        // Takes items from the end. With 3 trackables it uses indices 2, 1 and 0, and each index
        // is still valid after the previous removal.
        for (int i = 0; i < trackableCount; ++i)
        {
            Trackable t = trackables[trackableCount - i - 1];
            trackables.Remove(t);
            TrackerManager.Instance.GetStateManager().DestroyTrackableBehavioursForTrackable(t, true);
        }

    }
}
