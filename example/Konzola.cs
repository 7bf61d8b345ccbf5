/*
 * Runs the scene scripts from standard input: after scene 0 of Sceni.lista is loaded, each line is
 * one command, then 10 s of engine time pass and the active object tree is printed. Ekran refills
 * the shared objekti list in print order while printing, and Izvrsi looks up the N of a command in
 * that list, so N always refers to the last screen shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

//Konzola umesto ekrana: posle svake komande pusta 10 s vremena engine-a i ispisuje aktivne objekte, numerisane
public static class Konzola
{
    static readonly List<GameObject> objekti = new List<GameObject>();

    public static void Main()
    {
        Player.Start(Sceni.lista);
        // The first pass runs with an empty line, which Izvrsi ignores, so the first scene is
        // shown before any input is read; end of input (null) or quit ends the loop.
        for (string linija = ""; linija != null && linija != "quit"; linija = Console.ReadLine())
        {
            try
            {
                Izvrsi(linija.Split(' ', 3));
            }
            catch (Exception e)
            {
                // Methods called through MethodInfo.Invoke throw a TargetInvocationException, so
                // its inner exception is the one printed.
                Debug.Log(e.InnerException ?? e);
            }
            Player.Advance(10);
            Console.Write(Ekran());
        }
    }

    //type N tekst | click N metod [argument] | prazna linija
    static void Izvrsi(string[] delovi)
    {
        if (delovi[0] == "")
        {
            return;
        }
        GameObject go = objekti[int.Parse(delovi[1])];
        // For click, the rest of the line splits into a method name and at most one argument, e.g.
        // "click 5 SetActive false" gives ["SetActive", "false"].
        string[] poziv = delovi[0] == "click" ? delovi[2].Split(' ', 2) : null;
        if (delovi[0] == "type")
        {
            go.GetComponent<TMP_InputField>().text = delovi.Length > 2 ? delovi[2] : "";
        }
        else if (poziv?[0] == "SetActive")
        {
            go.SetActive(bool.Parse(poziv[1]));
        }
        else if (poziv != null)
        {
            foreach (MonoBehaviour skripta in go.GetComponents<MonoBehaviour>())
            {
                // Matches by name and by parameter count, so a one-argument method is found only
                // when the command gives an argument; GetMethods lists public methods only, and
                // the first script with a match is used.
                MethodInfo metod = skripta.GetType().GetMethods().FirstOrDefault(m => m.Name == poziv[0] && m.GetParameters().Length == poziv.Length - 1);
                if (metod != null)
                {
                    metod.Invoke(skripta, poziv.Skip(1).Select(a => Convert.ChangeType(a, metod.GetParameters()[0].ParameterType)).ToArray());
                    return;
                }
            }
            Console.WriteLine("Objekat " + delovi[1] + " nema metod " + poziv[0]);
        }
        else
        {
            Console.WriteLine("Komande: type N tekst | click N metod [argument] | prazna linija | quit");
        }
    }

    public static string Ekran()
    {
        objekti.Clear();
        StringBuilder ekran = new StringBuilder("--- " + SceneManager.GetActiveScene().name + " ---\n");
        foreach (GameObject go in SceneManager.GetActiveScene().GetRootGameObjects().Prepend(globalScript.instance.gameObject))
        {
            Ispisi(go, 0, ekran);
        }
        return ekran.ToString();
    }

    static void Ispisi(GameObject go, int dubina, StringBuilder ekran)
    {
        // Checking activeSelf here skips the object together with its whole subtree, so none of
        // them gets a number or can be the target of a command.
        if (!go.activeSelf)
        {
            return;
        }
        var skripte = go.GetComponents<MonoBehaviour>().Where(s => !(s is TMP_InputField || s is TextMeshProUGUI)).Select(s => s.GetType().Name);
        TMP_InputField polje = go.GetComponent<TMP_InputField>();
        TextMeshProUGUI tekst = go.GetComponent<TextMeshProUGUI>();
        ekran.Append($"{objekti.Count,3} {new string(' ', 2 * dubina)}{go.name}");
        if (skripte.Any())
        {
            ekran.Append(" [" + string.Join(", ", skripte) + "]");
        }
        if (polje != null)
        {
            ekran.Append(" <" + polje.text + ">" + (polje.interactable ? "" : " (zakljucano)"));
        }
        if (tekst != null)
        {
            ekran.Append(": " + tekst.text.Replace("\n", " | "));
        }
        ekran.AppendLine();
        objekti.Add(go);
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Ispisi(go.transform.GetChild(i).gameObject, dubina + 1, ekran);
        }
    }
}
