/*
 * Shows a text notice, then after _time seconds (one by default) asks GalbevelUIManager to destroy
 * the UI named WrongCodeNotices; Show activates the object before starting that coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using PelteVio;

public class WrongCodeNotices : MonoBehaviour
{
    [SerializeField]
    private Text m_pText;

    public void Show(string _content, float _time = 1f)
    {        
        m_pText.text = _content;
        gameObject.SetActive(true);
        StartCoroutine(DelayClose(_time));
    }

    IEnumerator DelayClose(float _time)
    {
        yield return new WaitForSeconds(_time);
        GalbevelUIManager.Instance.DestoryUI("WrongCodeNotices");
    }
}
