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

        /// <summary>The AR scene: the model manager with the scene's furniture objects, and the loader of the kept product list.</summary>
        static void MergeApp2Scene()
        {
            var ar = Node("ARManager", null, typeof(ModelManager5), typeof(UsefulFurnitureManager), typeof(VuforiaLoadThread));
            Set(ar.GetComponent<UsefulFurnitureManager>(), "m_pMeasurePlane", Node("m_pMeasurePlane", ar.transform, typeof(ResizeRectangle2)));
        }

        /// <summary>The VR scene: LoadVR loads the house it was given.</summary>
        static void InitVRScene()
        {
            Node("LoadVR", null, typeof(LoadVR));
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
