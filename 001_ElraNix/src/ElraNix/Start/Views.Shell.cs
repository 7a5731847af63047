using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ElraNix.Start
{
    /// <summary>The scenes the native shell's messages load beside scene start (DCloud): AR, VR and panorama.</summary>
    public static partial class Views
    {
        static partial void RegisterHouse()
        {
            SceneManager.RegisterScene("MergeApp2", MergeApp2Scene);
            SceneManager.RegisterScene("InitVR", InitVRScene);
            SceneManager.RegisterScene("Panorama360", Panorama360Scene);
        }

        /// <summary>The AR scene: the AR root (models and their managers) with its landscape screen, and the loader of the kept product list.</summary>
        static void MergeApp2Scene()
        {
            RegisterAR();
            Node("ARManager", null, typeof(VuforiaLoadThread));
            // the screen that turns: landscape after it opens, portrait again when it goes
            ARScreen(Canvas("Canvas").transform, PelteVio.GalbevelUIManager.Instance.DataObj).gameObject.AddComponent<GalbevelScreenOrientation>();
        }

        /// <summary>The VR scene: LoadVR loads the house it was given.</summary>
        static void InitVRScene()
        {
            var load = Node("LoadVR", null, typeof(LoadVR));
            // kept (DontDestroyOnLoad) when the room's scene loads, so that it can go 3D
            Set(load.AddComponent<SDontDestroyManager>(), "m_obj_list", new System.Collections.Generic.List<GameObject> { load });
            // its load is cancelled by LoadVR: the loading dialog's cancel button, or a tap on the dialog
            UILoadingDialog.instance.cancelDownload_btn.SetActive(true);
            UILoadingDialog.instance.Close.OnClose += UILoadingDialog.instance.CancelDownload;
        }

        /// <summary>The panorama scene: the control with the sphere whose material takes the picture.</summary>
        static void Panorama360Scene()
        {
            var sphere = Node("Sphere", null, typeof(MeshRenderer));
            var control = Add<Panorama_Control>("Panorama_Control", null);
            Set(control, "obj_rote", sphere);
            Set(control, "material", sphere.GetComponent<MeshRenderer>().material);
            Set(control, "btn_back", Add<Button>("btn_back", control.transform).gameObject);
        }
    }
}
