/*
 * Holds the widgets of a product detail screen along with a local storage path and a texture for
 * subclasses. Start makes sure the persistent data directory exists and keeps its path.
 * clearThisInterface puts a placeholder into every text and removes the icon sprite, so the next
 * item's data starts from a blank screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class BaseDetail : MonoBehaviour
{
    public UIStateEnum mPreUi;
    public Image icon_Image;
    public Text product_Name;                                 //商品名称
    public Text storeAddres;                                  //店铺地址
    public Text Seller;                                      //店铺名字(卖家)
    public Text product_Type;                                 //商品类型
    public Text product_Material;                             //商品材质 
    public Text product_Size;                                 //商品尺寸
    public Text product_Description;                          //商品描述
    public Text store_phone_text;                               //表示商家电话
    public Text store_mobile_text;                               //表示商家手机
    public Text likeNum;

    public Button back_Btn;                             //返回按钮
    public Button addFavorityBtn;                           //添加收藏
    public Button seeBtn;                           //查看原商品
    public bool is_icon_image_downloaded = false;

    /// <summary>
    /// Set by Start. A subclass that overrides Start must call base.Start(), or path stays null.
    /// </summary>
    protected string path;
    protected Texture2D tex;



    public Button store_phone_btn;               //拨打电话
    public Button store_mobile_btn;              //发送短信 

    protected virtual void Start()
    {
        path = StaticFunction.GetPersistentDataPath();
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }

    public virtual void clearThisInterface() 
    {
        // Every text field gets the same placeholder, so a field that the next load does not fill
        // still shows a dash pair instead of the previous item's value.
        string s = "- -";
        Seller.text = s;
        product_Name.text = s;
        storeAddres.text = s;
        likeNum.text = s;
        product_Type.text = s;
        product_Material.text = s;
        product_Size.text = s;
        product_Description.text = s;
        store_mobile_text.text = s;
        store_phone_text.text = s;
        icon_Image.sprite = null;
    }
}
