/*
 * Plays every sound through the one audioSource. The in-game background is its looping main clip,
 * and every other clip is a one-shot layered over it.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    public AudioSource audioSource;

    public AudioClip ingameBackgroundClip;
    public AudioClip moveCardClip;
    public AudioClip betClip;
    public AudioClip checkClip;
    public AudioClip foldClip;
    public AudioClip playerTurnClip;

    public void PlayIngameBackgroundSound()
    {
        audioSource.clip = ingameBackgroundClip;
        audioSource.loop = true;
        audioSource.Play();
    }

    /// <summary>
    /// PlayOneShot leaves the looping main clip playing.
    /// </summary>
    public void PlayMoveCardSound()
    {
        audioSource.PlayOneShot(moveCardClip);
    }

    public void PlayBetSound()
    {
        audioSource.PlayOneShot(betClip);
    }

    public void PlayCheckSound()
    {
        audioSource.PlayOneShot(checkClip);
    }

    public void PlayFoldSound()
    {
        audioSource.PlayOneShot(foldClip);
    }

    public void PlayPlayerTurnSound()
    {
        audioSource.PlayOneShot(playerTurnClip);
    }
}
