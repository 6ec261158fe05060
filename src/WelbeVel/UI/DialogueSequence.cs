/*
 * Serializable dialogue data: a sequence of entries, each with a name, multi-line text and a
 * sprite.
 */
using UnityEngine;
using System;

namespace WelbeVel.UI{
	[Serializable]
	public class DialogueSequence
	{
		public Dialogue[] Dialogues;
		
	}
	
	[Serializable]
	public class Dialogue
	{
		public string Name;
		
		[Multiline(3), Space(5)]
		public string Text;
        public Sprite Sprite;
	}
}
