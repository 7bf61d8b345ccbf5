/*
 * Handles the accept and change buttons of one satnica row, identified by an id set from outside.
 * Prihvati posts the id to the backend, shows the outcome and then loads scene index 1 whatever
 * the reply was, including after a network error. izmeni hands the same id to the
 * IzmeniSatnicuScript of whichever panel matches korisnik.rola and shows it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class prihvatiIzmeniScript : MonoBehaviour
{
    [HideInInspector]
    public int id;
    
   public void Prihvati()
   {
       StartCoroutine(this.prihvati());
   }

   /// <summary>
   /// Roles other than radnik and poslodavac do nothing, and the panel instance for the role must
   /// exist in the current scene or the call fails with a null reference.
   /// </summary>
   public void izmeni()
   {
       if(globalScript.instance.korisnik.rola == "radnik")
       {
           radnikPanelScript.instance.iss.id = this.id;
           radnikPanelScript.instance.iss.gameObject.SetActive(true);
       }
       if(globalScript.instance.korisnik.rola == "poslodavac")
       {
           poslodavacPanelScript.instance.iss.id = this.id;
           poslodavacPanelScript.instance.iss.gameObject.SetActive(true);
       }
   }

   private IEnumerator prihvati()
   {
       StartCoroutine(globalScript.instance.loadingTextAnimation());

       WWWForm forma = new WWWForm();
       forma.AddField("id",id);

        //ovde ce receno da se prihvati satnica

        using (UnityWebRequest www = UnityWebRequest.Post("http://127.0.0.1:3333/prihvatiSatnicu", forma))
        {
            www.timeout = 8;
            
            yield return www.SendWebRequest();
            
            if(www.isNetworkError ||www.isHttpError){
                /*ovde pise ako je doslo do greske sa bekendom
                   potrebno je ispisati ovu poruku da bi korisnik znao sta je pogresio ili sta je problem*/
                globalScript.instance.showOkMessage("System message", www.error);
                globalScript.instance.stopLoadingTextAnimatio();
                
            }else
            {  
                
                    // Any reply other than the exact text Uspesno shows a fixed message instead of
                    // the backend's own text.
                    if (www.downloadHandler.text == "Uspesno")
                    {
                         globalScript.instance.showOkMessage("System message", "Satnica je prihvacena");
                         globalScript.instance.stopLoadingTextAnimatio();
                    }
                    else
                    {
                        globalScript.instance.showOkMessage("System message", "Doslo je do greske,obratite se administratoru");
                        globalScript.instance.stopLoadingTextAnimatio();

                    }
                
            }
            SceneManager.LoadScene(1);
            
        }
   }
}
