/*
 * On Awake this component makes itself the static instance; on Start it hands a new empty "Root"
 * object to SysSceneManager.instance.LoadSceneModel and sets FirstCharacterController.s_bDown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ElraNix.DataNotConfuser;
using UnityEngine.EventSystems;

namespace ElraNix.Pack
{
    public class PreSceneManager : MonoBehaviour
    {

        public static PreSceneManager instance;

        public GameObject House;


        public List<GameObject> productList;

        public List<GameObject> birdViewWalls;
        public List<GameObject> birdViewTops;


        public readonly int version = 1;


        public void Awake()
        {
            instance = this;
        }

        // Use this for initialization
        void Start()
        {
            LoadProduct();
            FirstCharacterController.s_bDown = true;
        }

        private void LoadProduct()
        {
            var root = new GameObject("Root");
            // SysSceneManager.instance is used without a null check, so that manager must exist
            // before this Start runs.
            SysSceneManager.instance.LoadSceneModel(root);
        }
    }
}
