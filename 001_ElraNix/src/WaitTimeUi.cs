/*
 * Shows a masked loading spinner for a given number of seconds, and a masked error message for two
 * seconds. Both are coroutines the caller must start. instance is set in Start, so it is still
 * unset before that first frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class WaitTimeUi : MonoBehaviour
{

    public static WaitTimeUi instance;

    /// <summary>
    /// 错误提示
    /// </summary>
    public Image error_image;

    /// <summary>
    /// 错误提示的文字砖
    /// </summary>
    public Text error_text;

    /// <summary>
    /// wait image
    /// </summary>
    public Image wait_image;

    public GameObject mask;

    /// <summary>
    /// 等待时间
    /// </summary>
    private int loading_time;

    void Start()
    {
        instance = this;
    }

    void Update()
    {
        // Spins the wait image at 720 degrees per second during the countdown; since loading_time
        // is an int, the test passes for values of 1 and up.
        if (loading_time > 0.1f)
        {
            wait_image.transform.Rotate(Vector3.forward, 720 * Time.deltaTime);
        }
    }

    /// <summary>
    /// 错误提示
    /// </summary>
    /// <param name="news">new</param>
    /// <returns></returns>
    IEnumerator ErrorNote(string news)
    {
        mask.SetActive(true);
        error_image.gameObject.SetActive(true);
        // The mask and image are shown before the text is set, and they are hidden together after
        // two seconds.
        error_text.text = news;
        yield return new WaitForSeconds(2);
        mask.SetActive(false);
        error_image.gameObject.SetActive(false);
    }

    /// <summary>
    /// 等待时间
    /// </summary>
    /// <param name="by_time">秒</param>
    /// <returns></returns>
    public IEnumerator WaitLoading(int by_time)
    {
        mask.SetActive(true);
        wait_image.gameObject.SetActive(true);
        loading_time = by_time;
        // Counts down in whole seconds, so WaitLoading(3) keeps the spinner up for about three
        // seconds; zero or a negative value hides it at once.
        while (loading_time > 0)
        {
            yield return new WaitForSeconds(1);
            loading_time--;
        }
        mask.SetActive(false);
        wait_image.gameObject.SetActive(false);
        yield return null;
    }
}
