/*
 * A singleton turns an audio kind and an integer index into a clip name by casting the index to
 * that kind's enum, loads the clip from Resources on every call, and hands it to GlobalController
 * to play.
 */
using UnityEngine;

/// <summary>
/// Plays the voice clips Resources/Audio/&lt;AudioType&gt;/&lt;clip enum name&gt; on GlobalController's SoundSource.
/// </summary>
public class AudioController
{
    private static readonly AudioController singleInstance = new AudioController();

    public static AudioController Instance
    {
        get
        {
            return singleInstance;
        }
    }

    public enum AudioType
    {
        HintAudio,
        PetAudio,
    }

    public enum PetType
    {
        Pway,
    }

    /// <summary>
    /// PlayAudio receives these members by position, counting from 0, so inserting or reordering a
    /// member changes which clip every later index plays.
    /// </summary>
    public enum HintAudioType
    {
        Good_Morning,
        Can_I_Still_Play_Play_Attention,
        Please_Click_Layer,
        Guide_Lay_Training_Check,
        Guide_Lay_Training,
        We_Find_You_Didnt_Finish_Yesterdays_Training,
        You_Have_Not_Trained_For_Up_To_Three_Months,
        GuideLayActiveness,
        GuideLayCourseComplete,
        GuideLayOverCount,
        GuideLayLimitCourse,
        Long_Life_To_You,
        Plaease_Insiste,
        Please_Chose_Colour,
        RightEye_Is_Okay,
        Right_Eye_Is_Not_Okay,
    }

    /// <summary>
    /// interrupt stops the clip playing and plays this one in its place; otherwise it plays over it.
    /// </summary>
    public void PlayAudio(AudioType type, int audio, bool interrupt = true)
    {
        // Every type other than HintAudio reads the index as a PetType. For example, HintAudio
        // with 2 loads "Audio/HintAudio/Please_Click_Layer". An undefined index such as 99 becomes
        // the name "99".
        string clipName = type == AudioType.HintAudio ? ((HintAudioType)audio).ToString() : ((PetType)audio).ToString();
        AudioClip clip = Resources.Load<AudioClip>("Audio/" + type + "/" + clipName);
        if (interrupt)
        {
            GlobalController.Instance.PlayVoice(clip);
        }
        else
        {
            GlobalController.Instance.SoundSource.PlayOneShot(clip);
        }
    }
}
