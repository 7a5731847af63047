/*
 * Shows a loading slider. startProgressBar shows it and also schedules a delayed re-show.
 * setProgressBarValue reports when the value reaches the threshold and may hide the bar.
 * hideProgressBar hides it and resets it. The display_progress_bar flag, shared by all three,
 * stops the delayed coroutine from showing a bar that was hidden in the meantime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingProcessBar : MonoBehaviour
{
    public Slider progress;
    public bool disable_after_finish = true;
    public float progress_threshold = 0.99f;
    /// <summary>
    /// Read by delayEnableProgressBar after its wait; set false by any hide.
    /// </summary>
    bool display_progress_bar = false;
    public float delay_time = 1.00f;

	// Use this for initialization
	void Start () {
        progress.enabled = false;
        progress.gameObject.SetActive(false);
    }

    /// <summary>
    /// The bar is shown and the coroutine started before max_value is checked, so a value of 0 or
    /// less returns false but leaves the bar visible with its old value.
    /// </summary>
    public bool startProgressBar(float max_value , bool isdisable = true,float t_threshold = 0.99f)
    {
        Debug.Log("startProgressBar()");
        progress.enabled = true;
        progress.gameObject.SetActive(true);

        display_progress_bar = true;
        Debug.Log("delayEnableProgressBar");
        StartCoroutine("delayEnableProgressBar");

        disable_after_finish = isdisable;
        if (max_value <= 0)
        {
            return false;
        }
        else
        {
            progress.value = 0;
            return true;
        }
    }

    public void hideProgressBar()
    {
        Debug.Log("Hide progress Bar!!!");
        display_progress_bar = false;
        progress.enabled = false;
        progress.gameObject.SetActive(false);

        progress.value = 0.00f;
    }

    IEnumerator delayEnableProgressBar()
    {
        // After delay_time seconds the bar is shown again, but only if no hide happened during the
        // wait.
        yield return new WaitForSeconds(delay_time);

        if (display_progress_bar)
        {
            Debug.Log("Run inside LoadingProcessBar.delayEnableProgressBar() ");
            progress.enabled = true;
            progress.gameObject.SetActive(true);
        }
    }

    public bool setProgressBarValue(float input_progress_value)
    {
        progress.value = input_progress_value;
        Debug.Log("progress value is " + progress.value);
        // Slider clamps its value, so this compares the clamped value: with a maximum of 1,
        // setting 1.5 reads back as 1, which is at least 0.99 and so counts as finished.
        if(progress.value >= progress_threshold)
        {
            if (disable_after_finish)
            {
                display_progress_bar = false;
                progress.enabled = false;
                progress.gameObject.SetActive(false);
            }
            return true;
        }
        else
        {
            return false;
        }
    }

}
