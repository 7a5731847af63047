/*
 * Holds a store's contact numbers, seller identity, icon and banner URLs, and the icon's download
 * state, which starts at NotStart.
 */
using UnityEngine;

/// <summary>
/// 用于存储店铺的一些信息（显示的时候需要一些数据进行初始化）
/// </summary>
public class StorePara{

	public string store_phone;//店铺电话
	public string store_mobile;//店铺手机号
	public string sellerId;
	public string sellerName;
	public string seller_icon_url;
	public string storeBanner;
	public string seller_describe;

	public DownloadState icon_download_state=DownloadState.NotStart;

	public StorePara ()
	{
	}
}
