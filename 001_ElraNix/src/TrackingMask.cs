/*
 * Shows or hides ARInterface's focus mask when Vuforia tracking is found or lost. It does this by
 * handling DefaultTrackableEventHandler's found event from Start until OnDestroy.
 */
using UnityEngine;
using Vuforia;

/// <summary>
/// 跟Voice模式的映射遮罩
/// </summary>
public class TrackingMask : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

        // Subscribing in Start and unsubscribing in OnDestroy keeps the static event from calling
        // a destroyed handler.
        DefaultTrackableEventHandler.OnTrackingFoundEvent += OnTrackingFound;
    }

    public void OnDestroy()
    {

        DefaultTrackableEventHandler.OnTrackingFoundEvent -= OnTrackingFound;
    }

    void OnTrackingFound(bool _isFound)
    {

        // A found target hides the mask. Each step checks for a null or inactive ARInterface, so a
        // missing or hidden interface is left alone.
        if (_isFound)
        {
            if (ARInterface.instance != null)
            {
                if (ARInterface.instance.gameObject.activeSelf)
                {
                    if (ARInterface.instance.Model_foucus_Mask != null)
                    {
                        ARInterface.instance.Model_foucus_Mask.SetActive(false);
                    }
                }
            }

            Debug.Log("TrackingMask.OnTrackingFound!");
        }
        else
        {
            if (ARInterface.instance != null)
            {
                if (ARInterface.instance.gameObject.activeSelf)
                {
                    // On loss the mask comes back only when neither the new-model mask nor the
                    // new-size mask is active, so it is not shown over them.
                    if (!ARInterface.instance.New_model_mask.gameObject.activeSelf && !ARInterface.instance.New_size_mask.gameObject.activeSelf)
                    {
                        if (ARInterface.instance.Model_foucus_Mask != null)
                        {
                            ARInterface.instance.Model_foucus_Mask.SetActive(true);
                        }
                    }
                }
            }
            Debug.Log("TrackingMask.OnTrackingFound, _isfound = false!");
        }

    }
}
