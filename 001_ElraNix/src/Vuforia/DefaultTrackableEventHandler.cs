/*
 * Listens to the TrackableBehaviour on its own GameObject and turns status changes into found and
 * lost. On found, an assigned model root is attached to this target and shown; on lost, it is
 * hidden. Both cases raise a static event. DynamicDataSetLoader adds this component at runtime, so
 * the model root may come from SetFurnitureModelRoot rather than from the inspector.
 */
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom handler that implements the ITrackableEventHandler interface.
    /// </summary>
    public class DefaultTrackableEventHandler : MonoBehaviour,
                                                ITrackableEventHandler
    {

        #region PRIVATE_MEMBER_VARIABLES

        /// <summary>
        /// Set in Start; if the GameObject has no TrackableBehaviour, no handler is registered and
        /// no state changes arrive.
        /// </summary>
        private TrackableBehaviour mTrackableBehaviour;


        // 模型列表
        [SerializeField]
        private GameObject m_pModelList;

        #endregion // PRIVATE_MEMBER_VARIABLES

        #region UNTIY_MONOBEHAVIOUR_METHODS

        void Start()
        {
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }
            else
            {
            }
        }

        #endregion // UNTIY_MONOBEHAVIOUR_METHODS

        #region PUBLIC_METHODS
        /// <summary>
        /// Implementation of the ITrackableEventHandler function called when the
        /// tracking state changes.
        /// </summary>
        public void OnTrackableStateChanged(
                                        TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus)
        {
            // DETECTED, TRACKED and EXTENDED_TRACKED count as found, and every other status counts
            // as lost.
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED ||
                newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
            {
                OnTrackingFound();
            }
            else
            {
                OnTrackingLost();
            }
        }

        // 找到跟踪物体的回调(回调形式的事件)
        public delegate void OnTrackingFoundHandler(bool _isFound);
        /// <summary>
        /// Static, so one subscriber list is shared by every instance, and the bool does not say
        /// which target changed.
        /// </summary>
        public static event OnTrackingFoundHandler OnTrackingFoundEvent;

        #endregion // PUBLIC_METHODS

        #region PRIVATE_METHODS

        /// <summary>
        /// Reparenting makes the model follow this target's pose; with several targets, it moves to
        /// whichever one was found last.
        /// </summary>
        private void OnTrackingFound()
        {
            if (m_pModelList != null)
            {
                // Set Root
                m_pModelList.transform.parent = this.gameObject.transform;
                // Showing all Children
                m_pModelList.SetActive(true);
            }
            if (OnTrackingFoundEvent != null)
            {
                OnTrackingFoundEvent(true);
            }

            Debug.Log("### GameObject Name:" + this.gameObject.name + "Trackable " + mTrackableBehaviour.TrackableName + " found");
        }


        /// <summary>
        /// Only hides the model and leaves its parent unchanged, so it stays under the last found
        /// target.
        /// </summary>
        private void OnTrackingLost()
        {
            if (m_pModelList != null)
            {
                // Hiding all Children.
                m_pModelList.SetActive(false);
            }
            Debug.Log("### GameObject Name:" + this.gameObject.name + "Trackable " + mTrackableBehaviour.TrackableName + " lost");

            if (OnTrackingFoundEvent != null)
            {
                OnTrackingFoundEvent(false);
            }
        }

        // 设置开机模型
        public void SetFurnitureModelRoot(GameObject _root)
        {
            // Allows a model root to be assigned to instances added through code, which get no
            // inspector value.
            m_pModelList = _root;
        }
        public GameObject GetFurnitureModelRoot()
        {
            return m_pModelList;
        }

        #endregion // PRIVATE_METHODS
    }
}
