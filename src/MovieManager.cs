/*
 * Stores which movies the player has obtained as PlayerPrefs flags, one key per movie name.
 */
using UnityEngine;

public class MovieManager {

	const string KEY_HEADER = "KEY_MOVIE_";

	public static void GetMovie(string moviename) {
		PlayerPrefs.SetInt(KEY_HEADER + moviename, 1);
		PlayerPrefs.Save();
	}
	
	public static bool IsGetMovie(string moviename) {
		// A missing key returns -1, so a movie counts as obtained only after GetMovie has stored
		// 1.
		return (PlayerPrefs.GetInt(KEY_HEADER + moviename, -1) == 1);
	}
}
