/*
 * Dresses a male or female character model from a parsed outfit description and keeps the scene in
 * step with it between calls. GenerateBones compares the new clothing and attachment name lists
 * with those kept from the last call. Items that were removed are queued for destruction and new
 * ones are queued for download. The digit masks of the items are ANDed to decide which body parts
 * stay shown. Each new item is fetched by the BonesCreateBundle coroutine, and Update polls
 * MaterialBones until every item is in the scene. ComponentEvent then applies the part mask, swaps
 * the head mesh data, refits hair and glasses to the head and reports completion to the platform.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.IO;


namespace SolraTec
{
    public class CreateCloth : MonoBehaviour
    {

        /// <summary>
        /// Container for loaded outfit instances. CreateNullObject replaces it under the "Model"
        /// object whenever the wearer is reset, and BonesCreateBundle parents each new instance to
        /// it.
        /// </summary>
        public static GameObject ClothsObject = null;
        /// <summary>
        /// Names of the head part objects looked up with GameObject.Find in ChangeHeadModel; each
        /// name has its own vertex file in the switch there.
        /// </summary>
        public static string[] HeadModelName = {"skin", "eye_l", "eye_r", "tongue", "teeth_d", "teeth_u"};

        /// <summary>
        /// Every transform object of outfits loaded since the last GenerateBones call.
        /// BonesCreateBundle puts them on layer 9, and ComponentEvent moves them back to layer 0.
        /// </summary>
        private static List<GameObject> allClothslist = new List<GameObject>();
        /// <summary>
        /// Body part objects that DisplayComponentEvent has shown or hidden; DeleteOldCloths
        /// reactivates all of them before clearing the list.
        /// </summary>
        public static List<GameObject> allCompentlist = new List<GameObject>();
        /// <summary>
        /// Pending downloads as "name;path" entries. For clothing, name is the asset name; for
        /// attachments, it is the type name from the JSON.
        /// </summary>
        private static List<string> clothObjectList = new List<string>();
        /// <summary>
        /// Scene objects of items dropped from the outfit. AttachmentEvent and ClothsEvent gather
        /// them, and GenerateBones destroys them.
        /// </summary>
        private static List<GameObject> deleteObjectList = new List<GameObject>();
        /// <summary>
        /// Part mask string of each clothing item currently worn, keyed by asset name, so later
        /// calls can rebuild the mask of the items that stay.
        /// </summary>
        private static Dictionary<string, string> configComponent = new Dictionary<string, string>();
        /// <summary>
        /// Cache from node name to object for body parts. GameObject.Find only returns active
        /// objects, so a part that has been hidden once can only be reached again through this
        /// cache.
        /// </summary>
        public static Dictionary<string, GameObject> displayComponent = new Dictionary<string, GameObject>();
        /// <summary>
        /// Loaded attachment instances, scanned by ChangeHeadModel for hair and glasses to refit.
        /// </summary>
        public static List<GameObject> attachmentObj = new List<GameObject>();
        /// <summary>
        /// Vertices and normals of each hair or glasses mesh as first seen, keyed by attachment
        /// name, so every refit starts from the unadjusted shape instead of compounding.
        /// </summary>
        private static Dictionary<string, Mesh> hairMeshDic = new Dictionary<string, Mesh>();

        /// <summary>
        /// Active character model, either Loading.GoMale or Loading.GoFemale. Its name is compared
        /// with "Male" and "Female" to pick textures, normal files and head bounds.
        /// </summary>
        public static GameObject currentModle = null;
        /// <summary>  
        /// 谁开始运行  
        /// </summary>  
        public static GameObject[] respawns = null;
        public static string clothsName = string.Empty;
        /// <summary>
        /// Gender the scene is currently dressed for. DeleteOldCloths clears it, and a mismatch in
        /// GenerateBones triggers a full reset.
        /// </summary>
        public static string objSex = string.Empty;

        /// <summary>
        /// Comma-joined names from the last call. The text "null" means nothing was worn, so every
        /// name in the next list counts as new.
        /// </summary>
        static string oldconfigcloths = "null";
        static string oldconfigattachment = "null";
        /// <summary>
        /// Three parts taken from one mask by SplitString: the body part display digits, the
        /// underwear texture code and the shoe code. DisplayComponentEvent reads all three.
        /// </summary>
        static string strCompent = string.Empty;
        static string strUnderwear = string.Empty;
        static string strShoe = string.Empty;
        /// <summary>
        /// Folder prefix of the head morph files for the current outfit. It is compared with
        /// oldheadModelPath so head data is reloaded only when it changes.
        /// </summary>
        static string headModelPath = string.Empty;
        /// <summary>
        /// Set when the coroutine started last for a batch finishes; MaterialBones then checks that
        /// every item of the batch is in the scene.
        /// </summary>
        static bool bolBones = false;


        private AnimatorPlay AP = new AnimatorPlay();//装扮动画实例
        private MusicPlayer musicObj = new MusicPlayer();//音效实例

        /// <summary>
        /// Head folder last loaded. A reset sets it to null so the next ChangeHeadModel reloads the
        /// head.
        /// </summary>
        private static string oldheadModelPath = string.Empty;
        private Mesh hairMesh;
        /// <summary>
        /// Current head bounds that HairAdjustment maps the reference bounds onto; ChangeHeadModel
        /// sets all six.
        /// </summary>
        private float fCurHBLeft = 0f;                //当前头型B左边界X坐标
        private float fCurHBRight = 0f;                //当前头型B右边界X坐标
        private float fCurHBTop = 0f;                //当前头型B上边界Z坐标
        private float fCurHBBottom = 0f;            //当前头型B下边界Z坐标
        private float fCurHBFront = 0f;                //当前头型B前边界Y坐标
        private float fCurHBBack = 0f;                //当前头型B后边界Y坐标

        //调整美工头部时的头型参数，不要改动
        private float fBoyHeadBoundLeftX = -0.7490578f * 100;
        private float fBoyHeadBoundRightX = 0.7490592f * 100;
        private float fBoyHeadBoundTopZ = 11.385845f * 100;
        private float fBoyHeadBoundBottomZ = 9.264041f * 100;
        private float fBoyHeadBoundFrontY = -0.48503634f * 100;
        private float fBoyHeadBoundBackY = 1.4631807f * 100;

        /// <summary>
        /// Same reference bounds for the female model. Both sets are stored times 100 and divided
        /// back in HairAdjustment. ChangeHeadModel sets the current bounds to the unscaled values,
        /// so without a new head the hair mapping leaves vertices in place.
        /// </summary>
        private float fGirlHeadBoundLeftX = -0.7564031f * 100;
        private float fGirlHeadBoundRightX = 0.7564045f * 100;
        private float fGirlHeadBoundTopZ = 11.385845f * 100;
        private float fGirlHeadBoundBottomZ = 9.27352f * 100;
        private float fGirlHeadBoundFrontY = -0.48503634f * 100;
        private float fGirlHeadBoundBackY = 1.4628437f * 100;

        /// <summary>
        /// Entry point for one outfit. A gender change resets all state and swaps the model.
        /// Objects dropped from the outfit are destroyed, and body parts are re-shown by the mask
        /// of the items kept. The new outfit's mask is then loaded for ComponentEvent, which runs
        /// at once when nothing needs downloading, or from MaterialBones after downloads finish.
        /// </summary>
        public void GenerateBones(GetModelJson.Modelinfo modelinfo, Dictionary<string, string> clothlist, Dictionary<string, string> configlist, Dictionary<string, string> attachmentlist)
        {
            // Used when the info carries no gender, as when GetJsonInfo could not read its file.
            string modelSex = "Female";//nan nv
            string wGBName = string.Empty;
            string wGBPath = string.Empty;
            string wModelClothesName = modelinfo.modelClothesName.ToString();
            string wModelAttachmentName = modelinfo.modelAttachmentName.ToString();

            headModelPath = modelinfo.modelHeadPath.ToString();

            // Per-call lists are replaced rather than kept, so nothing from the previous call is
            // still pending.
            deleteObjectList = new List<GameObject>();
            clothObjectList = new List<string>();
            allClothslist = new List<GameObject>();
            if (modelinfo.modelGender != null)
            {
                modelSex = modelinfo.modelGender.ToString();
            }

            if (objSex != modelSex)
            {
                // Resets state so both diffs treat every listed name as new and the whole outfit
                // is loaded onto the other model.
                DeleteOldCloths();
                if (modelSex == "Female")
                {
                    currentModle = Loading.GoFemale;
                    Loading.GoMale.SetActive(false);
                }
                else
                {
                    currentModle = Loading.GoMale;
                    Loading.GoFemale.SetActive(false);
                }
                objSex = modelSex;
            }

            AP.ClothsAnimForName(objSex);
            
            // Attachments are diffed first; both diffs append to the same clothObjectList and
            // deleteObjectList.
            AttachmentEvent(wModelAttachmentName, attachmentlist);
            string allcompstr = ClothsEvent(wModelClothesName, clothlist, configlist);
            
            // ClothsEvent returns "all;new". Each half has the form
            // "mask,underwearCode,shoeCode", so copstr always has two elements.
            string[] copstr = allcompstr.Split(';');
            string allcompent = copstr[0].ToString();
            string newcompent = copstr[1].ToString();

            // The kept-items mask is split first, so DisplayComponentEvent shows again the body
            // parts that the removed items had hidden.
            if (deleteObjectList.Count > 0)
            {
                SplitString(allcompent);
                for (int i = 0; i < deleteObjectList.Count; i++)
                {
                    Destroy(deleteObjectList[i].gameObject);
                    attachmentObj.Remove(deleteObjectList[i].gameObject);
                }
                DisplayComponentEvent();
            }

            // From here the new outfit's mask is current, and ComponentEvent applies it once
            // loading is done.
            SplitString(newcompent);
            if (clothObjectList.Count > 0)
            {
                for (int i = 0; i < clothObjectList.Count; i++)
                {
                    string[] cstr = clothObjectList[i].ToString().Split(';');
                    wGBName = cstr[0].ToString();
                    wGBPath = cstr[1].ToString();

                    // The bundle name is the file name up to its first dot, e.g.
                    // ".../coat_01.unity3d" gives "coat_01". The loaded instance gets this name so
                    // it can be found later.
                    string[] barray = Path.GetFileName(wGBPath).Split('.');                    

                    string bundleName = barray[0].ToString();
                    // Each item loads in its own coroutine; the index and count let the last one
                    // started raise bolBones.
                    StartCoroutine(BonesCreateBundle(wGBName, wGBPath, bundleName, i + 1, clothObjectList.Count));
                }
            }
            else
            {
                ComponentEvent();
            }
        }


        /// <summary>
        /// Clears all outfit state for a fresh start. The container is rebuilt by a coroutine after
        /// the frame ends, and the model's Animation component is removed. Body parts hidden by a
        /// mask are reactivated before their lists are dropped, and the diff strings go back to
        /// "null".
        /// </summary>
        public void DeleteOldCloths()
        {
            StartCoroutine(CreateNullObject());

            if (currentModle != null && currentModle.GetComponent<Animation>() != null)
            {
                Destroy(currentModle.GetComponent<Animation>());
            }

            if (allCompentlist.Count > 0)
            {
                for (int i = 0; i < allCompentlist.Count; i++)
                {
                    // Hidden parts are shown again, so the fresh lists start from a fully visible
                    // model.
                    allCompentlist[i].gameObject.SetActive(true);
                }
            }

            allCompentlist = new List<GameObject>();
            displayComponent = new Dictionary<string, GameObject>();
            configComponent = new Dictionary<string, string>();
            attachmentObj = new List<GameObject>();
            hairMeshDic = new Dictionary<string, Mesh>();

            oldconfigcloths = "null";
            oldconfigattachment = "null";
            objSex = string.Empty;
            oldheadModelPath = null;
        }

        /// <summary>
        /// 装扮绑定
        /// </summary>
        private void AttachmentEvent(string configattachment, Dictionary<string, string> attachmentlist)
        {
            string[] oldconfigArr = oldconfigattachment.Split(',');
            string[] configArr = configattachment.Split(',');

            // With no previous list nothing is queued for removal. Otherwise each old name missing
            // from the new list is looked up by name and queued; that name is the bundle name
            // given to the instance when it was loaded.
            if (oldconfigattachment != "null" && !string.IsNullOrEmpty(oldconfigattachment))
            {
                for (int o = 0; o < oldconfigArr.Length; o++)
                {
                    string oldcloths = oldconfigArr[o].ToString();
                    if (!configArr.Contains(oldcloths))
                    {
                        GameObject deleteobj = GameObject.Find(oldcloths);
                        if (deleteobj != null)
                        {
                            deleteObjectList.Add(deleteobj);
                        }
                    }
                }
            }

            oldconfigattachment = configattachment;

            // Only names that are new and present in attachmentlist are queued; their value is
            // already in the "typeName;path" form.
            if (configattachment != "null" && !string.IsNullOrEmpty(configattachment))
            {
                for (int c = 0; c < configArr.Length; c++)
                {
                    string newcloths = configArr[c].ToString();
                    if (!oldconfigArr.Contains(newcloths) && attachmentlist.ContainsKey(newcloths))
                    {
                        string compent = attachmentlist[newcloths].ToString();
                        clothObjectList.Add(compent);
                    }
                }
            }
        }

        /// <summary>
        /// 服装绑定
        /// </summary>
        private string ClothsEvent(string configcloths, Dictionary<string, string> clothlist, Dictionary<string, string> configlist)
        {
            string assetName = string.Empty;
            string assetPath = string.Empty;
            string configvalue = string.Empty;

            string[] oldconfigArr = null;
            string[] configArr = null;

            // Default mask with every digit 1: 22 part digits, two underwear digits and one shoe
            // digit. ANDing item masks into it hides a part if any item asks for that. allcompent
            // collects the masks of old items still worn, and newcompent collects the masks of
            // every item in the new list. For example, "0111...,11,1" and "1011...,11,1" give
            // "0011...,11,1".
            string compent = "1111111111111111111111,11,1";
            string allcompent = compent;
            string newcompent = compent;

            oldconfigArr = oldconfigcloths.Split(',');
            configArr = configcloths.Split(',');
            if (oldconfigcloths != "null" && !string.IsNullOrEmpty(oldconfigcloths))
            {
                for (int o = 0; o < oldconfigArr.Length; o++)
                {
                    assetName = oldconfigArr[o].ToString();
                    if (!configArr.Contains(assetName))
                    {
                        GameObject deleteobj = GameObject.Find(assetName);
                        if (deleteobj != null)
                        {
                            deleteObjectList.Add(deleteobj);
                            configComponent.Remove(assetName);
                        }
                    }

                    // Items still worn contribute their stored mask to the mask of kept items.
                    if (configComponent.ContainsKey(assetName))
                    {
                        configvalue = configComponent[assetName].ToString();
                        allcompent = NumberComponent(configvalue, allcompent);
                    }

                }
            }

            // Stored before the new list is scanned, but the scan below still uses oldconfigArr,
            // which was taken from the previous value.
            oldconfigcloths = configcloths;

            if (configcloths != "null" && !string.IsNullOrEmpty(configcloths))
            {
                for (int c = 0; c < configArr.Length; c++)
                {
                    assetName = configArr[c].ToString();
                    // Only items not worn before are downloaded, but the mask of every listed item
                    // goes into newcompent.
                    if (!oldconfigArr.Contains(assetName) && clothlist.ContainsKey(assetName))
                    {
                        assetPath = clothlist[assetName].ToString();
                        clothObjectList.Add(assetName + ";" + assetPath);
                    }

                    if (configlist.ContainsKey(assetName))
                    {
                        configvalue = configlist[assetName].ToString();

                        // Remove then Add stores the latest mask without throwing on a key that is
                        // already present.
                        configComponent.Remove(assetName);
                        configComponent.Add(assetName, configvalue);                        
                        newcompent = NumberComponent(configvalue, newcompent);
                    }
                }
            }

            return allcompent + ";" + newcompent;
        }


        /// <summary>
        /// Splits a mask of the form "parts,underwear,shoe" into the three static strings. A mask
        /// with fewer than three parts throws IndexOutOfRangeException.
        /// </summary>
        private void SplitString(string str)
        {
            string[] sArray = str.Split(',');

            strCompent = sArray[0].ToString();
            strUnderwear = sArray[1].ToString();
            strShoe = sArray[2].ToString();

        }

        /// <summary>
        /// Applies the Resources texture "texture/&lt;model name&gt;_&lt;code&gt;", e.g.
        /// "texture/Female_11". When no such texture exists, the material is left as it is.
        /// </summary>
        private void UnderwearCloth(GameObject obj, string str)
        {
            Texture2D colorMap = (Texture2D)Resources.Load("texture/" + currentModle.name + "_" + str);

            if (colorMap != null)
            {
                var renderer = obj.GetComponent<SkinnedMeshRenderer>();
                renderer.material.mainTexture = colorMap;
            }
        }

        /// <summary>
        /// 部件显示
        /// </summary>
        private string NumberComponent(string strNownumber, string oldStartNumber)
        {
            // ANDs two masks digit by digit and copies the commas from oldStartNumber.
            // strNownumber is read at the same indexes, so it needs commas in the same places and
            // at least the same length. For example, "110,1,0" with "101,1,1" gives "100,1,0"; a
            // non-digit character makes int.Parse throw.
            string strComponent = string.Empty;
            char[] compentArray = strNownumber.ToCharArray();
            for (int i = 0; i < oldStartNumber.Length; i++)
            {
                string oldstr = oldStartNumber[i].ToString();
                if (oldstr != ",")
                {                    
                    int oldnumber = int.Parse(oldstr);
                    string newstr = compentArray[i].ToString();
                    
                    int newnumber = int.Parse(newstr);
                    int andnumber = oldnumber & newnumber;
                    strComponent = strComponent + Convert.ToString(andnumber);
                }
                else
                {
                    strComponent = strComponent + ",";
                }
            }

            return strComponent;
        }


        /// <summary>
        /// Walks the part digits. Digit i+1, together with the shoe code and model name, is mapped
        /// by ModelConfig.GetCompontDisplay to a node name; "0" hides that node and any other digit
        /// shows it. Each node first gets the underwear texture and stored normals. AmendNormal
        /// activates the node, so SetActive(isShow) has to come after it. At the last digit the
        /// skin normals are refreshed as well.
        /// </summary>
        private void DisplayComponentEvent()
        {
            AmendNormals wamendnormals = (AmendNormals)GameObject.Find("Model").GetComponent(typeof(AmendNormals));
            for (int i = 0; i < strCompent.Length; i++)
            {
                bool isShow = strCompent[i].ToString() != "0";
                string nodename = ModelConfig.GetCompontDisplay(i + 1, strShoe, currentModle.name).ToString();

                if (nodename != "null" && !string.IsNullOrEmpty(nodename))
                {
                    if (displayComponent.ContainsKey(nodename))
                    {
                        UnderwearCloth(displayComponent[nodename], strUnderwear);
                        AmendNormal(displayComponent[nodename], currentModle.name, wamendnormals);
                        if (strCompent.Length == i + 1)
                        {
                            GameObject skinObj = GameObject.Find("skin");
                            AmendNormal(skinObj, currentModle.name, wamendnormals);
                        }
                        displayComponent[nodename].SetActive(isShow);
                    }
                    else
                    {
                        GameObject obj = GameObject.Find(nodename);
                        if (obj != null)
                        {
                            UnderwearCloth(obj, strUnderwear);
                            AmendNormal(obj, currentModle.name, wamendnormals);
                            if (strCompent.Length == i + 1)
                            {
                                GameObject skinObj = GameObject.Find("skin");
                                AmendNormal(skinObj, currentModle.name, wamendnormals);
                            }
                            obj.SetActive(isShow);
                            displayComponent.Remove(nodename);
                            displayComponent.Add(nodename, obj);
                            allCompentlist.Remove(obj);
                            allCompentlist.Add(obj);
                        }
                    }
                }

            }


        }


        /// <summary>
        /// 调整发型和眼镜
        /// </summary>
        /// <param name="smr"></param>
        public void HairAdjustment(SkinnedMeshRenderer smr)
        {
            // Changes the shared mesh in place, so every renderer that uses this mesh is affected.
            hairMesh = smr.sharedMesh;

            Vector3[] vertArr = hairMesh.vertices;

            float hairBoundLeftX = 0f;
            float hairBoundRightX = 0f;
            float hairBoundTopZ = 0f;
            float hairBoundBottomZ = 0f;
            float hairBoundFrontY = 0f;
            float hairBoundBackY = 0f;

            // Any model not named "Male" uses the female reference bounds.
            if (currentModle.name == "Male")
            {
                hairBoundLeftX = fBoyHeadBoundLeftX / 100;
                hairBoundRightX = fBoyHeadBoundRightX / 100;
                hairBoundTopZ = fBoyHeadBoundTopZ / 100;
                hairBoundBottomZ = fBoyHeadBoundBottomZ / 100;
                hairBoundFrontY = fBoyHeadBoundFrontY / 100;
                hairBoundBackY = fBoyHeadBoundBackY / 100;
            }
            else
            {
                hairBoundLeftX = fGirlHeadBoundLeftX / 100;
                hairBoundRightX = fGirlHeadBoundRightX / 100;
                hairBoundTopZ = fGirlHeadBoundTopZ / 100;
                hairBoundBottomZ = fGirlHeadBoundBottomZ / 100;
                hairBoundFrontY = fGirlHeadBoundFrontY / 100;
                hairBoundBackY = fGirlHeadBoundBackY / 100;
            }
            // Each axis is remapped piecewise and the reference midpoint stays fixed. Points
            // between the midpoint and a reference bound are scaled so that bound lands on the
            // current bound. Points beyond a bound are shifted by that bound's offset. For
            // example, on the male X axis (mid about 0, left -0.749) with a current left of -0.8,
            // x = -0.3745 becomes about -0.4 and x = -1.0 becomes -1.051.
            float hairMidX = (hairBoundLeftX + hairBoundRightX) / 2;
            float hairMidZ = (hairBoundTopZ + hairBoundBottomZ) / 2;
            float hairMidY = (hairBoundFrontY + hairBoundBackY) / 2;

            for (int i = 0; i < vertArr.Length; i++)
            {
                Vector3 vert = vertArr[i];

                //调整X坐标
                if (vert.x <= hairBoundLeftX)
                {
                    vert.x = vert.x - hairBoundLeftX + fCurHBLeft;
                }
                else
                {
                    if ((vert.x > hairBoundLeftX) && (vert.x <= hairMidX))
                    {
                        vert.x = hairMidX + (vert.x - hairMidX) * (fCurHBLeft - hairMidX) / (hairBoundLeftX - hairMidX);
                    }
                    else
                    {
                        if ((vert.x > hairMidX) && (vert.x <= hairBoundRightX))
                        {
                            vert.x = hairMidX + (vert.x - hairMidX) * (fCurHBRight - hairMidX) / (hairBoundRightX - hairMidX);
                        }
                        else
                        {
                            if (vert.x > hairBoundRightX)
                            {
                                vert.x = vert.x - hairBoundRightX + fCurHBRight;
                            }
                        }
                    }
                }

                //调整Z坐标
                if (vert.z <= hairBoundBottomZ)
                {
                    vert.z = vert.z - hairBoundBottomZ + fCurHBBottom;
                }
                else
                {
                    if ((vert.z > hairBoundBottomZ) && (vert.z <= hairMidZ))
                    {
                        vert.z = hairMidZ + (vert.z - hairMidZ) * (fCurHBBottom - hairMidZ) / (hairBoundBottomZ - hairMidZ);
                    }
                    else
                    {
                        if ((vert.z > hairMidZ) && (vert.z <= hairBoundTopZ))
                        {
                            vert.z = hairMidZ + (vert.z - hairMidZ) * (fCurHBTop - hairMidZ) / (hairBoundTopZ - hairMidZ);
                        }
                        else
                        {
                            if (vert.z > hairBoundTopZ)
                            {
                                vert.z = vert.z - hairBoundTopZ + fCurHBTop;
                            }
                        }
                    }
                }

                //调整Y坐标
                if (vert.y <= hairBoundFrontY)
                {
                    vert.y = vert.y - hairBoundFrontY + fCurHBFront;
                }
                else
                {
                    if ((vert.y > hairBoundFrontY) && (vert.y <= hairMidY))
                    {
                        vert.y = hairMidY + (vert.y - hairMidY) * (fCurHBFront - hairMidY) / (hairBoundFrontY - hairMidY);
                    }
                    else
                    {
                        if ((vert.y > hairMidY) && (vert.y <= hairBoundBackY))
                        {
                            vert.y = hairMidY + (vert.y - hairMidY) * (fCurHBBack - hairMidY) / (hairBoundBackY - hairMidY);
                        }
                        else
                        {
                            if (vert.y > hairBoundBackY)
                            {
                                vert.y = vert.y - hairBoundBackY + fCurHBBack;
                            }
                        }
                    }
                }

                //修改后位置赋值
                vertArr[i] = vert;
            }

            // Writing the array back is required, because Mesh.vertices returns a copy.
            hairMesh.vertices = vertArr;
        }

        /// <summary>
        /// 导出部件的模型法线
        /// </summary>
        /// <param name="obj">模型对象</param>
        public void AmendNormal(GameObject obj, string type, AmendNormals anormals)
        {
            // Activates obj even when type is neither model name. For "Male" or "Female" it loads
            // the TextAsset Data/Boy/<name> or Data/Girl/<name> from Resources and passes its
            // bytes to AmendNormals. A null obj is ignored, but a missing TextAsset throws on
            // ts.bytes.
            if (obj != null)
            {
                obj.SetActive(true);
                string filePath = string.Empty;
                switch (type)
                {
                    case "Male":
                        filePath = "Data/Boy/";
                        break;
                    case "Female":
                        filePath = "Data/Girl/";
                        break;
                    default:
                        break;

                }

                if (filePath != null && filePath != string.Empty)
                {
                    string name = obj.name;
                    TextAsset ts = (TextAsset)Resources.Load(filePath + name, typeof(TextAsset));
                    byte[] byteData = ts.bytes;
                    anormals.ChangeNormalValFromBinfile(obj, byteData);
                }
            }
        }

        /// <summary>
        /// 加载装扮
        /// </summary>
        /// <returns></returns>
        IEnumerator BonesCreateBundle(string gbName, string gbPath, string strFile, int number, int count)
        {
            // Downloads the bundle at gbPath. Its text asset named strFile holds an encrypted
            // second bundle, which is opened from memory after Decryption, and its main asset is
            // instantiated.
            WWW bundle = new WWW(gbPath);

            yield return bundle;

            // A failed item leaves the list MaterialBones waits on, so the rest of the outfit still
            // completes and the platform is told.
            if (bundle.error != null) { bundle.Dispose(); clothObjectList.Remove(gbName + ";" + gbPath); if (number == count) bolBones = true; yield break; }

            TextAsset txt = bundle.assetBundle.Load(strFile, typeof(TextAsset)) as TextAsset;
            // Unload(false) frees the bundle but keeps the already loaded txt usable.
            bundle.assetBundle.Unload(false);
            bundle.Dispose();

            byte[] data = txt.bytes;
            byte[] decryptedData = Decryption(data);

            AssetBundleCreateRequest acr = AssetBundle.CreateFromMemory(decryptedData);
            yield return acr;

            GameObject currentRunningModle = (GameObject)Instantiate(acr.assetBundle.mainAsset);

            if (currentRunningModle != null)
            {
                // Naming the instance after the bundle lets AttachmentEvent, ClothsEvent and
                // MaterialBones find it with GameObject.Find.
                currentRunningModle.name = strFile;
                // Only entries whose type name is "attachment" are recorded for the hair and
                // glasses pass in ChangeHeadModel.
                if (gbName == "attachment")
                {
                    attachmentObj.Remove(currentRunningModle);
                    attachmentObj.Add(currentRunningModle);
                }

                // As a child of ClothsObject, the instance is removed together with the container
                // when DeleteOldCloths rebuilds it.
                currentRunningModle.transform.parent = ClothsObject.transform;//把模型做为子物体

                foreach (Transform tran in currentRunningModle.GetComponentsInChildren<Transform>())
                {
                    // Layer 9 is kept until ComponentEvent resets the whole list to layer 0 once
                    // the outfit is complete.
                    tran.gameObject.layer = 9;
                    allClothslist.Remove(tran.gameObject);
                    allClothslist.Add(tran.gameObject);
                }

                acr.assetBundle.Unload(false);

                // number == count marks the last coroutine started, which need not be the last to
                // finish; MaterialBones therefore checks each item by name.
                if (number == count)
                {
                    bolBones = true;
                }
            }
        }

        /// <summary>
        /// Destroy only takes effect at the end of the frame, so waiting keeps the new container
        /// from existing alongside the old one under the same name.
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
        /// Polls every frame; MaterialBones does nothing until bolBones is set.
        /// </summary>
        void Update()
        {
            MaterialBones();
        }

        /// <summary>
        /// If any pending item is not yet in the scene, the loop stops and bolBones stays set, so
        /// the check repeats on the next frame.
        /// </summary>
        public void MaterialBones()
        {
            if (bolBones)
            {
                bool allLoaded = true;
                for (int cc = 0; cc < clothObjectList.Count; cc++)
                {
                    string[] cstr = clothObjectList[cc].ToString().Split(';');
                    string[] barray = Path.GetFileName(cstr[1].ToString()).Split('.');
                    // Find only sees active objects, so an inactive loaded item counts as missing.
                    GameObject clotheObj = GameObject.Find(barray[0].ToString());
                    if (clotheObj == null)
                    {
                        allLoaded = false;
                        break;
                    }
                    clothObjectList.Remove(barray[0].ToString());
                }

                if (allLoaded)
                {
                    ComponentEvent();
                    bolBones = false;
                }
            }
        }

        /// <summary>
        /// Final step of an outfit. The model must be active before DisplayComponentEvent and
        /// ChangeHeadModel can reach its parts with GameObject.Find. Head data is swapped before
        /// sound and animation start.
        /// </summary>
        private void ComponentEvent()
        {

            currentModle.SetActive(true);
            DisplayComponentEvent();
            ChangeHeadModel();

            musicObj.MusicForCloths(currentModle);
            AP.AnimatorEvent();

            if (allClothslist.Count > 0)
            {
                for (int i = 0; i < allClothslist.Count; i++)
                {
                    GameObject obj = allClothslist[i].gameObject;
                    obj.layer = 0;

                    foreach (Transform tr in obj.transform)
                    {
                        // Each listed object and its direct children are reset; the list already
                        // contains every descendant, the outfit's root too.
                        tr.gameObject.layer = 0;
                    }
                }
            }

            // Reported only after the display, head and hair steps above have run.
            sendToPlatform.ChangeClothFinnish();
        }

        /// <summary>
        /// Runs three passes. If the head folder changed, the current bounds go back to the
        /// reference values. For a non-empty folder, each head part then gets new vertex data, and
        /// the skin also takes a texture and supplies the new bounds. Next, every head part's
        /// vertices and normals are snapshotted in morphObjs, and hair and glasses attachments are
        /// refit to the bounds.
        /// </summary>
        private void ChangeHeadModel()
        {
            ////全身扮装变身。          
            if (oldheadModelPath != headModelPath)
            {
                Debug.Log("log.ChangeHeadModel=" + headModelPath);
                // Current bounds are reset to the reference values before any new head is read.
                if (currentModle.name == "Male")
                {
                    fCurHBLeft = -0.7490578f;
                    fCurHBRight = 0.7490592f;
                    fCurHBTop = 11.385845f;
                    fCurHBBottom = 9.264041f;
                    fCurHBFront = -0.48503634f;
                    fCurHBBack = 1.4631807f;
                }
                else
                {
                    fCurHBLeft = -0.7564031f;
                    fCurHBRight = 0.7564045f;
                    fCurHBTop = 11.385845f;
                    fCurHBBottom = 9.27352f;
                    fCurHBFront = -0.48503634f;
                    fCurHBBack = 1.4628437f;
                }

                // An empty or "null" folder keeps the reference bounds, so hair fitting leaves
                // vertices in place, and oldheadModelPath is not updated.
                if (!string.IsNullOrEmpty(headModelPath) && headModelPath != "null")
                {
                    oldheadModelPath = headModelPath;

                    for (int i = 0; i < HeadModelName.Length; i++)
                    {
                        string bodyName = HeadModelName[i].ToString();
                        GameObject bodyObj = GameObject.Find(bodyName);

                        if (bodyObj != null)
                        {
                            SkinnedMeshRenderer smr = bodyObj.GetComponent<SkinnedMeshRenderer>();
                            if (smr == null)
                            {
                                Debug.Log("log.ChangeHeadModel GameObject null " + bodyName);
                            }
                            else
                            {
                                switch (bodyName)
                                {
                                    case "skin":
                                        // The skin gets vertex positions and a texture from
                                        // headModelPath; each other part only gets vertex
                                        // positions from its own file.
                                        ReceiveMessages.morphObjs.LoadVertexPositions(headModelPath + "BinskinObj2U3dOrder.txt", smr.sharedMesh, "skin");
                                        ReceiveMessages.morphObjs.LoadTextures(headModelPath + "skinImg.jpg", smr);
                                        // New bounds are read from fixed vertex indices of the
                                        // loaded skin mesh, and these indices differ between the
                                        // two models.
                                        Vector3[] vert = smr.sharedMesh.vertices;
                                        if (currentModle.name == "Male")
                                        {
                                            fCurHBLeft = vert[2331].x;
                                            fCurHBRight = vert[6633].x;
                                            fCurHBTop = vert[3821].z;
                                            fCurHBBottom = vert[3646].z;
                                            fCurHBFront = vert[3879].y;
                                            fCurHBBack = vert[3739].y;
                                        }
                                        else
                                        {
                                            fCurHBLeft = vert[3236].x;
                                            fCurHBRight = vert[6696].x;
                                            fCurHBTop = vert[3791].z;
                                            fCurHBBottom = vert[3618].z;
                                            fCurHBFront = vert[3848].y;
                                            fCurHBBack = vert[3713].y;
                                        }
                                        break;
                                    case "eye_l":
                                        ReceiveMessages.morphObjs.LoadVertexPositions(headModelPath + "BineyeLObj2U3dOrder.txt", smr.sharedMesh, "eyeL");
                                        break;
                                    case "eye_r":
                                        ReceiveMessages.morphObjs.LoadVertexPositions(headModelPath + "BineyeRObj2U3dOrder.txt", smr.sharedMesh, "eyeR");
                                        break;
                                    case "tongue":
                                        ReceiveMessages.morphObjs.LoadVertexPositions(headModelPath + "BintongueObj2U3dOrder.txt", smr.sharedMesh, "tongue");
                                        break;
                                    case "teeth_u":
                                        ReceiveMessages.morphObjs.LoadVertexPositions(headModelPath + "BinteethUpperObj2U3dOrder.txt", smr.sharedMesh, "teethUpper");
                                        break;
                                    case "teeth_d":
                                        ReceiveMessages.morphObjs.LoadVertexPositions(headModelPath + "BinteethLowerObj2U3dOrder.txt", smr.sharedMesh, "teethLower");
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            }

            // Runs on every ComponentEvent, even when the head did not change, so the snapshots
            // always match the current meshes.
            for (int i = 0; i < HeadModelName.Length; i++)
            {
                string bodyName = HeadModelName[i].ToString();
                GameObject bodyObj = GameObject.Find(bodyName);

                if (bodyObj != null)
                {
                    SkinnedMeshRenderer smr = (SkinnedMeshRenderer)bodyObj.GetComponent(typeof(SkinnedMeshRenderer));

                    ////这是没有扮装情况下，各个部位的原始定点序列转换
                    Mesh mesh1 = new Mesh();//保存原始model各部件的顶点
                    // The snapshot is a fresh Mesh holding copies of the current vertices and
                    // normals. Remove then Add replaces any earlier entry instead of throwing on a
                    // duplicate key; the snapshot it replaces is destroyed.
                    if (ReceiveMessages.morphObjs.sourceMeshDic.ContainsKey(bodyName)) Destroy(ReceiveMessages.morphObjs.sourceMeshDic[bodyName]);
                    ReceiveMessages.morphObjs.sourceMeshDic.Remove(bodyName);
                    ReceiveMessages.morphObjs.sourceMeshDic.Add(bodyName, mesh1);

                    ReceiveMessages.morphObjs.sourceMeshDic.Remove(bodyName);
                    ReceiveMessages.morphObjs.sourceMeshDic.Add(bodyName, mesh1);

                    ReceiveMessages.morphObjs.sourceMeshDic[bodyName].vertices = smr.sharedMesh.vertices;//记录未扮装前的原始模型数据。//在更换了脸型的情况下，骨骼绑定动作执行后，智能判断更新了原始头型
                    ReceiveMessages.morphObjs.sourceMeshDic[bodyName].normals = smr.sharedMesh.normals;//记录未扮装前的原始模型法线。
                    // The working entry is the renderer's shared mesh itself, not a copy.
                    ReceiveMessages.morphObjs._workingMeshDic[bodyName] = smr.sharedMesh;
                }
            }

            if (attachmentObj.Count > 0)
            {
                for (int i = 0; i < attachmentObj.Count; i++)
                {
                    GameObject obj = attachmentObj[i].gameObject;
                    string attachmentName = obj.name;

                    // Only attachments whose names mark hair or eyeglasses are refit; their mesh
                    // sits on the object named "<attachment>_h".
                    if (attachmentName.Contains("_hairstyle_") || attachmentName.Contains("_eyeglasses_"))
                    {
                        SkinnedMeshRenderer smr = (SkinnedMeshRenderer)GameObject.Find(obj.name + "_h").GetComponent(typeof(SkinnedMeshRenderer));

                        // The saved shape is restored first so HairAdjustment always starts from
                        // unadjusted vertices; on the first pass the shape is saved instead.
                        if (hairMeshDic.ContainsKey(attachmentName))
                        {
                            smr.sharedMesh.vertices = hairMeshDic[attachmentName].vertices;
                            smr.sharedMesh.normals = hairMeshDic[attachmentName].normals;
                        }
                        else
                        {
                            Mesh mesh1 = new Mesh(); //保存未调整前头发模型数据
                            hairMeshDic.Remove(attachmentName);
                            hairMeshDic.Add(attachmentName, mesh1);

                            hairMeshDic[attachmentName].vertices = smr.sharedMesh.vertices;
                            hairMeshDic[attachmentName].normals = smr.sharedMesh.normals;
                        }

                        HairAdjustment(smr);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the result of ByteEncryption.DecryptTextFromMemory, which BonesCreateBundle
        /// needs in order to open the inner bundle.
        /// </summary>
        private byte[] Decryption(byte[] data)
        {
            data = ByteEncryption.DecryptTextFromMemory(data);

            return data;
        }
    }
}
