/*
 * Plain data holder for one furniture-suit item; the three-argument constructor fills the name,
 * description and icon URL and leaves the other fields null.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;

public class FurnitureSuitPara
{
    public string productCode;

    public string productName;

    public string productDescribe;

    public string productIcon_url;

    public string productAddress;

    public string productPhone;

    public string productMobile;

    public string productSeller;

    public FurnitureSuitPara(string _productName, string _productDescribe, string _productIcon_url)
    {

        productName = _productName;
        productDescribe = _productDescribe;
        productIcon_url = _productIcon_url;

    }
    public FurnitureSuitPara() { }
}
