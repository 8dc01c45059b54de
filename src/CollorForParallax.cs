/*
 * A settings asset that holds a list of colour sets, each with a top and a bottom colour for the
 * level, challenge, boss and arena modes. The static instance property loads the asset from a
 * Resources folder on first use. If no asset with that name is found, it creates an empty
 * in-memory instance instead.
 */
using System;
using UnityEngine;
using System.Collections.Generic;



	public class CollorForParallax : ScriptableObject 
	{

		private const string ISNSettingsAssetName  = "CollorForParallax";
		private const string ISNSettingsPath         = "Resources";
		private const string ISNSettingsAssetExtension = ".asset";

		public List<Currency> Location = new List<Currency>();

	private static CollorForParallax _instance = null;

	/// <summary>
	/// Caches the first result, so every later call returns the same object. The fallback instance
	/// has an empty Location list, so callers that index into it must allow for that.
	/// </summary>
	public static CollorForParallax instance {
		get {
			if(_instance == null) {
				
				_instance =  Resources.Load(ISNSettingsAssetName) as CollorForParallax;
				if (_instance ==  null) {
					_instance = ScriptableObject.CreateInstance<CollorForParallax>();
				}
			}
			return _instance;
		}
	}




		/// <summary>
		/// Marked Serializable so that Unity saves each entry inside the asset and shows it in the
		/// inspector.
		/// </summary>
		[Serializable]
		public class Currency :  object {

			[HeaderAttribute("FOR LEVEL")]
			public Color ColorLvl1Top = new Color();
			public Color ColorLvl2Botom = new Color();

			[HeaderAttribute("FOR CHALANGER")]
			public Color ColorChal1Top = new Color();
			public Color ColorChal2Botom = new Color();

			[HeaderAttribute("FOR BOSS")]
			public Color ColorBoss1Top = new Color();
			public Color ColorBoss2Botom = new Color();

			[HeaderAttribute("FOR ARENA")]
			public Color ColorArena1Top = new Color();
			public Color ColorArena2Botom = new Color();
		}
	}
