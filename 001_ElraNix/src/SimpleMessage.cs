/*
 * Shows a message on an assigned or child Text component, then calls DestoryUI on
 * GalbevelUIManager with "Message" and _time (default one second).
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleMessage : MonoBehaviour
{
	[SerializeField] private Text m_pText;

	void Start ()
	{
		if(m_pText == null) {
			m_pText = gameObject.GetComponentInChildren<Text>();
		}
	}

	public void SetMessage(string _message, float _time = 1f)
	{
		if(m_pText != null) {
			m_pText.text = _message;
		}

		PelteVio.GalbevelUIManager.Instance.DestoryUI("Message", _time);
	}
}
