/*
 * Fetches remote images with BestHTTP and puts them onto UI cells as sprites. Each DownloadImages
 * overload reads a URL from its target's data, returns early when the data or URL is missing, tags
 * the request with the target and sends it, and a matching callback runs when the request ends. On
 * success a callback decodes the bytes into a new texture; every per-cell callback also requires
 * the target to still point at the requested URL, so a late response cannot overwrite newer
 * content. All overloads share one flag that the download calls set to true and each successful
 * response ANDs with its cache state.
 */
using UnityEngine;
using BestHTTP;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using EnhancedScrollerDemos.MultipleCellTypesDemo;

public class TextureLoad : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, so the most recently awoken TextureLoad is the one other code reaches.
    /// </summary>
    public static TextureLoad instance;

    /// <summary>
    /// True when all downloaded texture(s) are loaded from the local cache
    /// </summary>
    bool allDownloadedFromLocalCache;

    Dictionary<String, int> image_download_state_dict;

    /// <summary>
    /// Folder that saveImageToLocal writes into; the image name and .jpg are appended to it
    /// directly.
    /// </summary>
    string path;
    void OnEnable()
    {                  
        // Refreshed on each enable, and the folder is created if absent so later writes under it
        // do not fail on a missing directory.
        path = StaticFunction.GetPersistentDataPath();

        //data/data/Android/Files
        if(!Directory.Exists(path))
            Directory.CreateDirectory(path);  
    }
    void Awake()
    {
        // Awake also raises BestHTTP's per-server connection limit to 10, a global setting for
        // every request in the app, so many icons from one host can be fetched at once.
        instance = this;
        
        // Set the maximum number of connection per server
        HTTPManager.MaxConnectionPerServer = 10;
        image_download_state_dict = new Dictionary<String, int>();
    }
    public Texture2D DownloadImages(string image_url,int length,int width)
    {        
        // The texture is returned immediately, before the request completes; the request carries
        // the same texture as its tag.
        Texture2D texture = new Texture2D(length, length);

        allDownloadedFromLocalCache = true;
        // There is no check first, so new Uri throws when image_url is null or not a valid
        // absolute URI.
        var request = new HTTPRequest(new Uri(image_url), ImageDownloaded);
        request.Tag = texture;
        // With DisableCache false, BestHTTP may answer from its local cache, which
        // resp.IsFromCache later reports.
        request.DisableCache = false;                    
        request.Send();
        return texture;
    }
    public void DownloadHotBanner(HotBannerView _index, string _url)
    {
        // Only null is rejected here; an empty string reaches new Uri and throws.
        if(_url == null)
        {
            Debug.Log(" DownloadHotBanner(HotBannerView _index, string _url), url is null!");
            return;
        }
        this.allDownloadedFromLocalCache = true;
        HTTPRequest request = new HTTPRequest(new Uri(_url), onHotBannerImageDownload);

        request.Tag = _index;

        request.DisableCache = false;

        request.Send();
    }

    void onHotBannerImageDownload(HTTPRequest req, HTTPResponse resp)
    {
        switch (req.State)
        {
            case HTTPRequestStates.Finished:
                if (resp.IsSuccess)
                {
                    // The tag is the banner view passed to DownloadHotBanner; no URL comparison is
                    // made, so whatever response arrives is shown.
                    HotBannerView _index = req.Tag as HotBannerView;

                    // The 0 by 0 size is a placeholder; LoadImage resizes the texture to the
                    // decoded image's dimensions.
                    Texture2D texture = new Texture2D(0, 0);
                    texture.LoadImage(resp.Data);

                    _index.SetImage(texture);

                    // Only successful responses touch the flag; a single network response makes it
                    // false until the next download call sets it back to true.
                    allDownloadedFromLocalCache &= resp.IsFromCache;

                }
                else
                {
                    
                }
                break;

            // The request couldn't be finished due to an error.
            case HTTPRequestStates.Error:
                break;

            // The request is aborted
            case HTTPRequestStates.Aborted:
                break;

            // Connecting to the server is timed out.
            case HTTPRequestStates.ConnectionTimedOut:
                break;

            // The request didn't finished in the given time.
            case HTTPRequestStates.TimedOut:
                break;
        }
    }

    public void DownloadImages(CellProduct _index)
    {
        ProductPara _para = _index.getProductPara();
        if (_para == null) 
        {
            return;
        }

        // The flag is set after the data check but before the URL check, so a cell with an empty
        // icon_url still sets it without sending anything.
        this.allDownloadedFromLocalCache = true;

        string _url = _para.icon_url;
        // Null and empty URLs are both skipped without a log.
        if (_url != null && !_url.Equals(""))
        {

            var request = new HTTPRequest(new Uri(_url), onImageDownloadedwithCellProduct);

            request.Tag = _index;

            request.Send();
        }
    }
    
    public void DownloadImage(CellProductSearch _cellsearch)
    {
        Debug.Log("DownloadImage(cellproductsearch)");
        ProductPara _para = _cellsearch.getProductPara();
        if (_para == null)
        {
            Debug.Log("DownloadImage(cellproductsearch), para is null!");
            return;
        }

        // Unlike the other cell overloads, this one logs both the missing-data case and the
        // empty-URL case.
        allDownloadedFromLocalCache = true;

        string _url = _para.icon_url;
        if (_url != null && !_url.Equals(""))
        {
            var request = new HTTPRequest(new Uri(_url), onImageDownloadedwithProductSearch);

            request.Tag = _cellsearch;

            request.Send();
        }
        else
        {
            Debug.Log("para.icon_url : " + _para.icon_url);
        }
    }
    private Boolean saveImageToLocal(string _download_url, string _current_url, String _image_name, byte[] _texture_data)
    {
        Boolean _result = false;
        if (_download_url.Equals(_current_url))
        {
            Debug.Log("EQUAL current Product Image URL " + _current_url);
            Debug.Log("EQUAL download Product:URL " + _download_url);

            //---save image to disk !
            File.WriteAllBytes(path + _image_name + ".jpg", _texture_data);
            _result = true;
        }
        else
        {
            Debug.Log("NOT EQUAL current Product Image URL " + _current_url);
            Debug.Log("NOT EQUAL download Product:URL " + _download_url);
            _result = false;
        }
        return _result;
    }

    void onImageDownloadedwithProductSearch(HTTPRequest req, HTTPResponse resp)
    {
        Debug.Log("onImageDownloadedwithProductSearch");
        // Cast before the switch because the failure branches also need the cell to record the
        // error.
        CellProductSearch _cellsearch = req.Tag as CellProductSearch;
        switch (req.State)
        {
            // The request finished without any problem.
            case HTTPRequestStates.Finished:
                Debug.Log("HTTPRequestStates.Finished:");
                if (resp.IsSuccess)
                {
                    // The cell may have been given other product data while the request was
                    // pending; comparing its current icon_url with the requested URI drops a stale
                    // image instead of showing it in the wrong cell.
                    if (req.Uri.OriginalString.Equals(_cellsearch.productData.para.icon_url))
                    {

                        Texture2D texture = new Texture2D(0, 0);

                        texture.LoadImage(resp.Data);
                        Debug.Log("Load Image inside onImageDownloadedwithProductSearch!!!!set Product: " + _cellsearch.productData.para.product_name);

                        // The sprite covers the whole texture with its pivot at the bottom-left
                        // corner (0,0).
                        _cellsearch.product_icon_image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
                    }
                    else
                    {
                        Debug.Log("req.Uri.toString(): " + req.Uri.ToString() + " ,icon_url: " + _cellsearch.productData.para.icon_url);
                    }

                    // Updated even when the image was dropped as stale, since the response itself
                    // still succeeded.
                    allDownloadedFromLocalCache &= resp.IsFromCache;
                }
                else
                {
                    Debug.LogWarning(string.Format("Request finished Successfully, but the server sent an error. Status Code: {0}-{1} Message: {2}",
                                                    resp.StatusCode,
                                                    resp.Message,
                                                    resp.DataAsText));
                    // Only failure paths set icon_load_state here; a successful load leaves it as
                    // it was.
                    _cellsearch.icon_load_state = DownloadState.DownloadError;
                }
                break;

            // The request couldn't be finished due to an error.
            case HTTPRequestStates.Error:
                _cellsearch.icon_load_state = DownloadState.DownloadError;
                break;

            // The request is aborted
            case HTTPRequestStates.Aborted:
                _cellsearch.icon_load_state = DownloadState.DownloadError;
                break;

            // Connecting to the server is timed out.
            case HTTPRequestStates.ConnectionTimedOut:
                _cellsearch.icon_load_state = DownloadState.DownloadError;
                break;

            // The request didn't finished in the given time.
            case HTTPRequestStates.TimedOut:
                _cellsearch.icon_load_state = DownloadState.DownloadError;
                break;
        }
    }
    public void DownloadImages(CellPicture _index)
    {
        PicturePara _para = _index.getPicturePara();
        if (_para == null)
        {
            return;
        }

        this.allDownloadedFromLocalCache = true;

        string _url;
        // pictureIcon wins whenever it is non-null, even if empty: with pictureIcon "" and
        // pictureUrl set, _url becomes "" and no request is sent.
        if (_para.pictureIcon != null)
        {
            _url = _para.pictureIcon;
        }
        else
        {
            _url = _para.pictureUrl;
        }
        if (_url != null && !_url.Equals(""))
        {

            var request = new HTTPRequest(new Uri(_url), onImageDownloadedwithCellPicture);

            request.Tag = _index;

            request.Send();
        }
    }
    public void DownloadImages(CellViewBrand _index)
    {
        BrandData _para = _index.brandData;
        if (_para == null)
        {
            return;
        }

        this.allDownloadedFromLocalCache = true;
        string _url = _para.brand_icon_url;
        if (_url != null && !_url.Equals(""))
        {
            // The brand request uses the brand icon URL and is matched back by
            // onImageDownloadedwithCellBrand.
            var request = new HTTPRequest(new Uri(_url), onImageDownloadedwithCellBrand);
            request.Tag = _index;
            request.Send();
        }
    }
    
    public Texture2D DownloadImagesDirectly(string _url, int _width, int _height)
    {
        // Sized _width by _height and returned before the request completes; the request carries
        // the same texture as its tag and its result goes to ImageDownloaded.
        Texture2D texture = new Texture2D(_width, _height);

        this.allDownloadedFromLocalCache = true;
        var request = new HTTPRequest(new Uri(_url), this.ImageDownloaded);
        request.Tag = texture;

        request.Send();
        return texture;

    }
    void onImageDownloadedwithCellBrand(HTTPRequest req, HTTPResponse resp)
    {
        switch (req.State)
        {
           
            case HTTPRequestStates.Finished:
                
                if (resp.IsSuccess)
                {                   
                    CellViewBrand _index = req.Tag as CellViewBrand;                 
                    // Compared against the cell's current brand data, so a response for a brand
                    // the cell no longer shows is ignored.
                    if (req.Uri.OriginalString.Equals(_index.brandData.brand_icon_url))
                    {                                       
                        Texture2D texture = new Texture2D(0, 0);            
                        texture.LoadImage(resp.Data);
                        UnityEngine.Debug.Log("Load Image inside cellBrand!!!!");
                        _index.brand_icon_image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
                    }

                    allDownloadedFromLocalCache &= resp.IsFromCache;
                }
                else
                {
                }
                break;

            // The request couldn't be finished due to an error.
            case HTTPRequestStates.Error:
                break;

            // The request is aborted
            case HTTPRequestStates.Aborted:
                break;

            // Connecting to the server is timed out.
            case HTTPRequestStates.ConnectionTimedOut:
                break;

            // The request didn't finished in the given time.
            case HTTPRequestStates.TimedOut:
                break;
        }

    }
    void onImageDownloadedwithCellProduct(HTTPRequest req, HTTPResponse resp)
    {
        switch (req.State)
        {

            case HTTPRequestStates.Finished:

                if (resp.IsSuccess)
                {
                    CellProduct _index = req.Tag as CellProduct;
                    if (req.Uri.OriginalString.Equals(_index.productData.para.icon_url))
                    {
                        Texture2D texture = new Texture2D(0, 0);
                        texture.LoadImage(resp.Data);
                        UnityEngine.Debug.Log("Load Image inside onImageDownloadWithCellProduct!!!!");

                        // A texture left at 8 by 8 after LoadImage is treated as a failed decode:
                        // it is destroyed and the cell keeps its existing sprite.
                        if (texture.width == 8 && texture.height == 8)
                        {
                            Debug.Log("load image error: url: " + req.Uri.ToString());
                            Destroy(texture);
                        }
                        else
                            _index.product_icon_image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));             
                    }

                    // Reached whether the image was shown, dropped as stale or rejected as
                    // undecodable.
                    allDownloadedFromLocalCache &= resp.IsFromCache;
                }
                else
                {
                }
                break;

            // The request couldn't be finished due to an error.
            case HTTPRequestStates.Error:
                break;

            // The request is aborted
            case HTTPRequestStates.Aborted:
                break;

            // Connecting to the server is timed out.
            case HTTPRequestStates.ConnectionTimedOut:
                break;

            // The request didn't finished in the given time.
            case HTTPRequestStates.TimedOut:
                break;
        }
    }
    void onImageDownloadedwithCellPicture(HTTPRequest req, HTTPResponse resp)
    {
        switch (req.State)
        {

            case HTTPRequestStates.Finished:
                if (resp.IsSuccess)
                {
                    CellPicture _index = req.Tag as CellPicture;
                    // Either URL is accepted because DownloadImages(CellPicture) requests
                    // pictureIcon when it is non-null and pictureUrl otherwise.
                    if (req.Uri.OriginalString.Equals(_index.getPicturePara().pictureUrl) ||req.Uri.OriginalString.Equals(_index.getPicturePara().pictureIcon))
                    {
                        Texture2D texture = new Texture2D(0, 0);

                        texture.LoadImage(resp.Data);
                        UnityEngine.Debug.Log("Load Image inside onImageDownloadedwithProductSearch!!!!");
                        _index.product_icon_image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
                    }
                    
                    allDownloadedFromLocalCache &= resp.IsFromCache;  
                }
                else
                {
                }
                break;

            // The request couldn't be finished due to an error.
            case HTTPRequestStates.Error:
                break;

            // The request is aborted
            case HTTPRequestStates.Aborted:
                break;

            // Connecting to the server is timed out.
            case HTTPRequestStates.ConnectionTimedOut:
                break;

            // The request didn't finished in the given time.
            case HTTPRequestStates.TimedOut:
                break;
        }
    }
    
    public void DownloadImages(PictureDetails _index)
    {
        PicturePara _para = _index.getPicturePara();

        if (_para == null)
        {
            return;
        }

        this.allDownloadedFromLocalCache = true;

        string _url;
        // Same choice as the CellPicture overload: a non-null pictureIcon is used even when empty,
        // in which case nothing is sent.
        if (_para.pictureIcon != null)
        {
            _url = _para.pictureIcon;
        }
        else
        {
            _url = _para.pictureUrl;
        }
        if (_url != null && !_url.Equals(""))
        {
            var request = new HTTPRequest(new Uri(_url), this.onImageDownloadwithPictureDetails);
            request.Tag = _index;
            request.Send();
        }
    }

    public void DownloadImages(ProductDetails _index)
    {
        ProductPara _para = _index.getProductPara();
        if (_para == null)
        {
            return;
        }

        string _url = _para.icon_url;
        // The URL is checked before the flag is set, so a missing URL leaves the flag untouched,
        // unlike the cell overloads above.
        if (_url == null || _url.Equals(""))
            return;

        this.allDownloadedFromLocalCache = true;
        var request = new HTTPRequest(new Uri(_url), this.onImageDownloadwithProductDetails);
                
        request.Tag = _index;

        request.Send();
    }
    void onImageDownloadwithProductDetails(HTTPRequest req, HTTPResponse resp)
    {
        switch (req.State)
        {
            case HTTPRequestStates.Finished:
                if (resp.IsSuccess)
                {
                    ProductDetails _index = req.Tag as ProductDetails;
                    // getProductPara is read again at response time, so the comparison uses the
                    // details view's current data, not the data at request time.
                    if (req.Uri.OriginalString.Equals(_index.getProductPara().icon_url))
                    {
                        Texture2D texture = new Texture2D(0, 0);

                        texture.LoadImage(resp.Data);
                        UnityEngine.Debug.Log("Load Image inside onImageDownloadwithProductDetails!!!!");
                        // Details views show the image on icon_Image rather than
                        // product_icon_image.
                        _index.icon_Image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
                    }
                    
                    allDownloadedFromLocalCache &= resp.IsFromCache;
                }
                else
                {
                }
                break;

            // The request couldn't be finished due to an error.
            case HTTPRequestStates.Error:
                break;

            // The request is aborted
            case HTTPRequestStates.Aborted:
                break;

            // Connecting to the server is timed out.
            case HTTPRequestStates.ConnectionTimedOut:
                break;

            // The request didn't finished in the given time.
            case HTTPRequestStates.TimedOut:
                break;
        }
    }
    void onImageDownloadwithPictureDetails(HTTPRequest req, HTTPResponse resp)
    {
        switch (req.State)
        {
            case HTTPRequestStates.Finished:
                if (resp.IsSuccess)
                {
                    PictureDetails _index = req.Tag as PictureDetails;
                    // Matches either picture URL, mirroring the choice made in
                    // DownloadImages(PictureDetails).
                    if (req.Uri.OriginalString.Equals(_index.getPicturePara().pictureUrl) || req.Uri.OriginalString.Equals(_index.getPicturePara().pictureIcon))
                    {
                        Texture2D texture = new Texture2D(0, 0);
                        texture.LoadImage(resp.Data);
                        UnityEngine.Debug.Log("Load Image inside onImageDownloadedwithProductSearch!!!!");
                        _index.icon_Image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
                    }

                    allDownloadedFromLocalCache &= resp.IsFromCache;

                }
                else
                {
                }
                break;

            // The request couldn't be finished due to an error.
            case HTTPRequestStates.Error:
                break;

            // The request is aborted
            case HTTPRequestStates.Aborted:
                break;

            // Connecting to the server is timed out.
            case HTTPRequestStates.ConnectionTimedOut:
                break;

            // The request didn't finished in the given time.
            case HTTPRequestStates.TimedOut:
                break;
        }
    }   
    void ImageDownloaded(HTTPRequest req, HTTPResponse resp)
    {

    }  
    public void DownloadImages(FurnitureIcon _index)
    {                 
        // mModelInfo5 is dereferenced directly; only its para is null-checked.
        ProductPara _para = _index.mModelInfo5.para;
        if (_para == null)
        {
            return;
        } 
        string _url = _para.icon_url;
        if (_url == null || _url.Equals(""))
            return;

        // As with ProductDetails, the flag is set only once a URL is known to exist.
        this.allDownloadedFromLocalCache = true;
        var request = new HTTPRequest(new Uri(_url), this.onImageDownloadwithProduct_AR);

        request.Tag = _index;

        request.Send();

    }
    void onImageDownloadwithProduct_AR(HTTPRequest req, HTTPResponse resp)
    {
        switch (req.State)
        {
            case HTTPRequestStates.Finished:             
                if (resp.IsSuccess)
                {                    
                    FurnitureIcon _index = req.Tag as FurnitureIcon;
                    // Compares the icon's current product URL with the requested URI to drop
                    // responses for a product the icon no longer shows.
                    if (_index.mModelInfo5.para.icon_url.Equals(req.Uri.OriginalString))
                    {                    
                        Texture2D texture = new Texture2D(0, 0);
                        texture.LoadImage(resp.Data);
                        
                        // The sprite goes to the icon's image component, covering the whole
                        // texture with its pivot at (0,0).
                        _index.image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
                    }

                    allDownloadedFromLocalCache &= resp.IsFromCache;
                }
                else
                {
                }
                break;

            // The request couldn't be finished due to an error.
            case HTTPRequestStates.Error:
                break;

            // The request is aborted
            case HTTPRequestStates.Aborted:
                break;

            // Connecting to the server is timed out.
            case HTTPRequestStates.ConnectionTimedOut:
                break;

            // The request didn't finished in the given time.
            case HTTPRequestStates.TimedOut:
                break;
        }
    }


    public void syncFavoriteFurnitureData(MultipleCellTypesDemo _multiple)
    {      
        // Starts the coroutine on this component, so it stops if this object is disabled or
        // destroyed.
        StartCoroutine(syncFavoriteFurnitureDataThread(_multiple));
    }
    IEnumerator syncFavoriteFurnitureDataThread(MultipleCellTypesDemo _multiple)
    {     
        yield return null;
    }
    public void syncFavoritePictureData(MultipleCellTypesDemo _multiple)
    {
        
    }
    IEnumerator syncFavoritePictureDataThread(MultipleCellTypesDemo _multiple)
    {      
        yield return null;
    }
}
