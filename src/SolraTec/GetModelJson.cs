/*
 * Reads an outfit description from a JSON file and hands it to CreateCloth.GenerateBones.
 * GetJsonInfo fills name-to-path and name-to-mask dictionaries and builds comma-joined name lists
 * in a Modelinfo. GetModelInfo finds the CreateCloth component on the "ReceiveMessages" object and
 * starts dressing, and GetFaceJson returns a file's raw text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

namespace SolraTec
{
    public class GetModelJson : MonoBehaviour
    {
        /// <summary>
        /// Maps each clothing file name to its bundle path. configslist maps the same names to
        /// display masks, and attachmentlist maps bundle names to "typeName;path". GetJsonInfo only
        /// adds or replaces entries in these dictionaries and never clears them.
        /// </summary>
        public Dictionary<string, string> clothlist = new Dictionary<string, string>();
        public Dictionary<string, string> configslist = new Dictionary<string, string>();
        public Dictionary<string, string> attachmentlist = new Dictionary<string, string>();


        public void GetJsonInfo(string filepath)
        {
            Modelinfo myModelinfo = new Modelinfo();

            string assetName = string.Empty;
            string assetPath = string.Empty;
            string assetConfigs = string.Empty;

            // These defaults let GenerateBones run even when reading fails: empty name lists drop
            // everything worn and load nothing. modelGender stays null, which GenerateBones treats
            // as "Female".
            myModelinfo.modelClothesName = string.Empty;
            myModelinfo.modelAttachmentName = string.Empty;
            myModelinfo.modelHeadPath = string.Empty;

            int count = 0;
            try
            {

                if (!string.IsNullOrEmpty(filepath) && filepath != "null")
                {
                    FileInfo modelFile = new FileInfo(filepath);
                    if (!modelFile.Exists)
                    {
                        print("log.GetJsonInfo_Error_Path=" + filepath);
                    }
                    else
                    {
                        print("log.GetJsonInfo_Path=" + filepath);
                        StreamReader sr = File.OpenText(filepath);

                        string jsonbody = sr.ReadToEnd();
                        sr.Close();
                        JsonData modeljson = JsonMapper.ToObject(jsonbody);
                        myModelinfo.modelGender = modeljson["modelGender"].ToString();
                        myModelinfo.modelHeadPath = modeljson["modelHeadPath"].ToString();

                        JsonData clothdata = modeljson["modelClothesDetail"];
                        count = clothdata.Count;

                        string clothListstr = string.Empty;
                        if (count > 0)
                        {
                            for (int i = 0; i < count; i++)
                            {
                                assetName = clothdata[i]["fileName"].ToString();
                                assetPath = clothdata[i]["path"].ToString();
                                assetConfigs = clothdata[i]["displayConfig"].ToString();
                                clothlist.Remove(assetName);
                                // Remove then Add keeps the last entry for a repeated file name
                                // instead of throwing.
                                clothlist.Add(assetName, assetPath);
                                configslist.Remove(assetName);
                                configslist.Add(assetName, assetConfigs);
                                clothListstr += assetName + ",";
                            }
                            clothListstr = clothListstr.ToString().Trim();

                            // Drops the trailing comma, e.g. "shirt,pants," gives "shirt,pants";
                            // Trim only removes whitespace.
                            myModelinfo.modelClothesName = clothListstr.Substring(0, clothListstr.Length - 1);

                        }

                        JsonData attachmentdata = modeljson["modelAttachmentDetail"];
                        count = attachmentdata.Count;
                        string attachmentListstr = string.Empty;
                        if (count > 0)
                        {
                            for (int i = 0; i < count; i++)
                            {
                                assetName = attachmentdata[i]["typeName"].ToString();
                                assetPath = attachmentdata[i]["path"].ToString();
                                // The key is the path's file name before the first dot, which is
                                // the same name CreateCloth gives the loaded instance; e.g.
                                // ".../glasses_2.unity3d" gives "glasses_2".
                                string[] barray = Path.GetFileName(assetPath).Split('.');
                                string bundleName = barray[0].ToString();
                                attachmentlist.Remove(bundleName);
                                attachmentlist.Add(bundleName, assetName + ";" + assetPath);
                                attachmentListstr += bundleName + ",";
                            }

                            attachmentListstr = attachmentListstr.ToString().Trim();

                            myModelinfo.modelAttachmentName = attachmentListstr.Substring(0, attachmentListstr.Length - 1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged with the last asset name read, and the call still goes on
                // with whatever was parsed so far.
                Debug.Log("log.mymodelinfo error=" + ex + " " + assetName);
            }

            GetModelInfo(myModelinfo, clothlist, configslist, attachmentlist);
        }

        /// <summary>
        /// 把json解析结果发送到势能创建系统CreateCloths类，
        /// 并执行创建装备函数
        /// </summary>
        /// <param name="modelinfos"></param>
        /// <param name="clothlist"></param>
        public static void GetModelInfo(Modelinfo modelinfos, Dictionary<string, string> clothlist, Dictionary<string, string> configlist, Dictionary<string, string> attachmentlist)
        {
            // Requires an object named "ReceiveMessages" that carries a CreateCloth component.
            CreateCloth CreateClothobj = (CreateCloth)GameObject.Find("ReceiveMessages").GetComponent(typeof(CreateCloth));
            CreateClothobj.GenerateBones(modelinfos, clothlist, configlist, attachmentlist);

        }

        /// <summary>
        /// Returns the whole file text, or an empty string when the path is empty or the file does
        /// not exist. Unlike GetJsonInfo, it treats the text "null" as a path.
        /// </summary>
        public string GetFaceJson(string filepath)
        {
            string jsonbody = string.Empty;
            if (!string.IsNullOrEmpty(filepath))
            {
                FileInfo faceFile = new FileInfo(filepath);
                if (!faceFile.Exists)
                {
                    print("log.FaceJson_Error_Path=" + filepath);
                }
                else
                {
                    print("log.FaceJson_Path=" + filepath);
                    StreamReader sr = File.OpenText(filepath);

                    jsonbody = sr.ReadToEnd();
                    sr.Close();
                }
            }
            return jsonbody;
        }

        /// <summary>
        /// Plain data carried from GetJsonInfo to GenerateBones; the clothes and attachment name
        /// fields are comma-joined lists.
        /// </summary>
        [Serializable]
        public class Modelinfo {
            public string modelGender;
            public string modelHeadPath;
            public string modelClothesName;
            public string modelAttachmentName;
        }
    }

}
