using System.Collections.Generic;
using Galbevel.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vuforia;

namespace ElraNix.Start
{
    /// <summary>
    /// AR in the shop: ARUI on ui_root beside MainUI switches the portrait canvas and the landscape
    /// Horizontal_Mesaure_UI (ARInterface with its buttons, the icon bar, the rotate buttons, the
    /// size text and the masks); the AR root is the prefab AR that GalbevelUIManager loads (camera,
    /// image target with the models, the managers, the measure plane and the cube of products
    /// without a model); and the prefabs the AR screen loads.
    /// </summary>
    public static partial class Views
    {
        static void RegisterAR()
        {
            Resources.RegisterPrefab("Prefabs/" + PelteVio.PathConst.arCamera, ARRoot);
            Resources.RegisterPrefab("Prefabs/" + PelteVio.PathConst.InputBoxsizeUI, InputBoxSizeUI);
            Resources.RegisterPrefab("Prefabs/" + PelteVio.PathConst.WrongNotices, () => Node(PelteVio.PathConst.WrongNotices, null, typeof(RectTransform), typeof(WrongCodeNotices)));
            Resources.RegisterPrefab("Prefabs/" + PelteVio.PathConst.ShareImageUI, () => Node(PelteVio.PathConst.ShareImageUI, null, typeof(RectTransform), typeof(ShareUI)));
            Resources.RegisterPrefab("Prefabs/wallFrame", WallFrame);
        }

        /// <summary>The shop's AR (scene Loading): the landscape UI on the horizontal canvas, the AR root, and ARUI switching them with the portrait canvas.</summary>
        static void AR(MainUI main)
        {
            RegisterAR();
            var manager = main.GetComponent<UIManager>();
            var ar = PelteVio.GalbevelUIManager.Instance.DataObj;
            // as the shell's AR screen: portrait again when it goes (back to scene start)
            var landscape = ARScreen(manager.m_pHorizontalCanvas.transform, ar);
            landscape.gameObject.AddComponent<GalbevelScreenOrientation>();
            manager.m_pHorizontalCanvas.SetActive(true);
            ar.SetActive(false);
            var arui = Add<ARUI>("ARUI", manager.m_pVerticalCanvas.transform.parent);
            arui.verticalCanvas = manager.m_pVerticalCanvas;
            arui.horizontalCanvas = landscape.gameObject;
            arui.ar = ar;
            Set(main, "Horizontal_Measure_UI", landscape.gameObject);
            Set(main, "wallFrame_Go", Prefab("Prefabs/wallFrame"));
            // the selection bar whose lists AR reads (its place is the favourites screen)
            Node("SelectedCellManager", manager.m_pVerticalCanvas.transform, typeof(RectTransform), typeof(DG.Tweening.DOTweenAnimation), typeof(EnhancedScrollerDemos.MultipleCellTypesDemo.SelectedCellManager));
        }

        /// <summary>Horizontal_Mesaure_UI: ARInterface, the icon bar, the size text, the rotate buttons (ModelControl5), the masks.</summary>
        static ARInterface ARScreen(Transform canvas, GameObject ar)
        {
            var ui = Node(PelteVio.PathConst.Horizontal_UI, canvas, typeof(RectTransform), typeof(ARInterface), typeof(TrackingMask)).GetComponent<ARInterface>();
            Set(ui, "m_pAR", ar);
            var bar = Node("left_funiture_icons", ui.transform, typeof(RectTransform)).AddComponent<FurnitureIconList>();
            ui.left_funiture_icons = bar.gameObject;
            bar.furniture_icons = new List<FurnitureIcon>();
            for (int i = 0; i < 5; i++)
            {
                var icon = Node("FurnitureIcon" + i, bar.transform, typeof(RectTransform), typeof(Image), typeof(Button)).AddComponent<FurnitureIcon>();
                icon.image = icon.GetComponent<Image>();
                bar.furniture_icons.Add(icon);
            }
            var size = Node("measure_info_interface", ui.transform, typeof(RectTransform)).AddComponent<FurnitureSize>();
            ui.measure_info_interface = size.gameObject;
            size.gameObject.SetActive(false);
            Field<Button>(ui, "New_size_mask", ui.transform).gameObject.SetActive(false);
            Field<Button>(ui, "New_model_mask", ui.transform).gameObject.SetActive(false);
            Node("ARLoadingMask", ui.transform, typeof(RectTransform), typeof(DestroyOnARInit));

            var control = Node("ModelControl", ui.transform, typeof(AudioSource)).AddComponent<ModelControl5>();
            control.controlRotateUi = Node("controlRotateUi", ui.transform, typeof(RectTransform));
            control.leftBtn = Add<Button>("leftBtn", control.controlRotateUi.transform);
            control.rightBtn = Add<Button>("rightBtn", control.controlRotateUi.transform);
            control.left_Btn_EventTrigger = Press(control.leftBtn, control.LeftPressRotateModel, control.LeftUpRotateModel);
            control.right_Btn_EventTrigger = Press(control.rightBtn, control.RightPressRotateModel, control.RightUpRotateModel);
            control.controlRotateUi.SetActive(false);

            // the delete button, shown while a model is dragged: a model dropped on it is removed
            var recycle = Node("recycle_btn_ui", ui.transform, typeof(RectTransform), typeof(Image));
            recycle.AddComponent<DG.Tweening.DOTweenAnimation>().id = "localmove";
            recycle.AddComponent<DG.Tweening.DOTweenAnimation>().id = "deletescale";
            recycle.AddComponent<OnHover>().objs = new List<GameObject> { recycle };
            ui.gameObject.AddComponent<UIManagement>().ui_list = new List<GameObject> { recycle };
            recycle.SetActive(false);
            return ui;
        }

