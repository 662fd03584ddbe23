/*
 * Dresses a male or female avatar from a configuration. GenerateBones compares the requested cloth
 * and attachment keys with the previous request, destroys items no longer listed, and starts one
 * coroutine per new item; each coroutine downloads an encrypted asset bundle, decrypts it and
 * parents the instance under ClothsObject. Each cloth's config value is a digit mask, and masks
 * are ANDed into strings that decide which body parts stay visible, which underwear texture
 * applies and a shoe code. After the last-started load, Update waits until every pending object
 * exists. ComponentEvent then shows the model, applies part visibility and normals, reshapes the
 * head from vertex files, refits hair and eyeglasses to the new head bounds and plays an
 * animation. State lives in static fields, so it persists across calls and instances, and
 * DeleteOldCloths resets it when the gender changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public class CreateCloth : MonoBehaviour
{
    /// <summary>
    /// Origins of the upper and lower teeth and the two eyes, in mesh units; Start gives defaults
    /// and LoadVertexPositions replaces them with the extra triple at the end of each eye or teeth
    /// vertex file.
    /// </summary>
    public Vector3 teethUpperOri;
    public Vector3 teethLowerOri;
    public Vector3 eyeLOri;
    public Vector3 eyeROri;
    /// <summary>
    /// The six head parts ChangeHeadModel looks up by GameObject name to load vertex files and to
    /// rebuild the morph base meshes; a part absent from the scene is skipped.
    /// </summary>
    public static string[] HeadModelName = new string[] { "skin", "eye_l", "eye_r", "tongue", "teeth_d", "teeth_u" };//required object

    /// <summary>
    /// Holds every transform of the items loaded in the current GenerateBones call; they sit on
    /// layer 9 while loading and ComponentEvent moves them to layer 0.
    /// </summary>
    static List<GameObject> allClothslist = new List<GameObject>();//All currently instantiated objects.
    /// <summary>
    /// Body parts that DisplayComponentEvent has shown or hidden; DeleteOldCloths reactivates them
    /// all before clearing the list, so a gender change starts with every part visible.
    /// </summary>
    public static List<GameObject> allCompentlist = new List<GameObject>();
    /// <summary>
    /// Entries are "name;path" strings; GenerateBones starts a load for each and Update checks them
    /// before finishing.
    /// </summary>
    static List<string> clothObjectList =new List<string>();//Need to instantiate from the file path .
    static List<GameObject> deleteObjectList = new List<GameObject>();//Need to destroy from the scene.
    /// <summary>
    /// Mask string for each currently worn cloth key, kept between calls so the masks of cloths
    /// that stay on can be ANDed again in ClothsEvent.
    /// </summary>
    static Dictionary<string, string> configComponent = new Dictionary<string, string>();
    /// <summary>
    /// Part name to object cache, needed because GameObject.Find only returns active objects, so a
    /// part once hidden could not be found again by name.
    /// </summary>
    public static Dictionary<string, GameObject> displayComponent = new Dictionary<string, GameObject>();
    /// <summary>
    /// Loaded attachment instances (gbName "attachment"), each held once; ChangeHeadModel refits
    /// the hairstyle and eyeglasses ones.
    /// </summary>
    public static List<GameObject> attachmentObj = new List<GameObject>();
    /// <summary>
    /// Original vertices and normals of each hairstyle or eyeglasses mesh, captured the first time
    /// it is refitted, so every refit starts from the unadjusted shape instead of compounding.
    /// </summary>
    static Dictionary<string, Mesh> hairMeshDic = new Dictionary<string, Mesh>();
    public static GameObject ClothsObject;//Create a new parent object every time you change.
    public static GameObject currentModle = null;//currentModle
    public static GameObject[] respawns = null;  

    /// <summary>
    /// Category sent in, such as coat or all; ClothsAndMusicForName turns it into an animation clip
    /// name or clears it.
    /// </summary>
    public static string clothsName = string.Empty;   
    static string objSex = string.Empty;//front model gender 
    /// <summary>
    /// Comma-separated keys from the previous request; the literal "null" means nothing is worn,
    /// and DeleteOldCloths resets to it so the next request loads everything.
    /// </summary>
    static string oldconfigcloths = "null";
    static string oldconfigattachment = "null";
    /// <summary>
    /// The three fields of the last mask split by SplitString: one digit per body part, an
    /// underwear texture code and a shoe code.
    /// </summary>
    static string strCompent = string.Empty;
    static string strUnderwear = string.Empty;
    static string strShoe = string.Empty;
    /// <summary>
    /// Folder of the custom head files; ChangeHeadModel reloads the head only when it differs from
    /// oldheadModelPath.
    /// </summary>
    static string headModelPath = string.Empty;
    private Mesh hairMesh;    
    /// <summary>
    /// Bounds of the current head in mesh units, set by ChangeHeadModel and read by HairAdjustment:
    /// X for left and right, Z for top and bottom, Y for front and back.
    /// </summary>
    private float fCurHBLeft; 		
    private float fCurHBRight; 	 	
    private float fCurHBTop; 	  	
    private float fCurHBBottom; 	
    private float fCurHBFront; 		
    private float fCurHBBack;
    /// <summary>
    /// Source head bounds of the boy and girl meshes in file units, 100 times mesh units;
    /// HairAdjustment divides them by 100 to get the bounds the hair was modelled for.
    /// </summary>
    private float fBoyHeadBoundLeftX= -74.905785f;
    private float fBoyHeadBoundRightX = 74.90592f;
    private float fBoyHeadBoundTopZ = 1138.5845f;
    private float fBoyHeadBoundBottomZ = 926.40405f;
    private float fBoyHeadBoundFrontY = -48.503635f;
    private float fBoyHeadBoundBackY = 146.31807f;
    private float fGirlHeadBoundLeftX = -75.64031f;
    private float fGirlHeadBoundRightX = 75.64045f;
    private float fGirlHeadBoundTopZ = 1138.5845f;
    private float fGirlHeadBoundBottomZ = 927.35205f;
    private float fGirlHeadBoundFrontY = -48.503635f;
    private float fGirlHeadBoundBackY = 146.28436f;
    /// <summary>
    /// Set by the last-started bundle load; Update then checks the pending items and runs
    /// ComponentEvent once.
    /// </summary>
    static bool bolBones = false;

    /// <summary>
    /// Head path last loaded; DeleteOldCloths sets it to null so the next call reloads the head
    /// even with an unchanged path.
    /// </summary>
    static string oldheadModelPath = string.Empty;
    
    void Start()
    {
        //Temporary position.
        teethUpperOri = new Vector3(-0.006797f, 0.14973357f, 9.68677f);
        teethLowerOri= new Vector3(-0.006797f, 0.21070652f, 9.5248785f);
        eyeLOri = new Vector3(-0.30728236f, -0.1366701f, 10.296865f);
        eyeROri = new Vector3(0.31787857f, -0.13596852f, 10.2968645f);        
    }

    /// <summary>
    /// Entry point for a change of outfit. clothlist maps a cloth key to a bundle path,
    /// attachmentlist maps a key to a full "name;path" entry, and configlist maps a cloth key to
    /// its mask. Loads run as coroutines, so the method returns before new items appear;
    /// ComponentEvent finishes the change either here, when nothing new is loaded, or later from
    /// Update.
    /// </summary>
    public void GenerateBones(GetModelJson.modelinfo modelinfo, Dictionary<string, string> clothlist,
        Dictionary<string, string> configlist, Dictionary<string, string> attachmentlist)
    {
        // Gender falls back to Female when modelGender is null.
        string modelSex = "Female";
        string gbName = string.Empty;
        string gbPath = string.Empty;

        string modelcloth = modelinfo.modelClothesName.ToString();
        string modelattachment = modelinfo.modelAttachmentName.ToString();
        headModelPath = modelinfo.modelHeadPath.ToString();

        // Per-call lists are replaced here, so only items from this request are deleted, loaded
        // and relayered.
        deleteObjectList = new List<GameObject>();
        clothObjectList = new List<string>();
        allClothslist = new List<GameObject>();
        if (modelinfo.modelGender != null)
        {
            modelSex = modelinfo.modelGender.ToString();
        }
        // Switching gender tears down everything first; DeleteOldCloths clears objSex and the old
        // config strings, so the diffs below treat every requested key as new.
        if (objSex != modelSex)
        {
            DeleteOldCloths();           
            if (modelSex == "Female")
            {
                currentModle = ReceiveCloth.GoFemale;
                ReceiveCloth.GoMale.SetActive(false);
            }
            else
            {
                currentModle = ReceiveCloth.GoMale;
                ReceiveCloth.GoFemale.SetActive(false);              
            }
            objSex = modelSex;
        }
        // Called after objSex is updated so the animation names follow the new gender.
        ClothsAndMusicForName();
        // Attachments are diffed before cloths, and both add to the same deleteObjectList and
        // clothObjectList.
        AttachmentEvent(modelattachment, attachmentlist);
        string clothevent = ClothsEvent(modelcloth, clothlist, configlist);
        // ClothsEvent returns "component;number", two masks each made of 22 digits, a comma, 2
        // digits, a comma and 1 digit.
        string[] evens = clothevent.Split(';');
        string componentevent = evens[0].ToString();
        string numberevent = evens[1].ToString();
        // When items are removed, the combined mask of the cloths that remain is applied, so parts
        // the removed items hid can show again before the new items arrive.
        if (deleteObjectList.Count > 0)
        {
            SplitString(componentevent);
            for (int i = 0; i < deleteObjectList.Count; i++)
            {
                Destroy(deleteObjectList[i].gameObject);
                attachmentObj.Remove(deleteObjectList[i].gameObject);
            }             
            DisplayComponentEvent();
        }
        // The mask of the requested cloths decides what ComponentEvent shows once loading ends.
        SplitString(numberevent);
        if (clothObjectList.Count > 0)
        {
            for (int i = 0; i < clothObjectList.Count; i++)
            {
                // Entries are read as "name;path"; the file name before its first dot becomes
                // strFile, the asset and instance name, so a path ending in jacket_01.unity3d
                // gives jacket_01.
                string[] eventarr = clothObjectList[i].ToString().Split(';');
                gbName = eventarr[0].ToString();
                gbPath = eventarr[1].ToString();
                string[] strmodel = Path.GetFileName(gbPath).Split('.');
                string strFile = strmodel[0].ToString();
                // Passes i + 1 and the total so only the last-started load raises bolBones.
                StartCoroutine(BonesCreateBundle(gbName, gbPath, strFile, i + 1, clothObjectList.Count));
            }
        }
        else
        {
            // Nothing to load, so the change completes in the same frame.
            ComponentEvent();
        }      
        
    }

    /// <summary>
    /// Delete the original model and object list.
    /// </summary>
    public void DeleteOldCloths()
    {
        // Destroys the current ClothsObject with all loaded items and builds a new empty one at
        // the end of the frame.
        StartCoroutine(CreateNullObject());
        // Runs before GenerateBones switches currentModle, so it acts on the model being left.
        if (currentModle != null && currentModle.GetComponent<Animation>() != null)
        {
            Destroy(currentModle.GetComponent<Animation>());
        }
        if(allCompentlist.Count>0)
        {
            for (int i = 0; i < allCompentlist.Count; i++)
            {
                allCompentlist[i].gameObject.SetActive(true);
            }
        }
        // Resetting the old config strings to "null" makes the next diff load every requested item
        // anew.
        allCompentlist = new List<GameObject>();
        displayComponent = new Dictionary<string, GameObject>();
        configComponent = new Dictionary<string, string>();
        attachmentObj = new List<GameObject>();
        hairMeshDic =new Dictionary<string, Mesh>();
        oldconfigcloths = "null";
        oldconfigattachment = "null";
        objSex = string.Empty;
        oldheadModelPath = null;
    }

    /// <summary>
    /// Diffs the requested attachment keys with the previous ones: a key that disappears queues the
    /// scene object of that name for deletion, and a new key queues its attachmentlist entry for
    /// loading; keys in both are left alone. Example: old "a,b" and new "b,c" delete object a and
    /// load the entry for c.
    /// </summary>
    private void AttachmentEvent(string configattachment, Dictionary<string, string> attachmentlist)
    {
        string[] attachmentarrold = oldconfigattachment.Split(',');
        string[] attachmentarr = configattachment.Split(',');
        // Before any request oldconfigattachment is "null", so no deletions are looked for.
        if (oldconfigattachment != "null" && !string.IsNullOrEmpty(oldconfigattachment))
        {
            for (int i = 0; i < attachmentarrold.Length; i++)
            {
                string oldtypekey = attachmentarrold[i].ToString();
                bool iscontains = attachmentarr.Contains(oldtypekey);
                if (!iscontains)
                {
                    GameObject delObj = GameObject.Find(oldtypekey);
                    if (delObj != null)
                    {
                        deleteObjectList.Add(delObj);
                    }
                }
            }
        }
        // Stored before the load loop, so the next call diffs against this request even if a load
        // later fails.
        oldconfigattachment = configattachment;
        if (configattachment != "null" && !string.IsNullOrEmpty(configattachment))
        {
            for (int i = 0; i < attachmentarr.Length; i++)
            {
                string typekey = attachmentarr[i].ToString();
                bool iscontains = attachmentarrold.Contains(typekey);
                if (!iscontains)
                {
                    if (attachmentlist.ContainsKey(typekey))
                    {

                        string value = attachmentlist[typekey].ToString();
                        clothObjectList.Add(value);
                    }
                }
            }
        }
        
    }

    /// <summary>
    /// Same diff as AttachmentEvent for cloths, plus the masks: strnewcomponent ANDs the masks of
    /// previous cloths that are still worn, and strnewnumber ANDs the masks of all requested
    /// cloths. Both start at all ones, so with no masks every part stays shown.
    /// </summary>
    private string ClothsEvent(string configcloths, Dictionary<string, string> clothlist, Dictionary<string, string> configlist)
    {
        string typekey = string.Empty;
        string value= string.Empty;
        string configvalue = string.Empty;
        string[] kindofclothsarr = null;
        string[] kindofclothsarrold = null;
        // 27 characters: 22 part flags, an underwear code field and a shoe code field, all ones as
        // the neutral start for AND.
        string strnull="1111111111111111111111,11,1";
        string strnewcomponent= strnull;
        string strnewnumber = strnull;
        kindofclothsarrold = oldconfigcloths.Split(',');
        kindofclothsarr = configcloths.Split(',');
        if (oldconfigcloths != "null" && !string.IsNullOrEmpty(oldconfigcloths))
        {
            for (int i = 0; i < kindofclothsarrold.Length; i++)
            {
                typekey = kindofclothsarrold[i].ToString();
                bool iscontains = kindofclothsarr.Contains(typekey);
                if (!iscontains)
                {                  
                    // The mask entry is dropped only when the object is found, so a removed cloth
                    // whose object is missing still contributes to strnewcomponent below.
                    GameObject delObj = GameObject.Find(typekey);
                    if (delObj != null)
                    {
                        deleteObjectList.Add(delObj);
                        configComponent.Remove(typekey);
                    }
                }
                if (configComponent.ContainsKey(typekey))
                {
                    configvalue = configComponent[typekey].ToString();
                    strnewcomponent = NumberComponent(configvalue, strnewcomponent);
                }
            }
        }
        oldconfigcloths = configcloths;
        if (configcloths != "null" && !string.IsNullOrEmpty(configcloths))
        {
            for (int i = 0; i < kindofclothsarr.Length; i++)
            {
                typekey = kindofclothsarr[i].ToString();
                bool iscontains = kindofclothsarrold.Contains(typekey);
                if (!iscontains)
                {
                    if (clothlist.ContainsKey(typekey))
                    {
                        value = clothlist[typekey].ToString();
                        // Cloth entries get their key as the name, giving the "name;path" form
                        // GenerateBones splits.
                        clothObjectList.Add(typekey + ";" + value);
                    }
                }
                if (configlist.ContainsKey(typekey))
                {
                    configvalue = configlist[typekey].ToString();
                    // Remove then Add overwrites the stored mask for this key.
                    configComponent.Remove(typekey);
                    configComponent.Add(typekey, configvalue);
                    strnewnumber = NumberComponent(configvalue, strnewnumber);
                }
            }
        }
        return strnewcomponent + ";" + strnewnumber;
    }
    /// <summary>
    /// Splits a mask into its three comma fields; a string with fewer than two commas throws
    /// IndexOutOfRangeException.
    /// </summary>
    void SplitString(string str)
    {
        string[] strarr = str.Split(',');
        strCompent = strarr[0].ToString();
        strUnderwear = strarr[1].ToString();
        strShoe = strarr[2].ToString();
    }

    void UnderwearCloth(GameObject obj,string str)
    {
        // Looks up texture/<model name>_<code>, for example texture/Female_11; when no such
        // resource exists the renderer keeps its texture. Reading material gives the renderer its
        // own material copy.
        Texture2D texture = (Texture2D)Resources.Load("texture/" + currentModle.name + "_" + str);
        if(texture!=null)
        {
            SkinnedMeshRenderer smr = obj.GetComponent<SkinnedMeshRenderer>();
            smr.material.mainTexture = texture;
        }
    }

    /// <summary>
    /// ANDs two masks digit by digit, copying commas from oldStartNumber. strNownumber must be at
    /// least as long and hold a digit wherever oldStartNumber does. Example: old "11,1" with new
    /// "10,1" gives "10,1"; the result keeps the length and comma layout of oldStartNumber.
    /// </summary>
    private string NumberComponent(string strNownumber, string oldStartNumber)
    {
        string r = string.Empty;
        char[] a = strNownumber.ToCharArray();               
        for (int k = 0; k < oldStartNumber.Length; k++)
        {
            string onlynumber = oldStartNumber[k].ToString();
            if (onlynumber != ",")
            {
                int oldnumber = int.Parse(onlynumber);
                string newstr = a[k].ToString();
                int newnumber = int.Parse(newstr);
                int andnumber = oldnumber & newnumber;
                r = r + System.Convert.ToString(andnumber);               
            }
            else
            {
                r = r + ",";
            }
        }
        return r;
    }

    /// <summary>
    /// Walks the part flags in strCompent; flag i maps through ModelConfig.GetCompontDisplay(i + 1,
    /// shoe code, model name) to a part name, and "null" or empty means no part for that slot. Each
    /// found part gets the underwear texture and its normals file, then is hidden for digit 0 or
    /// shown for any other; on the last slot the skin's normals are reloaded too.
    /// </summary>
    void DisplayComponentEvent()
    {
        // Needs an object named Model with an AmendNormals component.
        AmendNormals amendnormals = (AmendNormals)GameObject.Find("Model").GetComponent(typeof(AmendNormals));
        for (int i = 0; i < strCompent.Length; i++)
        {
            bool isShow = strCompent[i].ToString() == "0" ? false : true;
            string nodename = ModelConfig.GetCompontDisplay(i + 1, strShoe, currentModle.name).ToString();           
            if (nodename != "null" && !string.IsNullOrEmpty(nodename))
            {               
                // Cached parts are used directly because a hidden part is no longer reachable
                // through GameObject.Find.
                if (displayComponent.ContainsKey(nodename))
                {
                    UnderwearCloth(displayComponent[nodename], strUnderwear);
                    AmendNormal(displayComponent[nodename], currentModle.name, amendnormals);
                    if (strCompent.Length == i + 1)
                    {
                        GameObject skinobj = GameObject.Find("skin");
                       AmendNormal(skinobj, currentModle.name, amendnormals);                        
                    }
                    displayComponent[nodename].SetActive(isShow);
                }
                else
                {
                    GameObject singleObj = GameObject.Find(nodename);
                    if (singleObj != null)
                    {
                        UnderwearCloth(singleObj, strUnderwear);

                       
                        AmendNormal(singleObj, currentModle.name, amendnormals);

                        if (strCompent.Length == i + 1)
                        {
                            GameObject skinobj = GameObject.Find("skin");
                            AmendNormal(skinobj, currentModle.name, amendnormals);                            
                        }
                        singleObj.SetActive(isShow);
                        // Remove then Add keeps one entry per name in the cache and one per object
                        // in allCompentlist.
                        displayComponent.Remove(nodename);
                        displayComponent.Add(nodename, singleObj);
                        allCompentlist.Remove(singleObj);
                        allCompentlist.Add(singleObj);
                    }
                }             
            }
        }       
    }

    /// <summary>
    /// Activates obj, then loads the Resources text asset Data/Boy/&lt;object name&gt; for type
    /// Male or Data/Girl/&lt;object name&gt; for Female and hands its bytes to
    /// ChangeNormalValFromBinfile; any other type only activates the object. The resource must
    /// exist for the chosen folder.
    /// </summary>
    public void AmendNormal(GameObject obj, string type, AmendNormals anormals)
    {
        obj.SetActive(true);
        if (obj != null)
        {
            string strpath = string.Empty;
            switch (type) 
            {
                case "Male":
                    strpath = "Data/Boy/";
                    break;
                case "Female":
                    strpath = "Data/Girl/";
                    break;
                default:
                    break;
            }
            if (strpath != null && strpath != string.Empty)
            {
                string obname = obj.name;
                TextAsset configxml = (TextAsset)Resources.Load(strpath + obname, typeof(TextAsset));
                byte[] configxmlData = configxml.bytes;
                anormals.ChangeNormalValFromBinfile(obj, configxmlData);
            }
        }
    }
    /// <summary>
    /// Plays the gender's T-pose clip once with no music; any model not named Female gets the male
    /// clip.
    /// </summary>
    public static void AnimatorTposeEvent()
    {
        string animationName=string.Empty;
        if (currentModle.name=="Female")
        {
            animationName = "Girl_Anim_Standby_Tpose";
        }
        else
        {
            animationName = "Man_Anim_Standby_Tpose";
        }
        string stranimationType = "Once";
        AnimatorPlay.StandbyAnimationFilePlay(currentModle, animationName, stranimationType, false);    
    }
    /// <summary>
    /// Resets the shared animation state, then plays once the clip ClothsAndMusicForName left, if
    /// any. In scene class_face the breath state replaces standby and the cloth music step is
    /// skipped; elsewhere a non-T-pose clip also starts AnimatorAndMusicForCloths. Only non-T-pose
    /// clips play with music and are recorded in annimaitonNames. The platform is told the change
    /// finished in every case.
    /// </summary>
    void AnimatorEvent()
    {       
        AnimatorPlay.animationCount = 0;
        GetMessages.bolStandby = true;
        GetMessages.bolBreath = false;
        string strAnimationType = string.Empty;
        AnimatorPlay.annimaitonNames = string.Empty;
        GetMessages.isHaveModelAnniamtion = true;
        bool isClothsMusic = false;
        if (clothsName != string.Empty)
        {
            strAnimationType = "Once";
            if (SceneSwitchingS.changeSceneName == "class_face")
            {
                GetMessages.bolStandby = false;
                GetMessages.bolBreath = true;    
            }
            else if (clothsName != "Girl_Anim_Standby_Tpose" && clothsName != "Man_Anim_Standby_Tpose")
            {
                   AnimatorPlay.AnimatorAndMusicForCloths(currentModle);
            }
           if (clothsName != "Girl_Anim_Standby_Tpose" && clothsName != "Man_Anim_Standby_Tpose")
            {
                isClothsMusic = true;
            }
            AnimatorPlay.StandbyAnimationFilePlay(currentModle, clothsName, strAnimationType, isClothsMusic);
            if (clothsName != "Girl_Anim_Standby_Tpose" && clothsName != "Man_Anim_Standby_Tpose")
            {
                AnimatorPlay.annimaitonNames = clothsName;
            }
        }
        sendToPlatform.ChangeClothFinnish();
    }
    
    /// <summary>
    /// Loads one encrypted item in two stages. The outer bundle holds a TextAsset named after the
    /// file, and its bytes, once decrypted, are a second bundle whose main asset is the item. The
    /// outer bundle is unloaded as soon as its bytes are read. On a download error the item leaves
    /// clothObjectList, so Update waits only on the others, and the last-started load still sets
    /// bolBones.
    /// </summary>
    IEnumerator BonesCreateBundle(string gbName, string gbPath, string strFile, int number, int count)
    {
        // ClothsObject, the parent used below, is rebuilt by CreateNullObject after a frame end on
        // a gender change; this load reaches the parenting only after its own frame-end wait and
        // the download.
        yield return new WaitForEndOfFrame();
        WWW bundle = new WWW(gbPath);
        yield return bundle;
        if (bundle.error != null)
        {
            bundle.Dispose();
            clothObjectList.Remove(gbName + ";" + gbPath);
            if (number == count)
            {
                bolBones = true;
            }
            yield break;
        }
        // The outer bundle's TextAsset is read and the bundle freed before decryption, keeping
        // only the raw bytes.
        var txt = bundle.assetBundle.Load(strFile, typeof(TextAsset)) as TextAsset;
        bundle.assetBundle.Unload(false);//Release memory
        bundle.Dispose();
        
        byte[] data = txt.bytes;
        byte[] decryptedData = Decryption(data);
        AssetBundleCreateRequest acr = AssetBundle.CreateFromMemory(decryptedData);
        yield return acr;

        // The instance is named after the file so Update can find it by that name.
        GameObject currentRunningModle = (GameObject)Instantiate(acr.assetBundle.mainAsset);
        if (currentRunningModle != null)
        {
            currentRunningModle.name = strFile;

            if (gbName == "attachment")
            {
                // Remove then Add keeps each attachment instance in the list once.
                attachmentObj.Remove(currentRunningModle);
                attachmentObj.Add(currentRunningModle);
            }
            currentRunningModle.transform.parent = ClothsObject.transform;
            foreach (Transform tran in currentRunningModle.GetComponentsInChildren<Transform>())//Put all recently added models in the list.
            {
                // Layer 9 is held on every part until ComponentEvent, after all loads finish, sets
                // layer 0.
                tran.gameObject.layer = 9;
                allClothslist.Remove(tran.gameObject);
                allClothslist.Add(tran.gameObject);
            }
            acr.assetBundle.Unload(false);//Release memory
            if (number == count)
            {
                bolBones = true;
            }
        }
    }

    /// <summary>
    /// Replaces the container of loaded items: destroying it takes its children with it, and
    /// waiting to the frame end lets that destroy complete before a fresh copy of Resources
    /// Prefab/ClothsObject is placed under the Model object. Until then ClothsObject refers to the
    /// destroyed object.
    /// </summary>
    IEnumerator CreateNullObject()
    {        
        Destroy(ClothsObject);
        yield return new WaitForEndOfFrame();
        GameObject prefabnullobj = (GameObject)Resources.Load("Prefab/ClothsObject", typeof(GameObject));
        ClothsObject = Instantiate(prefabnullobj) as GameObject;
        ClothsObject.name = "ClothsObject";
        ClothsObject.transform.parent = GameObject.Find("Model").transform;
    }
    /// <summary>
    /// Acts only after bolBones is set. Each pending entry's file name is looked up with
    /// GameObject.Find; one missing object stops the check until the next frame. When all are
    /// present, ComponentEvent finishes the change and bolBones is cleared so it runs once.
    /// </summary>
    void Update()
    {
        if (bolBones)
        {
            bool isOk = true;
            for (int j = 0; j < clothObjectList.Count; j++)
            {
                string[] eventarr = clothObjectList[j].ToString().Split(';');
                string[] strmodel = Path.GetFileName(eventarr[1].ToString()).Split('.');
                GameObject obmodel = GameObject.Find(strmodel[0].ToString());
                if (obmodel == null)
                {
                    isOk = false;
                    break;
                }
                else
                {
                    clothObjectList.Remove(strmodel[0].ToString());
                }
            }
            if (isOk)
            {
                ComponentEvent();
                bolBones = false;                
            }
        }
    }

    /// <summary>
    /// Finishing sequence, in order: T-pose, show the model, apply part visibility and normals,
    /// load the head and refit hair, then the outfit animation, and finally move loaded items from
    /// layer 9 to layer 0.
    /// </summary>
    void ComponentEvent()
    {
        AnimatorTposeEvent();
        currentModle.SetActive(true);
        DisplayComponentEvent();
        ChangeHeadModel();
        AnimatorEvent();
        if (allClothslist.Count > 0)
        {
            for (int i = 0; i < allClothslist.Count; i++)
            {
                GameObject tempobj = allClothslist[i].gameObject;               
                tempobj.layer = 0;
                // Only direct children are set here; deeper transforms are in allClothslist
                // themselves.
                foreach (Transform tran in tempobj.transform)
                {
                    tran.gameObject.layer = 0;
                }
            }
        }
    }

    /// <summary>
    /// Maps the category, compared in lower case, to a gender-specific clip; suit shares the coat
    /// clip and eyeglasses the hair clip, so "Coat" with objSex Female gives Girl_Anim_Dress_Coat.
    /// "all" picks the T-pose and turns cloth music off; an unknown category clears clothsName and
    /// the music, so AnimatorEvent plays nothing. Any objSex other than Female gives the Man clips.
    /// </summary>
    private void ClothsAndMusicForName()
    {
        switch (clothsName.ToLower().ToString())
        {
            case "all":
                if (objSex == "Female")
                {
                    clothsName = "Girl_Anim_Standby_Tpose";                   
                }
                else
                {
                    clothsName = "Man_Anim_Standby_Tpose";
                   
                }
                AnimatorPlay.isClothsMusic = false;
                break;
            case "coat":
                if (objSex == "Female")
                {
                    clothsName = "Girl_Anim_Dress_Coat";  
                }
                else
                {
                    clothsName = "Man_Anim_Dress_Coat";                   
                }              
                break;
            case "trousers":
                if (objSex == "Female")
                {
                    clothsName = "Girl_Anim_Dress_Pants";
                }
                else
                {
                    clothsName = "Man_Anim_Dress_Pants";                   
                }                
                break;
            case "shoe":
                if (objSex == "Female")
                {
                    clothsName = "Girl_Anim_Dress_Shoes";
                }
                else
                {
                    clothsName = "Man_Anim_Dress_Shoes";                   
                }                
                break;
            case "suit":
                if (objSex == "Female")
                {
                    clothsName = "Girl_Anim_Dress_Coat";
                }
                else
                {
                    clothsName = "Man_Anim_Dress_Coat";
                    
                }                
                break;
            case "hairstyle":
                if (objSex == "Female")
                {
                    clothsName = "Girl_Anim_Dress_Hair";
                }
                else
                {
                    clothsName = "Man_Anim_Dress_Hair";                   
                }                
                break;
            case "eyeglasses":
                if (objSex == "Female")
                {
                    clothsName = "Girl_Anim_Dress_Hair";
                }
                else
                {
                    clothsName = "Man_Anim_Dress_Hair";
                    
                }                
                break;
            default:
                AnimatorPlay.isClothsMusic = false; 
                clothsName = string.Empty;
                break;
        }
    }




    /// <summary>
    /// When headModelPath changed, resets the current bounds, loads each part's vertex file and the
    /// skin texture, and takes the new head bounds from the skin. Every call then rebuilds the
    /// morph base meshes and refits hairstyle and eyeglasses attachments to the current bounds.
    /// </summary>
    void ChangeHeadModel()
    {
        if (oldheadModelPath != headModelPath)
        {
            if (currentModle.name == "Male")
            {
                // Defaults equal the source bounds divided by 100, for example -74.905785 / 100 =
                // -0.7490578, so with no head file HairAdjustment leaves hair in place.
                fCurHBLeft = -0.7490578f;
                fCurHBRight = 0.7490592f;
                fCurHBTop = 11.385845f;
                fCurHBBottom = 9.264041f;
                fCurHBFront = -0.48503634f;
                fCurHBBack = 1.4631807f;
            }
            else
            {
                fCurHBLeft = -0.75640315f;
                fCurHBRight = 0.7564045f;
                fCurHBTop = 11.385845f;
                fCurHBBottom = 9.27352f;
                fCurHBFront = -0.48503634f;
                fCurHBBack = 1.4628437f;
            }

            // oldheadModelPath is updated only for a usable path, so an empty or "null" path
            // resets the bounds again on every call.
            if (!string.IsNullOrEmpty(headModelPath) && headModelPath != "null")
            {
                oldheadModelPath = headModelPath;     
                for (int i = 0; i < HeadModelName.Length; i++)
                {
                    string nodeName = HeadModelName[i].ToString();
                    GameObject tmpNode = GameObject.Find(nodeName);
                    if (tmpNode != null)
                    {
                        SkinnedMeshRenderer workingSkinRenderer = tmpNode.GetComponent<SkinnedMeshRenderer>();                        
                        if (workingSkinRenderer == null)
                        {
                            Debug.Log("GameObject null " + nodeName);

                        }
                        else
                        {
                            switch (nodeName)
                            {
                                case "skin":
                                    LoadVertexPositions(headModelPath + "BinskinObj2U3dOrder.txt",
                                                        workingSkinRenderer.sharedMesh, "skin");
                                    LoadTextures(headModelPath + "skinImg.jpg", workingSkinRenderer);

                                    // Bounds come from fixed vertex indices of the reloaded skin,
                                    // different for each gender; the skin mesh must have more
                                    // vertices than the largest index used.
                                    Vector3[] tempvector = workingSkinRenderer.sharedMesh.vertices;
                                    if (currentModle.name == "Male")
                                    {
                                        fCurHBLeft = tempvector[2331].x;
                                        fCurHBRight = tempvector[6633].x;
                                        fCurHBTop = tempvector[3821].z;
                                        fCurHBBottom = tempvector[3646].z;
                                        fCurHBFront = tempvector[3879].y;
                                        fCurHBBack = tempvector[3739].y;
                                    }
                                    else
                                    {
                                        fCurHBLeft = tempvector[3236].x;
                                        fCurHBRight = tempvector[6696].x;
                                        fCurHBTop = tempvector[3791].z;
                                        fCurHBBottom = tempvector[3618].z;
                                        fCurHBFront = tempvector[3848].y;
                                        fCurHBBack = tempvector[3713].y;
                                    }
                                    break;
                                case "eye_l":
                                    LoadVertexPositions(headModelPath + "BineyeLObj2U3dOrder.txt",
                                                        workingSkinRenderer.sharedMesh, "eyeL");
                                    break;
                                case "eye_r":
                                    LoadVertexPositions(headModelPath + "BineyeRObj2U3dOrder.txt",
                                                        workingSkinRenderer.sharedMesh, "eyeR");
                                    break;
                                case "tongue":
                                    LoadVertexPositions(headModelPath + "BintongueObj2U3dOrder.txt",
                                                        workingSkinRenderer.sharedMesh, "tongue");
                                    break;
                                case "teeth_u":
                                    LoadVertexPositions(headModelPath + "BinteethUpperObj2U3dOrder.txt",
                                                        workingSkinRenderer.sharedMesh, "teethUpper");
                                    break;
                                case "teeth_d":
                                    LoadVertexPositions(headModelPath + "BinteethLowerObj2U3dOrder.txt",
                                                        workingSkinRenderer.sharedMesh, "teethLower");
                                    break;
                                default:
                                    break;
                            }
                        }//if ob
                    }//if tmpNode
                }//end for
            }           
        }
        
        // Needs an object named Morph with a MorphTargets component.
        MorphTargets morph = (MorphTargets)GameObject.Find("Morph").GetComponent(typeof(MorphTargets));
        for (int i = 0; i < HeadModelName.Length; i++)
        {
            string workingModelName = HeadModelName[i].ToString();
            GameObject workingModel = GameObject.Find(workingModelName);
            if (workingModel != null)
            {
                SkinnedMeshRenderer workingSkinRenderer = (SkinnedMeshRenderer)workingModel.GetComponent(typeof(SkinnedMeshRenderer));
                Mesh sourceMesh = new Mesh();
                // Takes a new copy of the current vertices and normals as the morph base for each
                // head part. The working mesh is the shared mesh itself. The copy it replaces is
                // destroyed.
                if (morph.sourceMeshDic.ContainsKey(workingModelName)) Destroy(morph.sourceMeshDic[workingModelName]);
                morph.sourceMeshDic.Remove(workingModelName);
                morph.sourceMeshDic.Add(workingModelName, sourceMesh);
                morph.sourceMeshDic.Remove(workingModelName);
                morph.sourceMeshDic.Add(workingModelName, sourceMesh);
                morph.sourceMeshDic[workingModelName].vertices = workingSkinRenderer.sharedMesh.vertices;
                morph.sourceMeshDic[workingModelName].normals = workingSkinRenderer.sharedMesh.normals;
                morph._workingMeshDic[workingModelName] = workingSkinRenderer.sharedMesh;
            }
        }
        if (attachmentObj.Count > 0)
        {
            for (int i = 0; i < attachmentObj.Count; i++)
            {
                GameObject tempobj = attachmentObj[i].gameObject;
                string tempname = tempobj.name;
                // Only attachments whose names contain _hairstyle_ or _eyeglasses_ are refitted,
                // through the child mesh named with an _h suffix.
                if (tempname.Contains("_hairstyle_") || tempname.Contains("_eyeglasses_"))
                {
                    SkinnedMeshRenderer attachmentMeshRenderer = (SkinnedMeshRenderer)GameObject.Find(tempobj.name + "_h").GetComponent(typeof(SkinnedMeshRenderer));
                   
                    // Restoring the stored original before refitting means the adjustment is
                    // always computed from the unfitted hair.
                    if (hairMeshDic.ContainsKey(tempname))
                    {
                        attachmentMeshRenderer.sharedMesh.vertices = hairMeshDic[tempname].vertices;
                        attachmentMeshRenderer.sharedMesh.normals = hairMeshDic[tempname].normals;
                    }
                    else
                    {
                        Mesh temphairMesh = new Mesh();
                        hairMeshDic.Remove(tempname);
                        hairMeshDic.Add(tempname, temphairMesh);
                        hairMeshDic[tempname].vertices = attachmentMeshRenderer.sharedMesh.vertices;
                        hairMeshDic[tempname].normals = attachmentMeshRenderer.sharedMesh.normals;
                    }
                    HairAdjustment(attachmentMeshRenderer);
                }
            }
        }
    }

    /// <summary>
    /// Refits a mesh in place by a piecewise linear map on each axis: between a source bound and
    /// the source midpoint, coordinates scale about the midpoint so the source bound lands on the
    /// current bound; beyond a bound they shift by that bound's offset. Example on male X with
    /// source left -0.749, midpoint about 0 and current left -0.8: x = -0.3745 becomes about -0.4
    /// and x = -1.0 becomes -1.051. The midpoint never moves.
    /// </summary>
    public void HairAdjustment(SkinnedMeshRenderer smr)
    {
        hairMesh = smr.sharedMesh;
        Vector3[] orgVertices = hairMesh.vertices;
        float fSrcHBLeft = 0.0f;
        float fSrcHBRight = 0.0f;
        float fSrcHBTop = 0.0f;
        float fSrcHBBottom = 0.0f;
        float fSrcHBFront = 0.0f;
        float fSrcHBBack = 0.0f;
        if (currentModle.name == "Male")
        {
            fSrcHBLeft = fBoyHeadBoundLeftX / 100.0f;
            fSrcHBRight =fBoyHeadBoundRightX / 100.0f;
            fSrcHBTop = fBoyHeadBoundTopZ / 100.0f;
            fSrcHBBottom = fBoyHeadBoundBottomZ / 100.0f;
            fSrcHBFront =fBoyHeadBoundFrontY / 100.0f;
            fSrcHBBack = fBoyHeadBoundBackY / 100.0f;
        }
        else
        {
            fSrcHBLeft =  fGirlHeadBoundLeftX / 100.0f;
            fSrcHBRight = fGirlHeadBoundRightX / 100.0f;
            fSrcHBTop = fGirlHeadBoundTopZ / 100.0f;
            fSrcHBBottom = fGirlHeadBoundBottomZ / 100.0f;
            fSrcHBFront = fGirlHeadBoundFrontY / 100.0f;
            fSrcHBBack = fGirlHeadBoundBackY / 100.0f;
        }
        float fSrcMidX = (fSrcHBLeft + fSrcHBRight) / 2.0f;
        float fSrcMidZ = (fSrcHBTop + fSrcHBBottom) / 2.0f;
        float fSrcMidY = (fSrcHBFront + fSrcHBBack) / 2.0f;
        for (int i = 0; i < orgVertices.Length; i++)
        {
            Vector3 oneVertic = orgVertices[i];
            if (oneVertic.x <= fSrcHBLeft)
            {
                oneVertic.x = oneVertic.x - fSrcHBLeft + fCurHBLeft;
            }
            else if (oneVertic.x > fSrcHBLeft && oneVertic.x <= fSrcMidX)
            {
                oneVertic.x = fSrcMidX + (oneVertic.x - fSrcMidX) * (fCurHBLeft - fSrcMidX)
                    / (fSrcHBLeft - fSrcMidX);
            }
            else if (oneVertic.x > fSrcMidX && oneVertic.x <= fSrcHBRight)
            {
                oneVertic.x = fSrcMidX + (oneVertic.x - fSrcMidX) * (fCurHBRight - fSrcMidX)
                    / (fSrcHBRight - fSrcMidX);
            }
            else if (oneVertic.x > fSrcHBRight)
            {
                oneVertic.x = oneVertic.x - fSrcHBRight + fCurHBRight;
            }


            if (oneVertic.z <= fSrcHBBottom)
            {
                oneVertic.z = oneVertic.z - fSrcHBBottom + fCurHBBottom;
            }
            else if (oneVertic.z > fSrcHBBottom && oneVertic.z <= fSrcMidZ)
            {
                oneVertic.z = fSrcMidZ + (oneVertic.z - fSrcMidZ) * (fCurHBBottom - fSrcMidZ)
                    / (fSrcHBBottom - fSrcMidZ);
            }
            else if (oneVertic.z > fSrcMidZ && oneVertic.z <= fSrcHBTop)
            {
                oneVertic.z = fSrcMidZ + (oneVertic.z - fSrcMidZ) * (fCurHBTop - fSrcMidZ)
                    / (fSrcHBTop - fSrcMidZ);
            }
            else if (oneVertic.z > fSrcHBTop)
            {
                oneVertic.z = oneVertic.z - fSrcHBTop + fCurHBTop;
            }


            if (oneVertic.y <= fSrcHBFront)
            {
                oneVertic.y = oneVertic.y - fSrcHBFront + fCurHBFront;
            }
            else if (oneVertic.y > fSrcHBFront && oneVertic.y <= fSrcMidY)
            {
                oneVertic.y = fSrcMidY + (oneVertic.y - fSrcMidY) * (fCurHBFront - fSrcMidY)
                    / (fSrcHBFront - fSrcMidY);
            }
            else if (oneVertic.y > fSrcMidY && oneVertic.y <= fSrcHBBack)
            {
                oneVertic.y = fSrcMidY + (oneVertic.y - fSrcMidY) * (fCurHBBack - fSrcMidY)
                    / (fSrcHBBack - fSrcMidY);
            }
            else if (oneVertic.y > fSrcHBBack)
            {
                oneVertic.y = oneVertic.y - fSrcHBBack + fCurHBBack;
            }
            orgVertices[i] = oneVertic;
        }

        // Writes to the shared mesh, so every renderer using it sees the change.
        hairMesh.vertices = orgVertices;
    }

    private byte[] Decryption(byte[] data)
    {
        // Decrypts through ByteEncryption.DecryptTextFromMemory; the result is the bytes of the
        // inner asset bundle.
        data = ByteEncryption.DecryptTextFromMemory(data);
        return data;
    }

    #region Head model customization
    /// <summary>
    /// Load texture file.
    /// </summary>
    /// <param name="imagePath">Image path including file name.</param>
    public void LoadTextures(string imagePath,SkinnedMeshRenderer smr)
    {
        // There is no existence check here, so a missing file raises FileNotFoundException from
        // this constructor.
        FileStream imageFile = new FileStream(imagePath, FileMode.Open, FileAccess.Read);
        byte[] image = new byte[imageFile.Length];
        imageFile.Read(image, 0, (int)imageFile.Length);
        // LoadImage resizes the 1x1 placeholder to the decoded image's size.
        Texture2D tex = new Texture2D(1, 1);
        tex.LoadImage(image);
        // Replaces the texture of the renderer's first material; reading materials gives that
        // renderer its own material instances.
        smr.materials[0].mainTexture = tex;
        imageFile.Close();
        imageFile.Dispose();
    }
    /// <summary>
    /// Load vertex position files.
    /// </summary>
    /// <param name="filePath">Vertex path including file name.</param>
    /// <param name="workingMesh"></param>
    /// <param name="featureName">The name of the feature.</param>
    public void LoadVertexPositions(string filePath, Mesh workingMesh, string featureName)
    {
        // Binary layout, little endian: an Int16 count read as unsigned, then count float triples
        // divided by 100 that overwrite the mesh's first count vertices; for eyeL, eyeR,
        // teethUpper and teethLower one more triple gives that part's origin. Vertices past count
        // keep their positions, and a count above the mesh's vertex count throws
        // IndexOutOfRangeException. Example: a stored 74.9 becomes 0.749.
        FileInfo theSourceFile = new FileInfo(filePath);
        // A missing file is reported and the mesh left unchanged.
        if (theSourceFile.Exists == false)
        {
            print("Error =" + featureName);
            return;
        }
        FileStream fs = new FileStream(filePath,
                                       FileMode.Open, FileAccess.Read);
        BinaryReader br = new BinaryReader(fs);
        ushort vertCount = (ushort)br.ReadInt16();
        float factor = 100.0f;
        Vector3[] vertArray = workingMesh.vertices;
        for (int i = 0; i < vertCount; i++)
        {
            Vector3 vecNow;
            vecNow.x = br.ReadSingle() / factor;
            vecNow.y = br.ReadSingle() / factor;
            vecNow.z = br.ReadSingle() / factor;
            vertArray[i] = vecNow;
        }
        if (featureName == "eyeL")
        {
            eyeLOri.x = br.ReadSingle() / factor;
            eyeLOri.y = br.ReadSingle() / factor;
            eyeLOri.z = br.ReadSingle() / factor;
        }
        if (featureName == "eyeR")
        {
            eyeROri.x = br.ReadSingle() / factor;
            eyeROri.y = br.ReadSingle() / factor;
            eyeROri.z = br.ReadSingle() / factor;
        }
        if (featureName == "teethUpper")
        {
            teethUpperOri.x = br.ReadSingle() / factor;
            teethUpperOri.y = br.ReadSingle() / factor;
            teethUpperOri.z = br.ReadSingle() / factor;
        }
        if (featureName == "teethLower")
        {
            teethLowerOri.x = br.ReadSingle() / factor;
            teethLowerOri.y = br.ReadSingle() / factor;
            teethLowerOri.z = br.ReadSingle() / factor;
        }
        // Assigning the array back is what updates the mesh, since vertices returns a copy.
        workingMesh.vertices = vertArray;
        br.Close();
        fs.Close();
        fs.Dispose();
    }
    #endregion Head model customization
}
