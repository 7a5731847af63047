using UnityEngine;
using System;

namespace EnhancedScrollerDemos.MultipleCellTypesDemo
{
	/// <summary>
	/// 用于存储产品（与数据库相对应）的一些信息
	/// </summary>
	public class PicturePara
	{
		public string seller;//卖店铺名字
		public string store_phone;//店铺电话
		public string store_mobile;//店铺手机号
		public string pictureName;//产品名字
		public string pictureId;//产品编号
		public string storeAddress;
		public string picture_type,picture_material,shape;


		/// <summary>
		/// Used as the X and Y local scale of the picture mesh when projecting.
		/// </summary>
		public float pictureWidth,pictureHeight;
		public bool hasPictureFrame;
		public string description;//产品描述
		public string pictureUrl;//产品图片链接地址
		public string pictureIcon;//产品缩略图
		public string picturebannerImage;//画框场景图
		/// <summary>
		/// 产品-分类-图标 名称
		/// </summary>
		public string icon_name;
		public string style;//产品风格
		public int favorite;//产品喜欢数

		/// <summary>
		/// 产品销售状态，默认为false
		/// </summary>
		public bool isOutOfStock;//产品是否断货 


		//更新产品相关字段
		/// <summary>
		/// 自定义服务器 create pictures 表相关字段
		/// </summary>
		public string status;//作品 状态 字段

		/// <summary>
		/// 客户喜欢此SKU的浏览量
		/// </summary>
		public int customer_like=0;
		/// <summary>
		/// 最后浏览时间
		/// </summary>
		public DateTime last_visit_time=DateTime.MinValue;//最后浏览时间
		/// <summary>
		/// 最后收藏时间，用于排序
		/// </summary>
		public DateTime add_favorite_time;//收藏时间
		/// <summary>
		/// 刷新时间起点
		/// </summary>
		public DateTime pre_refresh_time=DateTime.MinValue;//刷新时间起点

		//添加的画框图片代码，视觉性能优化要求
		public string pictureFrameCode;//画框图片代码,一般来说（不含+ wh etc）等于shape
		//添加的画框图片地址，视觉性能优化要求
		public string pictureFrameUrl;//添加的画框图片地址，视觉性能优化要求
		/// <summary>
		/// Frame sizes scale the frame mesh and also set the box collider, so the collider follows
		/// the frame and not the picture.
		/// </summary>
		public float frameWidth;
		public float frameHeight;

		/// <summary>
		/// Every field keeps its default: null strings, zero sizes and counts, and false for the
		/// flags.
		/// </summary>
		public PicturePara ()
		{

		}

		/// <summary>
		/// Only pictureName is set; the argument is ignored and all other fields keep their
		/// defaults.
		/// </summary>
		public PicturePara (int test_num)
		{
			pictureName="我的壁画";
		}
	}
}
