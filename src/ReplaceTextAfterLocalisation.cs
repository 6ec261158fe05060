/*
 * After localisation, replaces every occurrence of ReplaceText in the attached Text with
 * ReplaceWith. OnTextLocalised starts the coroutine, which waits for the end of the frame before
 * it edits the text.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ReplaceTextAfterLocalisation : MonoBehaviour
{
	public enum TextPosition
	{
		AfterText,
		BeforeText
	}                                             
	
	public string ReplaceText = string.Empty;
	public string ReplaceWith = string.Empty;

	private Text text;

	private void OnEnable()                                                                                   
	{                                                                                                         
		GetText();
	}

	private void GetText()
	{
		text = GetComponent<Text>();
	}

	public void OnTextLocalised()
	{
		StartCoroutine("AddText");																  
	}

	IEnumerator AddText()
	{
		// Waiting lets the newly localised text be in place before it is edited; the Text is
		// fetched again if the cached one is missing.
		yield return new WaitForEndOfFrame();
		
		if(!text)
		{
			GetText();
		}
		string m_text = text.text;
		// string.Replace throws on an empty ReplaceText, so it must be set before this runs.
		m_text = m_text.Replace(ReplaceText, ReplaceWith);
		text.text = m_text;
	}
}
