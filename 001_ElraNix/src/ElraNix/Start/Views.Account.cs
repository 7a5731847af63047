/*
 * Registers the message box and the mask dialog as prefab builders under their UI paths, and
 * builds the message box: the dialog root, a RectTransform child set as m_pRect, and a Text under
 * that child set as m_pShowMsg, both written into UIMessageShowDialog's fields by name.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ElraNix.Start
{
    public static partial class Views
    {
        static partial void RegisterAccount()
        {
            Resources.RegisterPrefab("UI/MessageShowDialog", MessageShowDialog);
            Resources.RegisterPrefab("UI/Mask_Canvas", () => Dialog<UIMaskDialog>("Mask_Canvas"));
        }

        /// <summary>The short message box: its text and the background fitted around it.</summary>
        static GameObject MessageShowDialog()
        {
            var dialog = Dialog<UIMessageShowDialog>("MessageShowDialog");
            var rect = Node("m_pRect", dialog.transform, typeof(RectTransform)).GetComponent<RectTransform>();
            Set(dialog.GetComponent<UIMessageShowDialog>(), "m_pRect", rect);
            // The Text is parented under m_pRect, not the dialog, so it sits inside the background
            // fitted around it.
            Set(dialog.GetComponent<UIMessageShowDialog>(), "m_pShowMsg", Node("m_pShowMsg", rect, typeof(RectTransform)).AddComponent<Text>());
            return dialog;
        }

        /// <summary>A text under parent, hidden until the code shows it.</summary>
        static Text Prompt(string name, Transform parent, string text)
        {
            var prompt = Node(name, parent, typeof(RectTransform)).AddComponent<Text>();
            prompt.text = text;
            // Starts inactive, so the text only shows once the caller activates its GameObject.
            prompt.gameObject.SetActive(false);
            return prompt;
        }
    }
}
