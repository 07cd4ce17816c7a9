using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;
using Sfs2X.Logging;

public class DB_Removables : MonoBehaviour
{
    public GameObject[] removables;   // ok  Lambda / 1-2-3-4-5 : Thrower / 6-7-8-9-0 : Rocloc
    private SmartFox smartFox;
    private System.Collections.BitArray tab;
    private static string levelCod = string.Empty;
    public bool debug = true;
    private string loginErrorMessage = string.Empty;
    private bool joinRoomOk;

    private string typeRemov;
    private int index;

    public DB_Removables()
    {
    }

    void Awake()
    {
        // Obtain shortcut reference to SmartFox client instance
        if (SFS2X_Connection.IsInitialized)
        {
            smartFox = SFS2X_Connection.Connection;
        }
        else
        {
            smartFox = new SmartFox();
        }
        // Register callback delegates
        SubscribeEvents();

        tab = new System.Collections.BitArray(removables.Length);
        for (int i = 0; i < tab.Length; i++) //one boolean per removable, all at true
        {
            tab[i] = true;
        }
    }

    private void SubscribeEvents()
    {
        smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);

    }

    void UnSubscribeEvents()
    {
        smartFox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
           
    }

    void Start()
    {
        StartCoroutine(GetRights(1.0F)); //Jan. 15: during 1 Second we fetch the rights code level that had been set up during set_rights
                                         //We will use these Strings to condition the delete/reactivate commands on removables
                                         //if able to rights, actually prints out well: levelCod = "123456", "1111111", "01Reg" 
    }

    IEnumerator GetRights(float delay)
    {
        yield return new WaitForSeconds(delay);
        levelCod = StaticSwitches.levelCode;
        
    }

    // Update is called once per frame
    void Update()
    {
        if (DB_MA_FugaceItems_02.spells__actifs == true)                 //only the spell master is to trigger these commands
        {
            if (Input.GetKeyDown("[0]") && EnterKeyFree() && CheckRights("90") == true)
            {
                typeRemov = "00"; //ok
                ReinstallOneOrAllRemovable(typeRemov);
            }
            if (Input.GetKeyDown("[1]") && EnterKeyFree() && CheckRights("91") == true)
            {
                Debug.Log("suis dans removables avec [1]");
                typeRemov = "01";    //index = 0
                index = int.Parse(typeRemov);
                InitiateRemovable(typeRemov, index);
            }
            if (Input.GetKeyDown("[2]") && EnterKeyFree() && CheckRights("92") == true)
            {
                typeRemov = "02";
                index = int.Parse(typeRemov);
                InitiateRemovable(typeRemov, index);
            }
            if (Input.GetKeyDown("[3]") && EnterKeyFree() && CheckRights("93") == true)
            {
                typeRemov = "03";
                index = int.Parse(typeRemov);
                InitiateRemovable(typeRemov, index);
            }
            if (Input.GetKeyDown("[4]") && EnterKeyFree() && CheckRights("94") == true)
            {
                typeRemov = "04";
                index = int.Parse(typeRemov);
                //no 4dar presence pour le moment
            }
            if (Input.GetKeyDown("[5]") && EnterKeyFree() && CheckRights("95") == true)
            {
                typeRemov = "05";
                index = int.Parse(typeRemov);
                InitiateRemovable(typeRemov, index);
            }
            if (Input.GetKeyDown("[6]") && EnterKeyFree() && CheckRights("96") == true)
            {
                typeRemov = "06";
                index = int.Parse(typeRemov);
                InitiateRemovable(typeRemov, index);
            }
            if (Input.GetKeyDown("[7]") && EnterKeyFree() && CheckRights("97") == true)
            {
                typeRemov = "07";
                index = int.Parse(typeRemov);
                InitiateRemovable(typeRemov, index);
            }
            if (Input.GetKeyDown("[8]") && EnterKeyFree() && CheckRights("98") == true)
            {
                typeRemov = "08";
                index = int.Parse(typeRemov);
                InitiateRemovable(typeRemov, index);
            }
            if (Input.GetKeyDown("[9]") && EnterKeyFree() && CheckRights("99") == true)
            {
                typeRemov = "09";
                index = int.Parse(typeRemov);
                InitiateRemovable(typeRemov, index);
            }
        }
    }

    bool CheckRights(string spell)
    {
        bool ok = false;
        string spellXX = spell;

        string[] spellArrayGM = Rights.spellArrayGM;
        string[] spellArrayRC = Rights.spellArrayRC;
        string[] spellArrayLambda = Rights.spellArrayLambda;

        if (EnterKeyFree())
        {
            string cas;

            if (levelCod.Contains("01Reg"))
            {
                cas = "01Reg";   //res example
            }
            else
            {
                cas = levelCod;  //GM example //RC example
            }

            switch (cas)
            {
                case "111111":
                    for (int i = 0; i < spellArrayGM.Length; i++)
                    {
                        if (spellXX == spellArrayGM[i])
                        {
                            ok = true;
                            return ok;
                        }
                    }
                    break;
                case "01Reg":
                    for (int i = 0; i < spellArrayRC.Length; i++)
                    {
                        if (spellArrayRC[i] == spellXX)
                        {
                            ok = true;
                            return ok;
                        }
                    }
                    break;
                case "123456":
                    for (int i = 0; i < spellArrayLambda.Length; i++)
                    {
                        if (spellArrayLambda[i] == spellXX)
                        {
                            ok = true;
                            return ok;
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        else
        {
            return ok; // resultat stops here if onre ten "true"
        }
        return ok;
    }

    void InitiateRemovable(string element, int item)
    {
        //if element in full, suppress it
        if (tab[item] == true)
        {
            SuppressOneRemovable(element);
            tab[item] = false;
            MonoBehaviour.print(tab[item] + ", " + "index = " + item + ", element = " + element);
        }  //otherwise, rEinstall one or all of them
        else
        {
            ReinstallOneOrAllRemovable(element);
            tab[item] = true;
            MonoBehaviour.print(tab[item]);
        }
    }


    bool EnterKeyFree()
    {
        return true;
    }

    #region Requests to server

    /// <summary>
    /// gets element [X] : Supressed Removbale [X]
    /// Cmd : Sup
    /// </summary>
    /// <param name="remov">[number] indetifying the removable to suppress</param>
    private void SuppressOneRemovable(string remov)
    {
        int presence = 0;         // not used yet
        SFSObject spellParams = new SFSObject();         // pb de conformité de signale si declaré en param de la fonction, quand appellée par la classe DB_Removables
        spellParams.PutUtfString("cmd", "Sup");
        spellParams.PutUtfString("remov", remov);
        spellParams.PutInt("presence", presence);       // not used yet
        smartFox.Send(new ExtensionRequest("SupR", spellParams));
    }

    /// <summary>
    /// gets element [X] : Reinstalled Removble [X]
    /// Cmd: Ins
    /// </summary>
    /// <param name="remov">[number] indetifying the removable to reinstall</param>
    private void ReinstallOneOrAllRemovable(string remov)
    {  //remov for removable, presence for Client's presence in the room, 1 for yes!
        int presence = 1;
        SFSObject spellParams = new SFSObject();
        spellParams.PutUtfString("cmd", "Ins");
        spellParams.PutUtfString("remov", remov);
        spellParams.PutInt("presence", presence);
        smartFox.Send(new ExtensionRequest("InsR", spellParams));
    }
    #endregion

    #region Reception from server


    /// <summary>
    /// gets element [X] : Suppress removbale [X]
    /// Cmd : Supp
    /// </summary>
    /// <param name="removElement">Suppressed removable number</param>
    void SuppressItem(string removElement)
    {
        //1/ no DestroyObject avec les suppressions via bouton, car si on switch de scène et revient sur la scène, ils ne s'affichent plus -sauf DestroyObject en dernier recours, dans le default
        switch (removElement)
        {
            case "01":
                removables[0].SetActive(false);
                break;
            case "02":
                removables[1].SetActive(false);
                break;
            case "03":
                removables[2].SetActive(false);
                break;
            case "04":
                removables[3].SetActive(false);
                break;
            case "05":
                removables[4].SetActive(false);
                break;
            case "06":
                removables[5].SetActive(false);
                break;
            case "07":
                removables[6].SetActive(false);
                break;
            case "08":
                removables[7].SetActive(false);
                break;
            case "09":
                removables[8].SetActive(false);
                break;
            case "10":
                removables[9].SetActive(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// gets element [X] : Reinstall removbale [X]
    /// Cmd : ReIn
    /// </summary>
    /// <param name="removElem">Reinstalled removable number</param>
    void ReinstallItem(string removElem)
    {
        switch (removElem)
        {
            case "01":
                removables[0].SetActive(true);
                break;
            case "02":
                removables[1].SetActive(true);
                break;
            case "03":
                removables[2].SetActive(true);
                break;
            case "04":
                removables[3].SetActive(true);
                break;
            case "05":
                removables[4].SetActive(true);
                break;
            case "06":
                removables[5].SetActive(true);
                break;
            case "07":
                removables[6].SetActive(true);
                break;
            case "08":
                removables[7].SetActive(true);
                break;
            case "09":
                removables[8].SetActive(true);
                break;
            case "10":
                removables[9].SetActive(true);
                break;
            default:
                break;
        }
    }

    void OnExtensionResponse(BaseEvent evt)
    {
        string cmd = (string)evt.Params["cmd"];
        ISFSObject dataObject = (SFSObject)evt.Params["params"];
        switch (cmd)
        {
            case "ElLi":
                string removElement = dataObject.GetUtfString("remov");
                SuppressItem(removElement);
                break;
            case "Supp":
                string removElem = dataObject.GetUtfString("remov");
                SuppressItem(removElem);
                break;
                case "ReIn":
                string reinstalledElem = dataObject.GetUtfString("remov");
                ReinstallItem(reinstalledElem);
                break;
            case "All1":
                SetAllElementsToOne();
                break;
            default:
                break;
        }
    }

    private void SetAllElementsToOne()
    {
        for (int i = 0; i < removables.Length; i++)
        {
            if (removables[i] != null)
            {
                removables[i].SetActive(true);
                tab[i] = true;
            }
            
        }
    }

    void OnApplicationQuit()
    {
        UnSubscribeEvents();
    }

    void OnDestroy()
    {
        UnSubscribeEvents();
    }

    #endregion
}
