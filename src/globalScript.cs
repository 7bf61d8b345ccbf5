/*
 * Keeps one persistent object that holds the logged-in user's data and the shared dialogs, which
 * other scripts reach through the static instance. Awake stores the instance and keeps the object
 * across scene loads, so korisnik and its nested lists survive the scene reloads done by the panel
 * scripts. The nested Serializable classes give the shape JsonUtility fills from backend JSON: a
 * Korisnik with lists of Poslodavac and Radnik, and each Radnik with a list of Satnice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using TMPro;
using UnityEngine.SceneManagement;

public class globalScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other scripts reach the dialogs and korisnik only through this field, so it is
    /// null until this object has woken.
    /// </summary>
    public static globalScript instance;

    public Korisnik korisnik;//ovde cu imati sve podatke ulogovanog korisnika


    [Header("okDialog")]
    [SerializeField]
    private GameObject okMessageGO;
    [SerializeField]
    private TextMeshProUGUI okTitle;
    [SerializeField]
    private TextMeshProUGUI okMessageText;

    [Header("loadingGo")]
    [SerializeField]
    private GameObject loadingGO;
    [SerializeField]
    private TextMeshProUGUI loadingText;

        [Header("yesNoDialog")]
    [SerializeField]
    private GameObject yesNoMessageGO;
    [SerializeField]
    private TextMeshProUGUI yesNoTitle;
    [SerializeField]
    private TextMeshProUGUI yesNoMessageText;
    /// <summary>
    /// 0 means no answer yet; setAnswer stores the clicked button's id, and showYesNoMessage waits
    /// until the value is nonzero.
    /// </summary>
    [HideInInspector]
    public int yesNoAnswer;

    void Awake()
    {
        this.korisnik = new Korisnik();
        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    public void showOkMessage(string title, string message)
    {
        okTitle.text = title;
        okMessageText.text = message;
        okMessageGO.SetActive(true);
    }

    /// <summary>
    /// Callers must run this with yield return StartCoroutine and read yesNoAnswer after it ends.
    /// The answer is polled every 0.5 s, so the dialog closes up to half a second after a click,
    /// and setAnswer(0) would not end the wait.
    /// </summary>
    public IEnumerator showYesNoMessage(string title, string message){
        yesNoAnswer =0;
        yesNoTitle.text = title;
        yesNoMessageText.text = message;
        yesNoMessageGO.SetActive(true);
        while (yesNoAnswer==0)
        {
              yield return new WaitForSeconds(0.5f);
        }
        yesNoMessageGO.SetActive(false);
        
    }


    public void setAnswer(int answerId){
        this.yesNoAnswer = answerId;
    }

    /// <summary>
    /// Loops while loadingText is active in the hierarchy. The pointer wraps after the fourth frame
    /// (index 3 becomes 4, which is reset to 0), so the text cycles from Loading to Loading... once
    /// every 4 s.
    /// </summary>
    public IEnumerator loadingTextAnimation(){
        this.loadingGO.SetActive(true);
        string[] text = {"Loading","Loading.","Loading..","Loading..."};
        int pointer = 0;
        while(loadingText.gameObject.activeInHierarchy){
            this.loadingText.text = text[pointer];
            pointer++;
            if(pointer>=text.Length){
                pointer = 0;
            }
            yield return new WaitForSeconds(1f);
        }

    }

    public void stopLoadingTextAnimatio(){
        StopCoroutine(this.loadingTextAnimation());
        this.loadingGO.SetActive(false);
    }

    [System.Serializable]
    public class Korisnik{
        /*ovde cu samo definisati kako korisnik izgleda kako bih ga mogao primiti sa bekenda
         i podatci su u JSON formatu*/

        public int id; //id
        public string ime;
        public string prezime;
        public string email;
        public string lozinka;
        public string rola;
        public string ime_firme;
        public List<Poslodavac> poslodavci;
        public List<Radnik> radnici;

    }

    [System.Serializable]
    public class Poslodavac{
        public string ime_firme;
        public string moze_da_koristi;
    }

    [System.Serializable]
    public class Radnik{
        public int id; 
        public string ime;
        public string prezime;
        public string email;
        public string lozinka;
        public string broj_telefona;
        public string ime_firme;
        public string satnica;
        public List<Satnice> satnice;

    }

    [System.Serializable]
    public class Satnice{
        public int id;
        public string status;
        public string datum;
        public string sati_od_do;
        public float satnica;
    }

}
