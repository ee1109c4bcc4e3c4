/*
 * Holds the tutorial as data in an asset: an ordered array of serializable Phase records whose
 * fields the inspector groups under Header attributes. The class has no methods, so each field
 * acts only through the code that reads it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ValdaTro
{
	/// <summary>
	/// The tutorial's phases in order; TutorialManager loads one at a time.
	/// </summary>
	public class Tutorial : ScriptableObject
	{
		public Phase[] phases;

		[Serializable]
		public class Phase
		{
			[Header("Progress")]
			public bool blockPanel;
			public bool checkPoint;

			[Header("Panel to open")]
			public bool forceScene;
			/// <summary>
			/// This starts as an empty array rather than null, as texts starts as an empty list.
			/// </summary>
			public string[] scenes = new string[0];
			public int sceneSelected;

			[Header("Texts")]
			public List<string> texts = new List<string>();
			public bool canHideText;
			// The text shown, kept on the phase while it runs.
			[HideInInspector] public int textSelected;
			public bool textUp;
			public bool textMiddle;
			public bool textDown;

			[Header("Menu buttons")]
			public bool shopButton = true;
			public bool hammerButton = true;
			public bool materialsButton = true;
			public bool potionsButton = true;
			public bool missionButton = true;
			public bool galleryButton = true;
			public bool warehouseButton;
			public bool anim;

			[Header("Actions")]
			public bool createMission;
			public bool stopExtasis;
			public int gems;
			public bool giveAlwaysGems;
			public bool showWarehouse = true;

			[Header("Event that ends the phase")]
			public bool useEvents;
			public string classSelected;
			public string eventSelected;
		}
	}
}
