/*
 * Handles scene changes, the shared static reset and background music. JumpScene plays a close
 * animation on the trandision child, waits a second, clears the Mother_Move and Kid_Move statics
 * and loads the scene; isRunning drops repeat requests meanwhile. PlayBGM stops the current track
 * and plays the named child under sound. OneMuteTime briefly dips that track and fades it back.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine;

public class sceneManager : MonoBehaviour
{
    bool isRunning;
    public void JumpScene(string _sceneName){
        StartCoroutine(CT_JumpScene(_sceneName));
    }

    private IEnumerator CT_JumpScene(string _sceneName){
        if(isRunning){
            yield break;
        }

        isRunning = true;
        transform.Find("trandision").GetComponent<Animator>().Play("close");
        yield return new WaitForSeconds(1);
        // Reset before loading, so the next stage starts with no kids and no goals counted.
        Num_zero();
        SceneManager.LoadScene(_sceneName);
        yield return null;
        isRunning = false;
    }

    public void Num_zero()
    {
        Mother_Move.Mama_Num = 0;
        Mother_Move.Kids_List.Clear();
        Mother_Move.GoHome_flag = false;
        Kid_Move.Goal_count = 0;
    }


    AudioSource PlayingBGM;

    public void PlayBGM(string BGMname){
        if(PlayingBGM != null){
            PlayingBGM.Stop();
        }

        // An unknown name leaves the previous track stopped and still held in PlayingBGM.
        if(transform.Find("sound/" + BGMname) && transform.Find("sound/" + BGMname).GetComponent<AudioSource>()){
            PlayingBGM = transform.Find("sound/" + BGMname).GetComponent<AudioSource>();
            PlayingBGM.Play();
        }
    }

    bool isRunning_OneMuteTime;
    public void OneMuteTime(float sec){
        StartCoroutine(CT_OneMuteTime(sec));
    }

    

    private IEnumerator CT_OneMuteTime(float sec){
        if(isRunning_OneMuteTime){
            yield break;
        }

        isRunning_OneMuteTime = true;

        // Drops to 0.01 for a second, then rises linearly back to the stored volume over about a
        // second; calls made during a dip are ignored. With a base of 0.5, halfway gives 0.01 +
        // 0.49 × 0.5 = 0.255.
        float baseVolume = PlayingBGM.volume;
        PlayingBGM.volume = 0.01f;
        yield return new WaitForSeconds(1f);
        
        //フェードイン
        
        for(float i = 0; i < 1; i += 1*Time.deltaTime){
            PlayingBGM.volume = 0.01f + (baseVolume-0.01f) * i;
            yield return null;
        }

        PlayingBGM.volume = baseVolume;
        yield return null;
        isRunning_OneMuteTime = false;
    }
        
}
