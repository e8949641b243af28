/*
 * Starts the named MasterAudio playlist shortly after load, unless it is already the one playing,
 * so music carried across scenes is not restarted.
 */
using UnityEngine;

/// <summary>
/// 不死的BGM
/// </summary>
public class BGMStayCtrl : MonoBehaviour
{
	//播放什么曲目
	public string MusicName = "Cover";

	//开始的时候播放 需要用延迟调用（Invoke）
	void Start ()
	{
		Invoke ("PlayBGM", 0.1f);
	}

	//实际播放音乐的方法
	void PlayBGM()
	{
		if (MasterAudio.OnlyPlaylistController.PlaylistState != PlaylistController.PlaylistStates.Playing)
		{
			MasterAudio.StartPlaylist (MusicName);
		}
		if (MasterAudio.OnlyPlaylistController.PlaylistName != MusicName)
		{
			MasterAudio.StartPlaylist (MusicName);
		}
	}
}
