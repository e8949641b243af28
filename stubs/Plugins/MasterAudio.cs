// Plain stand-in for Master Audio (not rebuilt): no audio device; it records the playlist that plays (kept
// across scene loads) and the sound groups played, and keeps the two volumes in PlayerPrefs.
using System.Collections.Generic;
using UnityEngine;

public class MasterAudio
{
	static readonly PlaylistController playlist = new PlaylistController();
	static readonly HashSet<string> playing = new HashSet<string>();
	// Every sound group played, in order (for tests).
	public static List<string> playedSounds = new List<string>();

	public static PlaylistController OnlyPlaylistController => playlist;
	public static bool IsSoundPlaying(string soundGroup) => playing.Contains(soundGroup);

	public static void StartPlaylist(string playlistName)
	{
		playlist.PlaylistName = playlistName;
		playlist.PlaylistState = PlaylistController.PlaylistStates.Playing;
	}

	public static void PlaySound(string soundGroup)
	{
		playing.Add(soundGroup);
		playedSounds.Add(soundGroup);
	}

	public static void PlaySound3DAtVector3(string soundGroup, Vector3 position) => PlaySound(soundGroup);
	public static void StopAllOfSound(string soundGroup) => playing.Remove(soundGroup);
	public static void StopAllPlaylists() => playlist.PlaylistState = PlaylistController.PlaylistStates.Stopped;

	public static void StopEverything()
	{
		StopAllPlaylists();
		playing.Clear();
	}
}

public class PlaylistController
{
	public enum PlaylistStates { NotInScene, Stopped, Playing }
	public PlaylistStates PlaylistState { get; internal set; } = PlaylistStates.Stopped;
	public string PlaylistName { get; internal set; } = "";
}

// Volumes: null when never set; 0 is muted.
public static class PersistentAudioSettings
{
	static float? Get(string key) => PlayerPrefs.HasKey(key) ? PlayerPrefs.GetFloat(key) : (float?)null;
	static void Set(string key, float? v) { if (v.HasValue) PlayerPrefs.SetFloat(key, v.Value); }   // callers never set null

	public static float? MixerVolume { get => Get("MA_MixerVolume"); set => Set("MA_MixerVolume", value); }
	public static float? MusicVolume { get => Get("MA_MusicVolume"); set => Set("MA_MusicVolume", value); }
}
