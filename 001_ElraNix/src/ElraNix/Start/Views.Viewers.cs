using ElraNix.Pack;
using ElraNix.UI;
using FrameWork.UI.Component;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ElraNix.Start
{
    /// <summary>
    /// The house viewers: the loading and network dialogs, the 3D view (ViewManager, kept from scene to
    /// scene), the parts of the house scene that comes in a bundle, and scene Effect.
    /// </summary>
    public static partial class Views
    {
        static void RegisterViewers()
        {
            SceneManager.RegisterScene("Effect", EffectScene);
            Resources.RegisterPrefab("Prefabs/Loading_Canvas", LoadingDialog);
            Resources.RegisterPrefab("UI/NetLink_Canvas", () => Dialog<UINetLinkDialog>("NetLink_Canvas"));
            Resources.RegisterPrefab("Prefabs/UIEffectList_Button", () => Cell<UIEffectList_Button>("UIEffectList_Button", "Click_SetEffectMain"));
            Resources.RegisterPrefab("Prefabs/UIPanoramaList_Button", () => Cell<UIPanoramaList_Button>("UIPanoramaList_Button", "Click_SetPanoramaMain_Button"));
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                // the downloader, the favourites, the Mojing rig and the 3D view: made with the first scene, kept from then on
                if (!ViewManager.instance)
                {
                    Object.DontDestroyOnLoad(Node("DownFile", null, typeof(DownFile), typeof(SCollection)));
                    var mojing = Node("MojingSDK", null, typeof(Mojing), typeof(Camera));
                    Object.DontDestroyOnLoad(mojing);
                    mojing.SetActive(false);
                    Engine.Build(ViewManagerView, false);
                }
                // the scene that came in a house bundle: its products are placed
                if (SceneManager.BundleScenes.Contains(scene.name)) Node("PreSceneManager", null, typeof(PreSceneManager));
            };
        }

        static GameObject LoadingDialog()
        {
            var dialog = Dialog<UILoadingDialog>("Loading_Canvas", "CancelDownload");
            Set(dialog.GetComponent<UILoadingDialog>(), "m_pCloseCom", dialog.AddComponent<UCCloseSelf>());
            Set(dialog.GetComponent<UILoadingDialog>(), "cancelDownload_btn", dialog.transform.Find("CancelDownload").gameObject);
            // the cancel button is LoadVR's (scene InitVR shows it); a load from the lists is cancelled by a tap on the dialog
            dialog.transform.Find("CancelDownload").gameObject.SetActive(false);
            return dialog;
        }

        static Button Button(Transform parent, string name, UnityEngine.Events.UnityAction call)
        {
            var button = Add<Button>(name, parent);
            button.onClick.AddListener(call);
            return button;
        }

        static Toggle Favour(Transform parent, UnityEngine.Events.UnityAction changed)
        {
            var toggle = Add<Toggle>("m_pCollection", parent);
            toggle.onValueChanged.AddListener(on => changed());
            return toggle;
        }

        /// <summary>The 3D view: the common rig with its UI and walking character, the VR rig, the VR panel.</summary>
        static GameObject ViewManagerView()
        {
            var root = Node("ViewManager", null);
            var view = root.AddComponent<ViewManager>();
            var comm = Node("m_pComm", root.transform);
            var ui = comm.AddComponent<UI3DViewManager>();
            Button(comm.transform, "Click_Back_Button", view.Click_Back_Button);
            Set(ui, "m_pEffect", Button(comm.transform, "Click_Effect_Button", view.Click_Effect_Button).gameObject);
            Set(ui, "m_pPanorama", Button(comm.transform, "Click_Panorama_Button", view.Click_Panorama_Button).gameObject);
            Button(comm.transform, "Click_VR_Button", view.Click_VR_Button);
            Set(ui, "m_pCollection", Favour(comm.transform, ui.ChangedCollection));
            var first = Node("m_pFirstPostion", comm.transform, typeof(CharacterController));
            first.AddComponent<FirstCharacterController>().m_pCharacterController = first.GetComponent<CharacterController>();
            var vr = Node("m_pVR", root.transform, typeof(MojingVR));
            var panel = Node("m_pGotoVRPanel", root.transform);
            Button(panel.transform, "Click_GotoVR_Button", view.Click_GotoVR_Button);
            panel.SetActive(false);
            Set(view, "m_pComm", comm);
            Set(view, "m_pVR", vr);
            Set(view, "m_pFirstPostion", first);
            Set(view, "m_pVRFirstPostion", Node("m_pVRFirstPostion", vr.transform));
            Set(view, "m_pGotoVRPanel", panel);
            return root;
        }

        // ---- scene Effect: the effect pictures and the panorama of the chosen house ----

        static void EffectScene()
        {
            var canvas = Canvas("Canvas");
            var manager = canvas.AddComponent<SceneManager_Effect>();
            var effect = Add<UIEffect>("UIEffect", canvas.transform);
            var panorama = Add<UIPanorama>("UIPanorama", canvas.transform);
            Buttons(effect, "Click_Back_Button", "Click_MorePhoto_Button", "Click_VR_Button");
            Set(effect, "m_pPanorama", Button(effect.transform, "Click_Panorama_Button", effect.Click_Panorama_Button).gameObject);
            Set(effect, "m_pCollection", Favour(effect.transform, effect.ChangedCollection));
            Set(effect, "m_pPreEffectListButton", Prefab("Prefabs/UIEffectList_Button"));
            Set(effect, "m_pPanorams", panorama);
            Buttons(panorama, "Click_Back_Button", "Click_MorePhoto_Button", "Click_VR_Button");
            Set(panorama, "m_pEffect", Button(panorama.transform, "Click_Effect_Button", panorama.Click_Effect_Button).gameObject);
            Set(panorama, "m_pCollection", Favour(panorama.transform, panorama.ChangedCollection));
            Set(panorama, "m_pPreEffectListButton", Prefab("Prefabs/UIPanoramaList_Button"));
            Set(panorama, "m_pEffectPanel", effect);
            Set(panorama, "m_pSphereRenderer", Node("Sphere", null, typeof(MeshRenderer)).GetComponent<MeshRenderer>());
            Set(manager, "m_pEffect", effect);
            Set(manager, "m_pPanorama", panorama);
            effect.gameObject.SetActive(false);
            panorama.gameObject.SetActive(false);
        }
    }
}
