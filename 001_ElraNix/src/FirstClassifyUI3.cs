/*
 * Represents one header item for AreaClassifyUI3: it shows a category icon and name, and on click
 * passes its stored index to AreaClassifyUI3.instance.OpenSecondClassifyUI to toggle the matching
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Galbevel.Data;
using Galbevel.Common;
public class FirstClassifyUI3:MonoBehaviour
{
    [SerializeField]
    private Image mImage;
    [SerializeField]
    private Text mText;
    [SerializeField]
    private SecondClassifyItemList3 mSecondClassifyItemList3;
    [SerializeField]
    private int mIndex = -1;
    //是否处于显示第二层picker状态（文本显示状态）.
    private bool isDisplaySecondClassifyUI;
    private void Awake()
    {
        mText.gameObject.SetActive(false);
        mImage.sprite = null;
    }
    /// <summary>
    /// Each call adds one more click listener to the button. The lambda reads mIndex at click time.
    /// </summary>
    public void SetClassifyInfo(Galbevel.Data.FirstCategory _cate, int _index)
    {
        //设置image.
        mImage.gameObject.SetActive(true);
        SetImage(mImage, _cate.img_url);
        mText.text = _cate.name;
        mText.gameObject.SetActive(true);
        mIndex = _index;

        gameObject.GetComponent<Button>().onClick.AddListener(() => {
            AreaClassifyUI3.instance.OpenSecondClassifyUI(mIndex);
        });
    }
    /// <summary>
    /// Reuses the image's ImageLoader, adding one on first use, and loads from the URL that
    /// StaticFunctionList builds from the icon path.
    /// </summary>
    private void SetImage(Image _image, string _icon_url)
    {
        ImageLoader tempScript = _image.gameObject.GetComponent<ImageLoader>();
        if (tempScript == null)
        {
            tempScript = _image.gameObject.AddComponent<ImageLoader>();
        }
        tempScript.loadImage(StaticFunctionList.GetImageUrl(_icon_url));
    }
}
