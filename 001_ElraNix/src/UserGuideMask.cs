/*
 * Closes the beginner-guide mask when its confirm button is clicked, by asking GalbevelUIManager
 * to destroy the UI named "UserGuideMask".
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using Vuforia;
using UnityEngine.UI;
using Galbevel.Common;
using LitJson;
using PelteVio;


/// <summary>
///	新手引导界面的遮罩
/// </summary>
public class UserGuideMask : MonoBehaviour {

	[SerializeField]private Button m_pConfirmButton;
	
	void Start()
	{
		// Without an assigned button, nothing is hooked up and the mask stays open.
		if(m_pConfirmButton != null)
		{
			m_pConfirmButton.onClick.AddListener(CloseUserGuideMask);
		}

	}


	private void CloseUserGuideMask()
	{
		GalbevelUIManager.Instance.DestoryUI("UserGuideMask");
	}


}
