using UnityEngine;

public enum Music
{
    BUTTON, UNDO, CHIPS
}

public enum Effects
{
    PLACE_BETS, NO_MORE_BET, WIN, WIN_JJ, COIN_ANIMATION, FINAL_CHANCE, WHEEL1, WHEEL2,
    RED, BLACK, GREEN, BET_STW, BUTTON_STW, AFTER_SPIN_STW
}

/// <summary>
/// One AudioSource a clip: music and effects are indexed by their enum, numbers by the number.
/// While muted nothing starts playing.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    public AudioSource[] music;
    public AudioSource[] effects;
    public AudioSource[] numbers;
    public bool muted;

    void Awake()
    {
        Instance = this;
    }

    public void PlayMusic(Music m)
    {
        Play(music[(int)m]);
    }

    public void PlayEffects(Effects e)
    {
        Play(effects[(int)e]);
    }

    public void PlayNumberSounds(int n)
    {
        Play(numbers[n]);
    }

    public void Mute(bool b)
    {
        muted = b;
    }

    void Play(AudioSource source)
    {
        if (!muted)
        {
            source.Play();
        }
    }
}
