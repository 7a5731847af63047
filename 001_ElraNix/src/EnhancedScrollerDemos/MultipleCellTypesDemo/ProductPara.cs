/*
 * Holds the fields describing one catalogue entry, furniture or a picture, for list cells:
 * identity, icon and banner URLs, brand, sizes, store contacts, like counts and view timestamps.
 * The type defaults to Furniture, and the constructors set only the display name and, in the brand
 * form, the ID and brand. importPictureData turns an entry into a Picture entry by taking its ID
 * and icon from a PicturePara and keeping that object.
 */
using System;
using UnityEngine;
namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
    public class ProductPara
    {
        public enum ParaType
        {
            Furniture,
            Picture
        }

        public PicturePara picturePara = null;

        public string product_id;
        public string product_name;
        public string icon_url;
        public string productbannerImage;
        public string icon_name;

        public string brand_icon_name;
        public string brand_icon_url;
        public string brand;
        public DateTime add_favorite_time;
        public bool isOutOfStock = false;
        public string status;

        public string product_type;
        public string product_material;
        public int product_width;
        public int product_length;
        public int product_height;
        public string product_description;

        public string store_phone;
        public string store_mobile;
        public string seller;
        public string storeAddress;
        public ParaType type = ParaType.Furniture;

        public int likeNum = 0;
        public int customer_like = 0;
        public bool hasRealView = false;
        public bool isRealViewReady = false;
        public DateTime last_visit_time = DateTime.MinValue;
        public DateTime pre_refresh_time = DateTime.MinValue;
        public string unique_model_name;

        public ProductPara()
        {
            this.product_name = "我的家具";
            this.type = ParaType.Furniture;

        }
        public ProductPara(int test_num)
        {
            this.product_name = "我的家具" + test_num;
        }
        /// <summary>
        /// The ID is the display name, so ("A", "Sofa") gives both product_name and product_id
        /// "A-Sofa", and two entries with the same brand and product share an ID.
        /// </summary>
        public ProductPara(string _brand, string _product)
        {
            this.product_name = _brand + "-" + _product;
            product_id = this.product_name;
            this.brand = _brand;

        }
        /// <summary>
        /// A null _picture throws on the pictureId read, after type has already been switched to
        /// Picture.
        /// </summary>
        public void importPictureData(PicturePara _picture)
        {
            this.type = ParaType.Picture;
            product_id = _picture.pictureId;
            isRealViewReady = true;
            picturePara = _picture;
            // Only a null pictureIcon falls back to pictureUrl.
            if (_picture.pictureIcon != null)
            {
                this.icon_url = _picture.pictureIcon;
            }
            else
            {
                this.icon_url = _picture.pictureUrl;
            }
            Debug.Log("importPicturePara, icon_url is " + icon_url);
        }

    }
}
