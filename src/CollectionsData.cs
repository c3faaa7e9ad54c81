/*
 * Asset data for a collection screen: a title in each language plus a list of movies with
 * localized names and images.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectionsData : ScriptableObject {

	public string TitleJP;
	public string TitleEn;

	public List<CollectionsItem> collection;

	[System.Serializable]
	public class CollectionsItem {
		public string MovieName;
		public string NameJP;
		public Sprite ImageJP;
		public string NameEN;
		public Sprite ImageEN;
		
	}
}
