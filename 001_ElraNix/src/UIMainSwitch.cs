/*
 * Switches the app among seven panels and remembers the shown panel and the one before it. Each
 * Goto method hides the closeUI passed in, or the current panel when none is passed, records that
 * panel as the previous one, then shows its target and makes it current. GotoScanCode shows the
 * scanner at once but hides the previous panel 0.3 seconds later in a coroutine. GotoBefore
 * reopens the previous panel, and Awake publishes the single instance.
 */
using ElraNix.UI;
using UnityEngine;

public class UIMainSwitch : MonoBehaviour {
	private static UIMainSwitch s_instance;

	[SerializeField] private UIInterface m_pMain;
	[SerializeField] private UIInterface m_pHistoryRecord;
	[SerializeField] private UIInterface m_pMyDocument;
	[SerializeField] private UIInterface m_pMyCollection;
	[SerializeField] private UIInterface m_pSetPanel;
	[SerializeField] private UIInterface m_pAboutMe;
	[SerializeField] private UIInterface m_pScanCode;
  
	/// <summary>
	/// Awake sets both of these to the main panel, so GotoBefore called before any switch shows
	/// main again.
	/// </summary>
	private UIInterface m_pBeforePlane = null;
	private UIInterface m_pCurrent = null;
  
	public static UIMainSwitch instance
	{
		get {
			if(s_instance) {
				return s_instance;
			}
			Debug.LogError("error：没有实例化");
			return null;
		}
	}

	private void Awake()
	{
		s_instance = this;
		m_pBeforePlane = m_pCurrent = m_pMain;
	}

	public void GotoMain(UIInterface closeUI)
	{
		// A given closeUI takes priority, so the current panel stays shown unless it is that same
		// object.
		if(closeUI) {
			closeUI.Hide();
			m_pBeforePlane = closeUI;
		}
		else {
			if(m_pCurrent)
				m_pCurrent.Hide();
			m_pBeforePlane = m_pCurrent;
		}

		 m_pMain.Show();
		m_pCurrent = m_pMain;
	}

	public void GotoHistoryRecord(UIInterface closeUI)
	{
		if(closeUI) {
			closeUI.Hide();
			m_pBeforePlane = closeUI;
		}
		else {
			if(m_pCurrent)
				m_pCurrent.Hide();
			m_pBeforePlane = m_pCurrent;
		}

		m_pHistoryRecord.Show();
		m_pCurrent = m_pHistoryRecord;
	}

	public void GotoMyDocument(UIInterface closeUI)
	{
		if(closeUI) {
			closeUI.Hide();
			m_pBeforePlane = closeUI;
		}
		else {
			if(m_pCurrent)
				m_pCurrent.Hide();
			m_pBeforePlane = m_pCurrent;
		}

		m_pMyDocument.Show();
		m_pCurrent = m_pMyDocument;
	}

	public void GotoMyCollection(UIInterface closeUI)
	{
		if(closeUI) {
			closeUI.Hide();
			m_pBeforePlane = closeUI;
		}
		else {
			if(m_pCurrent)
				m_pCurrent.Hide();
			m_pBeforePlane = m_pCurrent;
		}

		m_pMyCollection.Show();
		m_pCurrent = m_pMyCollection;
	}

	public void GotoSetPanel(UIInterface closeUI)
	{
		if(closeUI) {
			closeUI.Hide();
			m_pBeforePlane = closeUI;
		}
		else {
			if(m_pCurrent)
				m_pCurrent.Hide();
			m_pBeforePlane = m_pCurrent;
		}

		m_pSetPanel.Show();
		m_pCurrent = m_pSetPanel;
	}

	public void GotoAboutMe(UIInterface closeUI)
	{
		if(closeUI) {
			closeUI.Hide();
			m_pBeforePlane = closeUI;
		}
		else {
			if(m_pCurrent)
				m_pCurrent.Hide();
			m_pBeforePlane = m_pCurrent;
		}


		m_pAboutMe.Show();
		m_pCurrent = m_pAboutMe;
	}
  
	public void GotoScanCode(UIInterface closeUI)
	{
		if(closeUI) {
			m_pBeforePlane = closeUI;
		}
		else {
			m_pBeforePlane = m_pCurrent;
		}
    
		// The coroutine reads m_pBeforePlane only after its wait, so a switch within those 0.3
		// seconds changes which panel it hides.
		StartCoroutine(GotoScanCode());
    
		m_pScanCode.Show();
		m_pCurrent = m_pScanCode;
	}

	System.Collections.IEnumerator GotoScanCode()
	{
		yield return new WaitForSeconds(0.3f);
		if(!m_pBeforePlane) {
			Debug.LogError("error: no find before plane");
		}
		else {
			m_pBeforePlane.Hide();
		}
	}

	public void GotoBefore(UIInterface closeUI)
	{
		if(!m_pBeforePlane) {
			Debug.LogError("error: no brfore obj");
			m_pMain.Show();
		}
		else {
			m_pBeforePlane.Show();
		}

		// If the previous panel was missing, this sets m_pCurrent to null, so the next Goto with
		// no closeUI hides nothing.
		m_pCurrent = m_pBeforePlane;


		// The hidden closeUI becomes the previous panel, so a second call that passes the newly
		// shown panel switches back.
		if(closeUI) {
			closeUI.Hide();
			m_pBeforePlane = closeUI;
		}
	}
}
