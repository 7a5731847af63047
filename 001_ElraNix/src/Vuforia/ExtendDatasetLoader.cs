using UnityEngine;

namespace Vuforia
{
    public class ExtendDatasetLoader : MonoBehaviour
    {

        bool mLoaded = false;
        DataSet mDataset = null;
        // Update is called once per frame
        void Update()
        {
            if (VuforiaRuntimeUtilities.IsVuforiaEnabled())
            {
                if (!mLoaded)
                {
                    // load the data set from external storage
                    string dataSetPath = "/mnt/sdcard/tarmac.xml";

                    if (mDataset == null)
                    {
                        // create the data set that we will be loading
                        ObjectTracker objectTracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
                        mDataset = objectTracker.CreateDataSet();
                    }

                    if (mDataset.Load(dataSetPath, VuforiaUnity.StorageType.STORAGE_ABSOLUTE))
                    {
                        // activate the data set so that its targets are tracked
                        ObjectTracker objectTracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
                        objectTracker.Stop();
                        objectTracker.ActivateDataSet(mDataset);
                        objectTracker.Start();
                        mLoaded = true;
                    }
                    else
                    {
                        Debug.LogError("Failed to load dataset!");
                    }
                }
            }
        }
    }
}
