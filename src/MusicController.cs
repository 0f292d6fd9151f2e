using UnityEngine;

public class MusicController: MonoBehaviour
{
    private AudioSource ausIntro;
    private AudioSource ausLoop;

    public AudioClip intro;
    public AudioClip loop;

    [Header("タイトルだけ-0.2f")]
    public float loopStartOffset;


    void Start()
    {
        //2つのAudioSourceを、指定したところに作る
        ausIntro = gameObject.AddComponent<AudioSource>();
        ausLoop = gameObject.AddComponent<AudioSource>();

        //自動再生を切っておく(個別に制御したいので。)
        ausIntro.playOnAwake = false;
        ausLoop.playOnAwake = false;

        // Only the second source loops. It starts after the intro's length in seconds, samples
        // divided by frequency, plus loopStartOffset. For example, 441000 samples at 44100 Hz
        // start the loop 10 s after the intro, or 9.8 s with an offset of -0.2.
        ausLoop.loop = true;

        //AudioClipをAudioSourceにセットする
        ausIntro.clip = intro;
        ausLoop.clip = loop;


        //イントロを再生
        ausIntro.PlayScheduled(AudioSettings.dspTime);

        //ループ箇所を再生。イントロの再生終了時間をもとに予約。
        ausLoop.PlayScheduled( AudioSettings.dspTime + ((float)ausIntro.clip.samples / ausIntro.clip.frequency) + loopStartOffset );

    }


    void Update()
    {
        
    }
}
