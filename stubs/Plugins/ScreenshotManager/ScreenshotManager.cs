// Stand-in for the Screenshot Manager plug-in (saves a screen capture to the phone's photo album): plain, nothing is drawn
// so the capture is a blank picture, saved as persistentDataPath/FILENAME.png; the save is logged and the finished
// event raised; not the plug-in's code.
using System;
using System.Collections;
using UnityEngine;

public static class ScreenshotManager
{
    public static event Action ScreenshotFinishedSaving;

    /// <summary>Hides the canvas for the capture at the end of the frame, logs the save, then raises the event when asked to.</summary>
    public static IEnumerator Save(string fileName, string albumName = "MyScreenshots", bool callback = false, Canvas canvasToHide = null)
    {
        bool hidden = canvasToHide != null && canvasToHide.enabled;
        if (hidden) canvasToHide.enabled = false;
        yield return new WaitForEndOfFrame();
        System.IO.File.WriteAllBytes(System.IO.Path.Combine(Application.persistentDataPath, fileName + ".png"), new Texture2D(8, 8).EncodeToPNG());
        Debug.Log("ScreenshotManager saved " + fileName + " to album " + albumName);
        if (hidden && canvasToHide) canvasToHide.enabled = true;
        if (callback) ScreenshotFinishedSaving?.Invoke();
    }
}
