using UnityEngine;
using System.Collections.Generic;


namespace Vuforia
{
	public abstract class DatabaseLoadAbstractBehaviour2 : MonoBehaviour
	{
		#region PROTECTED_MEMBER_VARIABLES
		
		// Specifies whether the data sets specified via the inspector
		// have been loaded successfully:

		bool mDatasetsLoaded;
	
		[HideInInspector] [SerializeField] public List<string> mDataSetsToLoad = new List<string> ();
		[HideInInspector] [SerializeField] public List<string> mDataSetsToActivate = new List<string> ();
		[HideInInspector] [SerializeField] public List<string> mExternalDatasetRoots = new List<string> ();
		#endregion // PROTECTED_MEMBER_VARIABLES


		#region PUBLIC_METHODS

		/// <summary>
		/// This method loads the data sets from the inspector:
		/// </summary>
		public void LoadDatasets()
		{
			if (!VuforiaRuntimeUtilities.IsVuforiaEnabled()) 
			{
				return;
			}

			ObjectTracker objectTracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
			
			// Go through all data sets that should be loaded
			// and activated:
			foreach (string curDataset in mDataSetsToLoad)
			{
				Debug.Log ("Try to load dataset: " + curDataset);

				DataSet dataSet = null;
				
				// Load the dataset from the application resources:
				if (DataSet.Exists (curDataset))
				{
					// Create dataset:
					dataSet = objectTracker.CreateDataSet ();

					if (!dataSet.Load (curDataset))
					{
						Debug.LogError("Failed to load data set " + curDataset + ".");
						continue;
					}
				}

				// Otherwise check external storage for dataset:
				else if (mExternalDatasetRoots.Count > 0)
				{
					Debug.Log("Data set " + curDataset + " not present in application package, checking extended root locations");
					
					foreach (string ds_searchdir in mExternalDatasetRoots)
					{
						string full_path = ds_searchdir + curDataset + ".xml";

						if (DataSet.Exists(full_path, VuforiaUnity.StorageType.STORAGE_ABSOLUTE))
						{
							// Create dataset if it doesn't exist previously:
							dataSet = objectTracker.CreateDataSet ();

							// Load dataset from external path:
							if (!dataSet.Load(full_path, VuforiaUnity.StorageType.STORAGE_ABSOLUTE))
							{
								Debug.LogError("Failed to load data set " + full_path + ".");
							}
							else
							{
								Debug.Log("Loaded dataset at " + full_path);
							}
						}
					}

					if (dataSet == null) Debug.LogError("Unable to find " + curDataset + " in extended root locations");
				}
			
				if (mDataSetsToActivate.Contains (curDataset))
				{
					if (dataSet != null)
					{
						objectTracker.ActivateDataSet(dataSet);
					}
					else
					{
						Debug.LogError("Dataset " + curDataset + " could not be loaded and cannot be activated.");
					}
				}
			}
			
			mDatasetsLoaded = true;
		}

		public virtual void AddOSSpecificExternalDatasetSearchDirs() {
		}

		public void AddExternalDatasetSearchDir(string searchDir) {
			if (searchDir == null || searchDir.Equals (""))
            {
				return;
			}
			
			if (!searchDir.EndsWith ("/"))
            {
				searchDir += "/";
			}

			mExternalDatasetRoots.Add (searchDir);
		}

		#endregion // PUBLIC_METHODS

		void Start()
		{
			loadDataSet();
		}

		public void loadDataSet()
		{
			if (!mDatasetsLoaded)
			{

				AddOSSpecificExternalDatasetSearchDirs();
				
				
				// Load datasets defined in inspector
				VuforiaAbstractBehaviour vs = (VuforiaAbstractBehaviour)FindObjectOfType (typeof(VuforiaAbstractBehaviour));
			}
		}

	}
}
