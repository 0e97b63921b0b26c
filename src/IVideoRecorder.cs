/*
 * Declares a recorder contract covering setup, recording, broadcasting, playback, thumbnails, clip
 * lookup and sharing.
 */
using UnityEngine;
using System;

public interface IVideoRecorder
{
    bool IsSupported();
    void Initialize();
    void SetMetaData();
    /// <summary>
    /// The callback parameter is optional and defaults to null.
    /// </summary>
    void PlayLastRecording(Action videoPreviewOpened = null);
    void StartRecording();
    void StopRecording();
    void PauseRecording();
    void ResumeRecording();
    void StartBroadcasting();
    void StopBroadcasting();
    Sprite GetThumbnail();
    void GetClips(string searchQuery, Action callback);
    void Share();
}
