using UnityEngine;

public class SoundMgr : MonoBehaviour
{
    public static SoundMgr instance = null;

    public AudioSource bgmSource;           // BGM 재생용 오디오 소스
    public AudioSource sfxSource;           // 효과음 재생용 오디오 소스
    public bool isVibrationOn = true;       // 진동 사용 여부

    // BGM 켬/끔 (PlayerPrefs "bgm" : 0 켬, 1 끔)
    public bool IsBGMOn
    {
        get { return !bgmSource.mute; }
        set
        {
            bgmSource.mute = !value;
            PlayerPrefs.SetInt("bgm", value ? 0 : 1);
        }
    }

    // 효과음 켬/끔 (PlayerPrefs "sfx" : 0 켬, 1 끔)
    public bool IsSoundEffectOn
    {
        get { return !sfxSource.mute; }
        set
        {
            sfxSource.mute = !value;
            PlayerPrefs.SetInt("sfx", value ? 0 : 1);
        }
    }

    void Awake()
    {
        // ------ 싱글톤 인스턴스 초기화 ------ 
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // BGM 교체 (이미 재생 중인 곡이면 그대로 둔다)
    public void SwapBGM(AudioClip clip)
    {
        if (bgmSource.clip == clip && bgmSource.isPlaying)
        {
            return;
        }
        bgmSource.clip = clip;
        bgmSource.loop = true;
        bgmSource.Play();
    }

    // 효과음 출력 (효과음이 꺼져 있거나 클립이 없으면 출력 안 함)
    public void PlaySFX(float volume, AudioClip clip)
    {
        if (IsSoundEffectOn && clip != null)
        {
            sfxSource.PlayOneShot(clip, volume);
        }
    }

    public void StopBGM()
    {
        bgmSource.Stop();
    }

    public void StopAllSound()
    {
        bgmSource.Stop();
        sfxSource.Stop();
    }
}
