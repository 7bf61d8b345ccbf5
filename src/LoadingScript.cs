/*
 * Runs the startup server check. Start waits for checkForServer, which requests the server root
 * and sets serverAvailable only when the body is exactly "UspesnoPovezivanje". Start then either
 * loads the LogIn scene or shows a message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class LoadingScript : MonoBehaviour
{
    private bool serverAvailable = false;
    private string serverMessage = "";
    [Obsolete]
    private IEnumerator Start()
    {
        StartCoroutine(globalScript.instance.loadingTextAnimation());
        yield return StartCoroutine(checkForServer());
        if (serverAvailable)
        {
            SceneManager.LoadScene("LogIn");
        }
        else
        {
            // After a network or HTTP error serverMessage stays empty, so the generic offline text
            // is shown; any other unexpected body is shown as it arrived.
            if (string.IsNullOrEmpty(serverMessage))
            {
                globalScript.instance.showOkMessage("System message", "Server is offline");
            }
            else
            {
                globalScript.instance.showOkMessage("System message", serverMessage);
            }

        }
    }

    [Obsolete]
    private IEnumerator checkForServer()
    {
        using (UnityWebRequest www = UnityWebRequest.Get("http://localhost:3333"))
        {
            www.timeout = 10;
            yield return www.SendWebRequest();


            if (www.isNetworkError || www.isHttpError)
            {
                serverAvailable = false;
            }
            else
            {
                serverMessage = www.downloadHandler.text;
                if (serverMessage == "UspesnoPovezivanje")
                {
                    serverAvailable = true;
                }
                else
                {
                    serverAvailable = false;
                }
            }
        }
    }
}
