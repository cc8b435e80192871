/*
 * Serializable settings for one clip entry: an audio clip with its volume, and an animation clip
 * with its source object, speed and repeat count, laid out in the FullInspector with labels and
 * margins. playStart, timeTouch and playCounter are runtime state that is not serialized and is
 * hidden in the inspector.
 */
using FullInspector;
using UnityEngine;

[System.Serializable]
public class AnimClipItemData
{

    [FullInspector.Comment(FullInspector.CommentType.None, "Аудио клип")]
    [ FullInspector.Margin(8)]
    public AudioClip audioClip;
    [System.NonSerialized] [HideInInspector] public bool playStart;
    [System.NonSerialized] [HideInInspector] public float timeTouch;

    [FullInspector.Comment(FullInspector.CommentType.None, "Аним клип")]
    [FullInspector.Margin(8)]
    public AnimationClip animClip;
    [FullInspector.Margin(12)]
    public GameObject animSource;

    [FullInspector.Comment(FullInspector.CommentType.None, "Скорость проигывания клипа")]
    [FullInspector.Margin(16)]
    public float speed = 1;

    [FullInspector.Comment(FullInspector.CommentType.None, "Колличество повторов клипа")]
    public int repeat = 1;
    /// <summary>
    /// Starts at 1 on each new instance, the same as the default repeat.
    /// </summary>
    [System.NonSerialized] [HideInInspector] public int playCounter = 1;
    [FullInspector.Margin(8)]
    [FullInspector.Comment(FullInspector.CommentType.None, "Громкость аудио клип")]
    public float volume = 1;


}