        /// <summary>A rotate button's trigger: pressed and released (the scene's persistent listeners).</summary>
        static EventTrigger Press(Button button, UnityAction down, UnityAction up)
        {
            var trigger = button.gameObject.AddComponent<EventTrigger>();
            foreach (var (id, action) in new[] { (EventTriggerType.PointerDown, down), (EventTriggerType.PointerUp, up) })
            {
                var entry = new EventTrigger.Entry { eventID = id };
                entry.callback.AddListener(data => action());
                trigger.triggers.Add(entry);
            }
            return trigger;
        }

        /// <summary>Prefab AR: the camera looking down at the floor, the image target holding the models, the managers, the measure plane and the virtual box.</summary>
        static GameObject ARRoot()
        {
            var ar = Node(PelteVio.PathConst.arCamera, null);
            var camera = Node("ARCamera", ar.transform, typeof(Camera), typeof(VuforiaBehaviour), typeof(CameraFocus));
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 1500, -1500);
            camera.transform.eulerAngles = new Vector3(45, 0, 0);
            var target = Node(PelteVio.PathConst.ImageTarget, ar.transform, typeof(ImageTargetBehaviour));
            Set(target.GetComponent<ImageTargetBehaviour>(), "mTrackableName", PelteVio.PathConst.ImageTarget);
            var models = Node("ModelList", target.transform);
            Set(target.AddComponent<DefaultTrackableEventHandler>(), "m_pModelList", models);

            var useful = Node("ARManager", ar.transform, typeof(ModelManager5), typeof(FurnitureController5), typeof(ARContent), typeof(DynamicDataSetLoader)).AddComponent<UsefulFurnitureManager>();
            useful.m_pParent = models;
            useful.m_pMeasurePlane = Node("m_pMeasurePlane", ar.transform, typeof(ResizeRectangle2));
            useful.m_pVirtualGrandParent = Node("m_pVirtualGrandParent", models.transform);
            useful.m_pVirtualParentObject = Node("m_pVirtualParentObject", useful.m_pVirtualGrandParent.transform);
            useful.m_pVirtualSizeObject = Node("m_pVirtualSizeObject", useful.m_pVirtualParentObject.transform, typeof(ResizeRectangle2));
            useful.m_pVirutalModelObject = Node("Cube", useful.m_pVirtualParentObject.transform, typeof(MeshRenderer), typeof(BoxCollider));
            useful.m_pVirtualSizeObject.GetComponent<ResizeRectangle2>().parent_transform = useful.m_pVirtualParentObject.transform;
            var sub = useful.m_pVirtualParentObject.AddComponent<SubInstanceInfo>();
            sub.parent_obj = useful.m_pVirtualParentObject;
            sub.model = useful.m_pVirutalModelObject;
            sub.size_obj = useful.m_pVirtualSizeObject;
            useful.m_pVirtualParentObject.SetActive(false);
            return ar;
        }

        /// <summary>The size box of measuring: each size button is typed into, and its Text (which the script reads) shows what was typed.</summary>
        static GameObject InputBoxSizeUI()
        {
            var box = Node(PelteVio.PathConst.InputBoxsizeUI, null, typeof(RectTransform)).AddComponent<InputBoxSizeUI>();
            foreach (var (button, text) in new[] { ("m_pLengthButton", "m_pInputLengthText"), ("m_pWidthButton", "m_pInputWidthText"), ("m_pHeightButton", "m_pInputHeightText") })
            {
                var field = Add<InputField>(button, box.transform);
                var shown = Field<Text>(box, text, field.transform);
                // a listener on the Text itself, so the prefab's copies write into their own Text
                field.onEndEdit.AddListener((UnityAction<string>)System.Delegate.CreateDelegate(typeof(UnityAction<string>), shown, typeof(Text).GetProperty("text").GetSetMethod()));
                Set(box, button, field.gameObject.AddComponent<Button>());
            }
            return box.gameObject;
        }

        /// <summary>The wall frame (MainUI.wallFrame_Go) that pictures are hung in: the frame and the picture take the images.</summary>
        static GameObject WallFrame()
        {
            var mural = Node("wallFrame", null, typeof(BoxCollider)).AddComponent<CreatMural>();
            mural.frame_go = Node("frame_go", mural.transform, typeof(MeshRenderer));
            mural.mural_go = Node("mural_go", mural.transform, typeof(MeshRenderer));
            return mural.gameObject;
        }
    }
}
