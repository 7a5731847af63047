/*
 * An empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork.Sys;
using ElraNix.Data;

using ElraNix.DataNotConfuser;

namespace PelteVio {
    public class Defines : MonoBehaviour {

        void Start() {

        }

        void Update() {

        }
    }
}
