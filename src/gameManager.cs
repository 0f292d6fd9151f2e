/*
 * Runs one stage by counting down the cats still to bring home. After an opening delay it shows
 * the ready sign and starts the timer and game music. When the count reaches zero it stops the
 * timer, shows the clear screen and switches to the clear music through sceneManager. It also
 * plays random voice lines with a one-second cooldown per speaker, and a footstep loop that grows
 * louder as the mother nears the closest yankee. Three coroutines started in Start run for the
 * object's lifetime; B, N, M and V trigger each voice and a cat arrival by hand.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class gameManager : MonoBehaviour
{
    private sceneManager sceneManager;
    bool isClear;

    /// <summary>
    /// targetScore is the number of cats left to bring home; ui_score shows it and CatGoHome lowers
    /// it.
    /// </summary>
    [Header("▼ここをいじるんや")]
    public int targetScore;


    [Header("******以下触るな！*******")]
    [SerializeField] GameObject ui_readyGo;
    [SerializeField] ui_score ui_score;
    [SerializeField] ui_timer ui_timer;
    [SerializeField] GameObject ui_stageClear;


    // Use this for initialization
    void Start() {
        // Needs an object named sceneManager in the scene; music changes and volume dips go
        // through it.
        this.sceneManager = GameObject.Find("sceneManager").GetComponent<sceneManager>();
        this.ui_score.ReloadScore(targetScore);

        StartCoroutine(CT_Opening());
        StartCoroutine(CT_YankiStepSE());
        StartCoroutine(CT_CoolTimeCount());

        
    }

    void Update(){
        if(Input.GetKeyDown(KeyCode.B)){
            PlayCV_mama();
        }
        if(Input.GetKeyDown(KeyCode.N)){
            PlayCV_Kid();
        }
        if(Input.GetKeyDown(KeyCode.M)){
            PlayCV_yanky();
        }
        if(Input.GetKeyDown(KeyCode.V)){
           CatGoHome(1);       
        }
    }

    private IEnumerator CT_Opening()
    {
        // 1.5 s before the ready sign, then 1.2 s more before the timer and game music start.
        yield return new WaitForSeconds(1.5f);
        ui_readyGo.SetActive(true);
        yield return new WaitForSeconds(1.2f);
        this.ui_timer.TimerStart();
        this.sceneManager.PlayBGM("BGM_game");
        yield return null;
    }

    public void CatGoHome(int _length){
        // Each kid arriving home calls this with 1, so a target of 5 and a line of 3 kids leaves
        // 2.
        targetScore -= _length;
        // Clamped to zero; extra arrivals after clearing leave the clear as it is.
        if( targetScore <= 0 )
        {
            targetScore = 0;
            if(!isClear) StageClear();
        }

        this.ui_score.ReloadScore( targetScore );
    }

    private void StageClear(){
        // isClear also makes any later voice line dip the music.
        isClear = true;
        this.ui_timer.TimerStop();

        ui_stageClear.SetActive(true);
        this.sceneManager.PlayBGM("BGM_clear");
    }

    const float yankiStepSE_maxRange = 8f;
    const float yankiStepSE_minRange = 1f;

    private IEnumerator CT_YankiStepSE(){
        float volumeRate = 1f;

        // Waits until MapObj has at least one child. The yankees and the mother are then found
        // once, by exact clone name.
        Transform mapObj = GameObject.Find("MapObj").transform;
        while(true){
            if(mapObj.childCount != 0) break;
            yield return null;
        }

        //共通の親の子オブジェクト配列のカウント
        int arrayCount = 0;
        foreach(Transform a in mapObj)
        {
            if(a.name == "Yanky_Master(Clone)")
            {
                arrayCount++;
            }
        }
        Debug.Log(arrayCount);

        //オブジェクト配列の生成
        GameObject[] yankiObjects = new GameObject[arrayCount];
        GameObject mamaObject = null;
        arrayCount = 0;

        //オブジェクト配列に親の子オブジェクトを格納
        foreach(Transform a in mapObj)
        {
            if(a.name == "Yanky_Master(Clone)")
            {
                yankiObjects[arrayCount] = a.transform.gameObject;
                arrayCount++;
            }
            if(a.name == "Mama_cat_Master(Clone)")
            {
                mamaObject = a.transform.gameObject;
            }
        }

        //足音SE
        AudioSource[] SE = new AudioSource[2];
        for(int i=0; i < SE.Length ; i++){
            SE[i] = transform.Find("yanki_stepSE/SE_" + i).GetComponent<AudioSource>();
        }
        int playID = 0;

        //足音ループ
        float range = 99;
        while(true){
            //距離計算
            range = 99;
            for(int i=0; i<yankiObjects.Length; i++){
                // range starts at 99 and ends as the distance to the closest yankee. With no
                // yankees it stays 99 and the volume is 0.
                if(Vector3.Distance(mamaObject.transform.position, yankiObjects[i].transform.position) < range){
                    range = Vector3.Distance(mamaObject.transform.position, yankiObjects[i].transform.position);
                }
            }
            if(range < yankiStepSE_minRange){
                volumeRate = 1;
            }else if(yankiStepSE_minRange <= range && range < yankiStepSE_maxRange){
                // Linear falloff: under 1 unit is full volume, 4 units gives 1 - 4/8 = 0.5, and 8
                // or more is silent. The result is then scaled by 0.4.
                volumeRate = 1 - (range / yankiStepSE_maxRange);
            }else{
                volumeRate = 0;
            }
            for(int i = 0 ; i< SE.Length ; i++){
                SE[i].volume = volumeRate * 0.4f;
            }
            

            

            // Alternates SE_0 and SE_1 under yanki_stepSE every half second, playing even at
            // volume 0.
            SE[playID].Play();
            playID++;
            if(SE.Length <= playID){
                playID = 0;
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void PlayCV_yanky(){
        // Each speaker has its own cooldown. A call within a second of that speaker's last
        // accepted one is dropped.
        if(0 < voiceCoolTime_yanky)return;
        voiceCoolTime_yanky = 1;
        PlayRandomCV("CV_yanky");
    }
    public void PlayCV_mama(){
        if(0 < voiceCoolTime_mama) return;
        voiceCoolTime_mama = 1;
        PlayRandomCV("CV_mama");
    }
    public void PlayCV_Kid(){
        if(0 < voiceCoolTime_kid) return;
        voiceCoolTime_kid = 1;
        PlayRandomCV("CV_kid");
    }

    void PlayRandomCV(string _name){

        Transform CVs = transform.Find(_name);

        if(isClear){
            // After clearing, each voice line also briefly lowers the music.
            this.sceneManager.OneMuteTime(1);
        }

        // Picks CV_0 to CV_(n-1) from the n children, so the children must be named in that
        // sequence.
        int randomID = Random.Range(0,CVs.childCount);
        if(CVs.transform.Find("CV_" + randomID).GetComponent<AudioSource>()){
                CVs.transform.Find("CV_" + randomID).GetComponent<AudioSource>().Play();
            }

    }


    float voiceCoolTime_yanky;
    float voiceCoolTime_mama;
    float voiceCoolTime_kid;
    /// <summary>
    /// Lowers every cooldown by elapsed time each frame with no floor, so they go negative and stay
    /// ready.
    /// </summary>
    private IEnumerator CT_CoolTimeCount(){
        while(true){
            voiceCoolTime_yanky -= 1*Time.deltaTime;
            voiceCoolTime_mama -= 1*Time.deltaTime;
            voiceCoolTime_kid -= 1*Time.deltaTime;
            yield return null;
        }
    }

}
