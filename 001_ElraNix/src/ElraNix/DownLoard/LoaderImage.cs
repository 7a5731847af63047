using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;

namespace ElraNix.DownLoard
{
    /// <summary>
    /// Loads an image from a url into the Image on the same object. On an empty url or a failed
    /// load it shows the "imageloaderror" sprite from Resources.
    /// </summary>
    public class LoaderImage : MonoBehaviour
    {
        private Image image;
        public LoadingState loadState = LoadingState.NotStart;
        private float request_timeout = 60.0f;
        private float connect_timeout = 60.0f;

		public virtual void loadImage(string _url)
        {
            // A load still running for the previous url is stopped, so it cannot overwrite this one.
            StopAllCoroutines();
            if (image != null)
            {
                // The old sprite is cleared first, so a reused view never shows the previous
                // picture while the new one loads.
                image.sprite = null;
            }
            loadState = LoadingState.NotStart;

            // Coroutines cannot start on an inactive object, so the call returns early and
            // loadState stays NotStart.
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("loadImage , not Active , return ! object Name: " + gameObject.name);
                return;
            }

            if (this.image == null)
            {
                this.image = this.GetComponent<Image>();
            }
            if (this.image == null)
            {
                loadState = LoadingState.LoadWithError;
                return;
            }
            if (_url == null || _url.Equals(""))
            {
                image.sprite = Resources.Load<Sprite>("imageloaderror");
                return;
            }
            loadState = LoadingState.Loading;

            StartCoroutine(loadImageThread(_url));
        }

        public virtual IEnumerator loadImageThread(string _url)
        {
            // Waits one frame before building the request, after loadImage has returned.
            yield return null;

            // Create the request object
            BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest(new System.Uri(_url));
            request.Timeout = System.TimeSpan.FromSeconds(request_timeout);
            request.ConnectTimeout = System.TimeSpan.FromSeconds(connect_timeout);
            // Unlike the file downloads, pictures can be served from the HTTP cache.
            request.DisableCache = false;

            // Send the request, and wait until it is done.
            request.Send();
            yield return StartCoroutine(request);

            // Get the response
            BestHTTP.HTTPResponse response = request.Response;


            switch (request.State)
            {
                // The request finished without any problem.
                case BestHTTP.HTTPRequestStates.Finished:
                    if (response.IsSuccess)
                    {
                        Texture2D tex = response.DataAsTexture2D;
                        if (tex == null)
                        {
                            loadState = LoadingState.LoadWithError;
                            image.sprite = Resources.Load<Sprite>("imageloaderror");
                        }
                        else
                        {
                            image.type = Image.Type.Simple;
                            // The pivot (0,0) is the bottom-left corner, and the rect covers the
                            // whole texture.
                            image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
                            loadState = LoadingState.Loaded;
                        }
                    }
                    else // Request finished successfully, but the server sent an error. Status Code: 404-Not Found Message: Not Found
                    {
                        image.sprite = Resources.Load<Sprite>("imageloaderror");
                        loadState = LoadingState.LoadWithError;
                    }
                    break;

                // The request finished with an unexpected error. The request's Exception property may contain more info about the error.
                case BestHTTP.HTTPRequestStates.Error:
                    // For transport errors, aborts and timeouts, only the state is set. The sprite
                    // stays null, because loadImage already cleared it.
                    loadState = LoadingState.LoadWithError;
                    Debug.LogError("Request Finished with Error! " + (request.Exception != null ? (request.Exception.Message + "\n" + request.Exception.StackTrace) : "No Exception"));
                    break;

                // The request aborted, initiated by the user.
                case BestHTTP.HTTPRequestStates.Aborted:
                    loadState = LoadingState.LoadWithError;
                    Debug.LogWarning("Request Aborted!, Load: " + _url);
                    break;

                // Ceonnecting to the server is timed out.
                case BestHTTP.HTTPRequestStates.ConnectionTimedOut:
                    loadState = LoadingState.LoadWithError;
                    Debug.LogError("Connection Timed Out!, Load: " + _url);
                    break;

                // The request didn't finished in the given time.
                case BestHTTP.HTTPRequestStates.TimedOut:
                    loadState = LoadingState.LoadWithError;
                    Debug.LogError("Processing the request Timed Out!, Load: " + _url);
                    break;
            }

            request.Dispose();

            yield return null;
        }
    }
}
