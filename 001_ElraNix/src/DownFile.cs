/*
 * Queues file downloads and streams each one over HTTP into a local file, keeping progress and
 * state in the database through DBManager so an interrupted file can resume. Down reads the stored
 * record for the url and decides whether the file is already done, can resume, or must start
 * again. It then puts the entry at the front of the pending queue unless that url is already
 * pending or active. A background thread started in Start takes the first pending entry every 100
 * ms while fewer than five are active and calls StreamLargeFile. StreamLargeFile sends a streaming
 * request whose callback appends fragments through ProcessFragments and writes the state back
 * after each callback. The states used are 0 new, 1 done, 2 error, 3 in progress and 5 server
 * error.
 */
using UnityEngine;
using System.IO;
using System.IO.Compression;
using System;
using System.Threading;
using ElraNix.Data;
using DG.Tweening;
using System.Collections.Generic;
using ElraNix.DataNotConfuser;
using BestHTTP;

public sealed class DownFile : MonoBehaviour
{
    /// <summary>
    /// Requests built by StreamLargeFile. OnDestroy and Stop walk this list to abort the ones still
    /// running, then clear it.
    /// </summary>
    private static List<BestHTTP.HTTPRequest> m_szHttpRequest=new List<BestHTTP.HTTPRequest>();
    /// <summary>
    /// Entries handed to StreamLargeFile and not yet ended. Its count is the cap of five in
    /// DownThread, and each end state of the request callback removes the entry.
    /// </summary>
    private static List<DB_Table_DownFileInfo> m_szDown=new List<DB_Table_DownFileInfo>();
    /// <summary>
    /// Pending queue. Down inserts at index 0 and DownThread takes index 0, so the most recently
    /// requested file starts first. This list instance is also the lock object for all three lists.
    /// </summary>
    private static List<DB_Table_DownFileInfo> m_szNeedDown = new List<DB_Table_DownFileInfo>();

    static string status = string.Empty;
    /// <summary>
    /// Passed as StreamFragmentSize, so the streaming callback receives the body in blocks of about
    /// 4096 bytes.
    /// </summary>
    static int fragmentSize = 4 * 1024; // 4k

