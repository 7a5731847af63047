/*
 * A dialog for entering length, width and height. Tapping one of the three buttons opens the
 * number keypad, makes that field the input target, and highlights the button in grey while
 * un-highlighting the previous one. Confirm parses all three texts as integers and requires each
 * to be from 1 to 999. Valid values go to ModelManager5.displayVirtualFurniture and the dialog
 * closes. Otherwise a notice is shown and the out-of-range fields are cleared, and a parse failure
 * clears all three. OnEnable resets every button to white.
 */
using UnityEngine;
using System;
using PelteVio;
using UnityEngine.UI;

namespace Galbevel.UI
{
	public class InputBoxSizeUI : MonoBehaviour
	{
		[SerializeField]
		private Button m_pLengthButton;
		[SerializeField]
		private Button m_pWidthButton;
		[SerializeField]
		private Button m_pHeightButton;
		
		[SerializeField]
		private GameObject m_pNumberKeyPadObj;

		/// <summary>
		/// OnButtonClick sets this to the Text of the field whose button was pressed.
		/// </summary>
		private Text m_pInputText;

		[SerializeField]
		private Color m_pWhite;
		[SerializeField]
		private Color m_pGray;

		[SerializeField]
		private Text m_pInputLengthText=null;
		[SerializeField]
		private Text m_pInputWidthText=null;
		[SerializeField]
		private Text m_pInputHeightText=null;
		[SerializeField]
		private Button m_pCloseButton=null;
		[SerializeField]
		private Button m_pConfirmButton=null;

		private Button m_pCurrentSelectedButton=null;

		void Start()
		{	
			// onClick is assigned, replacing any earlier handler. All three buttons share
			// OnButtonClick, which tells them apart by GameObject.
			EventTriggerListener.Get(m_pLengthButton.gameObject).onClick=OnButtonClick;
			EventTriggerListener.Get(m_pWidthButton.gameObject).onClick=OnButtonClick;
			EventTriggerListener.Get(m_pHeightButton.gameObject).onClick=OnButtonClick;

			m_pNumberKeyPadObj.SetActive (false);
			m_pCloseButton.onClick.AddListener (Close);
			m_pConfirmButton.onClick.AddListener (ConfirmInputSize);
		}

		void OnEnable(){
			SetButtonNormalColor (m_pLengthButton, m_pWhite);
			SetButtonNormalColor (m_pWidthButton, m_pWhite);
			SetButtonNormalColor (m_pHeightButton, m_pWhite);
		}


		void SetButtonNormalColor(Button _b,  Color _color){
			// ColorBlock is a struct, so it must be copied, changed and assigned back for the
			// change to take effect.
			ColorBlock cb=_b.colors;
			cb.normalColor = _color;
			_b.colors=cb;
		}

		private void SelectedButton(Button _b){
			SetButtonNormalColor (_b, m_pGray);
		}

		void UnselectedButton(Button _b){
			SetButtonNormalColor (_b, m_pWhite);
		}

		public void SetSelectedButton(Button _b){
			// Selecting the current button does nothing; passing null clears the selection.
			if (m_pCurrentSelectedButton == _b) {
				return;
			}

			if (m_pCurrentSelectedButton != null) {
				UnselectedButton (m_pCurrentSelectedButton);
			}

			m_pCurrentSelectedButton = _b;
			if (m_pCurrentSelectedButton != null) {
				SelectedButton (m_pCurrentSelectedButton);
			}

		}

		private void OnButtonClick(GameObject go){
			m_pNumberKeyPadObj.SetActive (true);

			if (go == m_pLengthButton.gameObject) {
				m_pInputText=m_pInputLengthText;
				SetSelectedButton (m_pLengthButton);
			} else if (go == m_pWidthButton.gameObject) {
				m_pInputText=m_pInputWidthText;
				SetSelectedButton (m_pWidthButton);
			} else if (go == m_pHeightButton.gameObject) {
				m_pInputText=m_pInputHeightText;
				SetSelectedButton (m_pHeightButton);
			}
		}
			
		void SetInputTextNull(){
			m_pInputLengthText.text="";
			m_pInputHeightText.text="";
			m_pInputWidthText.text="";
		}

		private void ConfirmInputSize(){
			try{
				// Non-numeric text, including an empty string, throws a FormatException, and the
				// catch then clears all three fields.
				int length=Convert.ToInt32(m_pInputLengthText.text);
				int width=Convert.ToInt32(m_pInputWidthText.text);
				int height=Convert.ToInt32(m_pInputHeightText.text);
				Debug.Log("length==="+length+ "   width===="+width+"   height==== "+height);

				// For example, 1000, 50 and 20 fail on length: the notice is shown, only the
				// length field is cleared, and width and height are kept.
				if (length>999 || length<1 || width>999 || width<1 || height>999 || height<1 
					|| string.IsNullOrEmpty(m_pInputHeightText.text) 
					|| string.IsNullOrEmpty(m_pInputLengthText.text) 
					|| string.IsNullOrEmpty(m_pInputWidthText.text)) {
					string notice = "请输入1-999的数字";
					Debug.Log("Plz Input Correct Number!");
					ARInterface.DisplayNoticesForSeconds(notice,1);

					if (length>999 || length<1) {
						m_pInputLengthText.text="";
					}
					if (width>999 || width<1) {
						m_pInputWidthText.text="";
					}
					if (height>999 || height<1) {
						m_pInputHeightText.text="";
					}
				} else {
					if (ModelManager5.instance!=null) {
						// Arguments are passed in the order width, height, length.
						ModelManager5.instance.displayVirtualFurniture(width,height,length);					
					}
					
					// The dialog closes even when ModelManager5.instance is null.
					Close();
				}
			} catch (Exception e){
				Debug.LogError("InputBoxSizeUI.ConfirmInputSize Error: " + e.ToString());
				

				
				string notice = "请输入1-999的数字";
				ARInterface.DisplayNoticesForSeconds(notice,1);
				SetInputTextNull ();
			}
		}

		private void Close(){
			this.gameObject.SetActive (false);
			// Deactivates this dialog and asks the UI manager to destroy the "NumberKeyPad" UI.
			PelteVio.GalbevelUIManager.Instance.DestoryUI ("NumberKeyPad");
		}
		
	}
}
