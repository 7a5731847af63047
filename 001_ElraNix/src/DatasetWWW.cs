/*
 * Downloads two dataset files, an XML file and a binary data file, from one base URL and saves
 * them into a "dataset" folder under the app's persistent data path. A single coroutine fetches
 * them one after the other, and a failed XML download is only logged, so the data file is still
 * requested. The folder path is built in Start, so downloadRecoData must not be called before
 * Start has run. DynamicDataSetLoader builds the same folder path to load the saved XML.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class DatasetWWW : MonoBehaviour
{
    public string xmlname = "rmb.xml";
    public string dataname = "rmb.dat";
    /// <summary>
    /// File names are appended directly to this value, so it has to end with a slash.
    /// </summary>
    public string base_url = "http://downloads.example/recodata/";
    private WWW www;

    private bool dataset_loaded = false;
    private string data_path = "";
    void Start()
    {
        // The trailing slash lets file names be appended directly, for example
        // ".../dataset/rmb.xml".
        data_path = Application.persistentDataPath + "/dataset/";
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void downloadRecoData()
    {

        // Runs as a coroutine so that each request can yield across frames without blocking the
        // caller.
        StartCoroutine(downloadDataSetFromInternet());
    }

    public IEnumerator downloadDataSetFromInternet()
    {
        //1.0
        www = new WWW(base_url + xmlname);
        // Execution resumes here only after the request has finished or failed.
        yield return www;

        if (!this.www.isDone)                               //判断是否已经下载完成
        {
            Debug.Log("xml data download not finised in downloadSingleBundle() !!!");
        }

        if (this.www.error != null)
        {
            Debug.Log("Download xml data error: " + this.xmlname + " ," + this.www.error);
        }
        else
        {
            Debug.Log("Complete Download XML: " + xmlname);
            if (!System.IO.Directory.Exists(this.data_path))
            {
                System.IO.Directory.CreateDirectory(this.data_path);
            }
            // An existing file is only logged here; WriteAllBytes below replaces its contents.
            if (System.IO.File.Exists(data_path + xmlname))
            {
                Debug.Log("XML File already exist: " + data_path + xmlname);
            }
            System.IO.File.WriteAllBytes(data_path + xmlname, www.bytes);
            www.Dispose();
        }


        //2.0 DAT
        www = new WWW(base_url + dataname);
        Debug.Log("Download dataname: " + base_url + dataname);
        yield return www;

        if (!this.www.isDone)                               //判断是否已经下载完成
        {
            Debug.Log("xml data download not finised in downloadSingleBundle() !!!");
        }

        if (this.www.error != null)
        {
            Debug.Log("Download xml data error: " + this.dataname + " ," + this.www.error);
        }
        else
        {
            Debug.Log("Complete Download datafile: " + dataname);
            if (!System.IO.Directory.Exists(this.data_path))
            {
                System.IO.Directory.CreateDirectory(this.data_path);
            }
            if (System.IO.File.Exists(data_path + dataname))
            {
                Debug.Log("data File already exist: " + data_path + dataname);
            }
            System.IO.File.WriteAllBytes(data_path + dataname, www.bytes);
            www.Dispose();
        }
    }
}