    private static DownFile instance;
    /// <summary>
    /// Static, so the worker thread is shared by every DownFile component. Start creates it only
    /// while it is null, and OnDestroy resets it to null so a later Start makes a new one.
    /// </summary>
    static Thread s_threadDown;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        if (s_threadDown == null)
        {
            // A background thread does not keep the process alive when the application quits.
            s_threadDown = new Thread(new ThreadStart(DownThread));
            s_threadDown.IsBackground = true;
            s_threadDown.Start();
        }
    }
    /// <summary>
    /// Clearing OnProgress and Callback before Abort leaves these requests with no callback set.
    /// Their Aborted branch and its database write therefore do not run.
    /// </summary>
    void OnDestroy()
    {
        for (int i = 0; i < m_szHttpRequest.Count;  i++)
        {
            // A state below Finished is one of the non-ended states (Initial, Queued, Processing),
            // so only unfinished requests are aborted.
            if(m_szHttpRequest[i] != null && m_szHttpRequest[i].State<HTTPRequestStates.Finished)
            {
                m_szHttpRequest[i].OnProgress = null;
                m_szHttpRequest[i].Callback= null;
                m_szHttpRequest[i].Abort();
            }
        }
        if (s_threadDown != null)
        {
            s_threadDown.Abort();
        }
        lock (m_szNeedDown)
        {
            m_szDown.Clear();
            m_szHttpRequest.Clear();
            m_szNeedDown.Clear();
        }
        s_threadDown = null;
    }

	/// <summary>
	/// Loops until the thread is aborted by OnDestroy. It starts at most one entry per pass.
	/// </summary>
	void DownThread(){
		while (true) {
            // A slot is counted as free only when a request leaves m_szDown, which every end state
            // of the request does. The lists are shared with Down and the callbacks on the main
            // thread, so they are only touched under the lock on m_szNeedDown.
            lock (m_szNeedDown)
            if (m_szNeedDown.Count>0 && m_szDown.Count < 5)
            {
                // The entry goes into m_szDown before StreamLargeFile runs, so a later Down call
                // sees the url as already taken and does not queue it twice.
                DB_Table_DownFileInfo next = m_szNeedDown[0];
                m_szDown.Add(next);
                try
                {
                    StreamLargeFile(next);
                }
                catch (System.Exception err)
                {
                    Debug.LogError(err);
                }
                // The entry itself is removed from the queue, whether or not StreamLargeFile threw,
                // so a failing entry is not retried in a loop.
                m_szNeedDown.Remove(next);
            }
            // The sleep is outside the lock, so Down and the callbacks can take it between passes.
            // One start per 100 ms means five slots take at least half a second to fill.
            Thread.Sleep(100);
		}
	}
    /// <summary>
    /// 还有排队或下载中的文件：未开始的文件尚无长度，不计入进度
    /// </summary>
    public static bool IsDownloading
    {
        // An entry leaves m_szDown only in an end state of its request callback. So this stays
        // true until the last request finishes, fails, times out or is aborted.
        get { return m_szNeedDown.Count > 0 || m_szDown.Count > 0; }
    }

    /// <summary>
    /// Unlike OnDestroy, only requests in the Processing state are aborted, and their callbacks
    /// stay attached, so their Aborted branch still runs and writes their state. All three lists
    /// are emptied, so nothing queued will start.
    /// </summary>
    public static void Stop()
    {
        lock (m_szNeedDown)
        {
            for (int i = 0; i < m_szHttpRequest.Count; i++)
            {
                if (m_szHttpRequest[i] != null && m_szHttpRequest[i].State ==  HTTPRequestStates.Processing)
                {
                    m_szHttpRequest[i].Abort();
                }
            }
            m_szNeedDown.Clear();
            m_szDown.Clear();
            m_szHttpRequest.Clear();
        }
    }

	/// <summary>
	/// The stored record for the url decides the path. State 1 with the file present copies its
	/// name and path into downFile and returns without queueing. State 1 with the file missing is
	/// turned into 2. State 3 copies progress so the transfer resumes. State 2 resets to 0 and
	/// deletes old files. With no record, a new one is inserted at state 0. Example: a record at
	/// state 3 with progress 40960 gives downFile progress 40960, and StreamLargeFile then asks the
	/// server for bytes from 40960 on.
	/// </summary>
	public static void Down(DB_Table_DownFileInfo downFile){
        Debug.Log("### DownFile.Down:　downFile.localPath: " + downFile.localpath + " , url:" + downFile.url);
		DB_Table_DownFileInfo dbDownInfo = DBManager.instance.Select_DownFile_WithUrl(downFile.url);
        if (dbDownInfo != null)
            Debug.LogError("### dbDownInfo.downstate = " + dbDownInfo.downState);
        if (dbDownInfo != null)
        {
            if (dbDownInfo.downState == 1) {//文件已下载过-无需再下载
                // 任然需要判断文件是否存在
                string localFile = dbDownInfo.localpath + "/" + dbDownInfo.filename;
                
                if (File.Exists(localFile))
                {
                    downFile.downState = 1;
                    downFile.filename = dbDownInfo.filename;
                    downFile.localpath = dbDownInfo.localpath;
                    return;
                }
                else
                {
                    // The check at 140 is a separate if, so this state-2 value sends the record
                    // through the restart branch below.
                    dbDownInfo.downState = 2;
                    Debug.LogError("File Not Exist!!! dbDownInfo.localpath: " + dbDownInfo.localpath + " , dbDownInfo.filename: " + dbDownInfo.filename);
                }
            }
            if (dbDownInfo.downState == 3)//文件下载中。
            {
                // Copying the stored progress makes StreamLargeFile send a Range header from that
                // byte. ProcessFragments then appends after the bytes already in the file.
                downFile.downloadprogress = dbDownInfo.downloadprogress;
                downFile.downState = dbDownInfo.downState;
                downFile.downloadlength = dbDownInfo.downloadlength;
                downFile.filename = dbDownInfo.filename;
                downFile.localpath = dbDownInfo.localpath;
            }
            else if (dbDownInfo.downState == 2) {//文件下载错误。
                Debug.LogError("文件下载错误-重新下载: downFile:  " + downFile.url + "  " + downFile.localpath + "/" + downFile.filename);
                Debug.LogError("文件下载错误-重新下载: dbDownInfo :  " + dbDownInfo.url + "  " + dbDownInfo.localpath + "/" + dbDownInfo.filename);
				// Back at state 0, no Range header is sent. The first Processing callback reads
				// content-length again.
				downFile.downloadlength = 0;
				downFile.downloadprogress = 0;
				downFile.downState = 0;
                try
                {
                    // Both the caller's path and the stored path are deleted because they can
                    // differ. ProcessFragments opens files in append mode and would otherwise add
                    // onto old bytes.
                    if (File.Exists(downFile.localpath + "/" + downFile.filename))
                    {
                        File.Delete(downFile.localpath + "/" + downFile.filename);
                    }
                    if (File.Exists(dbDownInfo.localpath + "/" + dbDownInfo.filename))
                    {
                        File.Delete(dbDownInfo.localpath + "/" + dbDownInfo.filename);
                    }
                }
                catch (System.Exception err)
                {
                    Debug.LogError("error: delete directory ->>" + err);
                }
				DBManager.instance.UpdateDownFileData(downFile);
			}
			else if(downFile.downState==0){
                Debug.Log("### downFile.downState = =0");
                DBManager.instance.InsertDownFileData(downFile);
				if(File.Exists(downFile.localpath+"/"+downFile.filename))
				{
					try
					{
                        File.Delete(downFile.localpath + "/" + downFile.filename);
					}
					catch(Exception e)
					{
						Debug.LogError(e.ToString());
					}
				}
			}
		} else {//数据库中无信息-文件需下载
            downFile.downState = 0;
            DBManager.instance.InsertDownFileData(downFile);
            // A leftover file is removed so the append in ProcessFragments starts from an empty
            // file.
            if (File.Exists(downFile.localpath + "/" + downFile.filename))
            {
                try
                {
                    File.Delete(downFile.localpath + "/" + downFile.filename);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
            }
        }

        // A url already pending or active is not queued twice. A repeated Down only updates the
        // record and the fields of the passed object.
        lock (m_szNeedDown)
        if (m_szNeedDown.FindIndex(p => p.url == downFile.url)<0 &&
            m_szDown.FindIndex(p => p.url == downFile.url) < 0
            )
        {
            m_szNeedDown.Insert(0,downFile);
        }
    }

    /// <summary>
    /// The callback runs once per batch of streamed fragments with state Processing, then once more
    /// with an end state.
    /// </summary>
    static void StreamLargeFile(DB_Table_DownFileInfo downFile)
    {
        Debug.LogError("### Run StreamLargeFile!");
        if (downFile == null)
        {
            Debug.LogError("### error: DownFile == null @ DownFile.StreamLargeFile!");
            return;
        }
        BestHTTP.HTTPRequest request = null;
        request = new BestHTTP.HTTPRequest(new Uri(downFile.url),
            (req, resp) =>
            {
                switch (req.State)
                {
                    // A fragment of the response arrived.
                    case HTTPRequestStates.Processing:
                        {
                            // Only a fresh download reads content-length. A resumed one (state 3)
                            // keeps the total length copied from the stored record.
                            if (downFile.downState == 0)  // if first read // 最开始都是0.
                            {
                                downFile.downState = 3;
                                string contentLength = resp.GetFirstHeaderValue("content-length");
                                if (!string.IsNullOrEmpty(contentLength))
                                {
                                    downFile.downloadlength = int.Parse(contentLength);
                                }
                                else 
                                {
                                    Debug.LogError("### Try to Get Length of File in DownFile.cs, but Failed!");
                                }
                            }
                            ProcessFragments(resp.GetStreamedFragments(), downFile);
                            status = "Processing";
                            break;
                        }
                    // The request finished without any problem.
                    case HTTPRequestStates.Finished:
                        if (resp.IsSuccess)
                        {
                            // A Finished callback can still carry fragments not yet handed out, so
                            // they are written before the file is marked done.
                            ProcessFragments(resp.GetStreamedFragments(), downFile);
                            if (resp.IsStreamingFinished)
                            {
                                status = "Streaming finished!";
                                // A failed write (state 2) stays an error, so the next Down starts the file again.
                                if (downFile.downState != 2) downFile.downState = 1;
                                lock (m_szNeedDown) m_szDown.Remove(downFile);
                                request = null;
                            }
                            else
                            {
                                status = "Processing";
                            }
                        }
                        else
                        {
                            status = string.Format("Request finished Successfully, but the server sent an error. Status Code: {0}-{1} Message: {2}", resp.StatusCode, resp.Message, resp.DataAsText);
                            Debug.LogError(status);
                            // State 5 skips the database write at the end of the callback and
                            // tells SysLoad instead.
                            downFile.downState = 5;
                            lock (m_szNeedDown) m_szDown.Remove(downFile);
                            request = null;
                        }
                        break;

                    // The request finished with an unexpected error. The request's Exception property may contain more info about the error.
                    case HTTPRequestStates.Error:
                        status = "Request Finished with Error! " + (req.Exception != null ? (req.Exception.Message + "\n" + req.Exception.StackTrace) : "No Exception");
                        Debug.LogError(status);
                        downFile.downState = 2; //设置下载错误
                        lock (m_szNeedDown) m_szDown.Remove(downFile);
                        request = null;
                        break;

                    // The request aborted, initiated by the user.
                    case HTTPRequestStates.Aborted:
                        // The state is left as it was, so an entry at 3 keeps its progress in the
                        // record. A later Down resumes it.
                        status = "Request Aborted!";
                        Debug.LogWarning(status);
                        lock (m_szNeedDown) m_szDown.Remove(downFile);
                        request = null;
                        break;
                    // Ceonnecting to the server is timed out.
                    case HTTPRequestStates.ConnectionTimedOut:
                        // As with Aborted, the state is left unchanged, so an in-progress entry
                        // can resume on the next Down.
                        status = "Connection Timed Out!";
                        Debug.LogError(status);
                        lock (m_szNeedDown) m_szDown.Remove(downFile);
                        request = null;
                        break;

                    // The request didn't finished in the given time.
                    case HTTPRequestStates.TimedOut:
                        status = "Processing the request Timed Out!";
                        Debug.LogError(status);
                        lock (m_szNeedDown) m_szDown.Remove(downFile);
                        request = null;
                        break;
                }
                // This runs on every callback, Processing included, so the database holds the
                // progress after each batch. That stored progress is what Down resumes from.
                if (downFile.downState != 5)
                {
                    ElraNix.Data.DBManager.instance.UpdateDownFileData(downFile);
                }
                else
                {
                    SysLoad.instance.UnloadWithNoFileExist();//通知加载线程终止操作
                }
            }
        );
        // Called from DownThread while it holds the lock on m_szNeedDown.
        m_szHttpRequest.Add(request);
        // State 3 here means Down copied a stored in-progress record. Example: progress 8192 asks
        // the server for bytes 8192 onward, matching the file's current length.
        if (downFile.downState == 3){
            request.SetRangeHeader(downFile.downloadprogress);
        }
        request.DisableCache = true; // already saving to a file, so turn off caching
        // Streaming makes the callback fire per fragment batch instead of once with the whole body
        // in memory.
        request.UseStreaming = true;
        request.StreamFragmentSize = fragmentSize;
        request.Send();
    }
    /// <summary>
    /// A null or empty list writes nothing. Example: fragments of 4096, 4096 and 1024 bytes raise
    /// downloadprogress by 9216.
    /// </summary>
    static void ProcessFragments(List<byte[]> fragments, DB_Table_DownFileInfo downfile)
    {
        if (fragments != null && fragments.Count > 0)
        {
            string localfile_path = downfile.localpath;
            string localfile_name = downfile.filename;
            try
            {
                // Append creates the file when it is missing and always writes at its end. The
                // target directory must already exist.
                using (FileStream fs = new FileStream(Path.Combine(localfile_path, localfile_name), FileMode.Append)) {
                    for (int i = 0; i < fragments.Count; i++)
                    {
                        fs.Write(fragments[i], 0, fragments[i].Length);
                        // Progress counts only the bytes written, so a resume asks for the rest.
                        downfile.downloadprogress += fragments[i].Length;
                    }
                }
            }
            catch(Exception err)
            {
                Debug.LogError("error: write->> "+err);
                // A failed write marks the download as an error, so the next Down deletes the file
                // and starts again instead of resuming past the missing bytes.
                downfile.downState = 2;
            }
        }
    }
}
