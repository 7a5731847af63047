/*
 * Holds an id and a model name as per-object data; Start and Update are empty.
 */
using UnityEngine;

namespace ElraNix.Pack
{
    public class PresetProductBehaviour : UnityEngine.MonoBehaviour
    {
        public string id;
        public string modelname;

        void Start()
        {

        }
        	
        void Update()
        {
            
        }
    }
}
