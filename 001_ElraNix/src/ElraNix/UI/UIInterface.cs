using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using ElraNix.Data;

namespace ElraNix.UI
{
    public abstract class UIInterface : MonoBehaviour
    {
        public abstract void SetUIData(UIData _data);

        public static IEnumerator LoadImage(Image img, string path)
        {
            WWW www = new WWW("file://" + path);
            yield return www;
            if (www == null)
            {
                Debug.LogError("error:加载本地图片失败:" + path);
            }
            else if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("error: " + www.error);
            }
            else
            {
                Texture2D texture = www.texture;

                // The sprite covers the whole texture, with its pivot at the centre.
                Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                img.sprite = sprite;
            }
        }

        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
