/*
 * Shows the given string as the text of a title row.
 */
using RTLTMPro;
using UnityEngine;

public class ABTestGroupModeTitle : MonoBehaviour
	{
		public RTLTextMeshPro Title;

		public void Init(string title)
		{
			Title.text = title;
		}
	}
