/*
 * Exercises the ChangeCloth command in class_cloth and class_face. Each test writes cloth bundles
 * and a model JSON into the player's folder, sends the command with Phone.Do and steps frames. It
 * then checks which model is active, which clothes and body parts exist or show, a custom head's
 * meshes and texture, the idle clip schedule and the count of ChangeClothFinishFromUnity3D calls.
 * The constructor writes the standby clip bundles that ReceiveMessages.standbyPath points at,
 * Dress builds each outfit, and Part, MeshOf, Plays and Until read the female model or step frames
 * until a condition holds.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using SolraTec;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>ChangeCloth (CreateCloth and what it starts) and the idle animations of the cloth level.</summary>
    public class ClothTests
    {
        /// <summary>
        /// This is the default displayConfig for a cloth given without a mask: 22 flags, then a
        /// two-flag group and a one-flag group, all set to 1.
        /// </summary>
        const string AllShown = "1111111111111111111111,11,1";
        /// <summary>
        /// The folder comes from Player.Folder and holds every bundle, JSON and head file a test
        /// writes.
        /// </summary>
        readonly string dir;

        public ClothTests()
        {
            Player.Launch();
            dir = Player.Folder();
            // What AnimFace would set: the folder of the standby clip bundles, one bundle a clip.
            ReceiveMessages.standbyPath = dir + "/";
            // Each bundle's file and single entry are named after its clip, so standbyPath plus
            // the clip name finds it.
            foreach (string clip in new[] { "Girl_Anim_Standby_Breath", "Girl_Anim_Dress_Coat", "Girl_Anim_Dress_Pants", "Girl_Anim_Dress_Shoes" })
                Bundles.Plain(Path.Combine(dir, clip + ".unity3d"), (clip + ".anim", clip.Contains("Dress") ? "100" : ""));
        }


        /// <summary>Writes the JSON and the dress bundles (clothes "file:mask", attachments "@file") and sends ChangeCloth.</summary>
        void Dress(string sex, string clothsName, string head, params string[] items)
        {
            // A bundle file is written only when it is absent, so an item named again in a later
            // Dress reuses the same file. Its child is the item name plus child, for example
            // coat1_mesh or G_hairstyle_01_h.
            string Bundle(string item, string child)
            {
                if (item.Contains('/')) return item; // given as a path: not written, a bundle that cannot be read
                string path = Path.Combine(dir, item + ".unity3d");
                if (!File.Exists(path)) Bundles.Cloth(path, item + "\n  " + item + child + " skinned=4\n");
                return path;
            }
            // Items without @ are clothes, split at ':' into the file and an optional mask.
            var clothes = items.Where(i => !i.StartsWith("@")).Select(i => i.Split(':')).Select(c =>
                $"{{\"fileName\":\"{Path.GetFileNameWithoutExtension(c[0])}\",\"path\":\"{Bundle(c[0], "_mesh")}\",\"displayConfig\":\"{(c.Length > 1 ? c[1] : AllShown)}\"}}");
            var attachments = items.Where(i => i.StartsWith("@")).Select(a => $"{{\"typeName\":\"attachment\",\"path\":\"{Bundle(a.Substring(1), "_h")}\"}}");
            // A new GUID name per call means no JSON is ever overwritten, and every one stays in
            // dir.
            string json = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".json");
            // For example, Dress("Female", "coat", "", "coat1") writes
            // {"modelGender":"Female","modelHeadPath":"","modelClothesDetail":[{"fileName":"coat1","path":"<dir>/coat1.unity3d","displayConfig":"1111111111111111111111,11,1"}],"modelAttachmentDetail":[]}.
            File.WriteAllText(json, $"{{\"modelGender\":\"{sex}\",\"modelHeadPath\":\"{head}\",\"modelClothesDetail\":[{string.Join(",", clothes)}],\"modelAttachmentDetail\":[{string.Join(",", attachments)}]}}");
            Phone.Do("functionName=ChangeCloth;clothsName=" + clothsName + ";fileContent=" + json);
            // Four frames are stepped after the command before any check runs.
            Engine.Step(4);
        }

        /// <summary>
        /// Inactive transforms are included because hidden parts are deactivated, and
        /// GameObject.Find returns only active objects.
        /// </summary>
        static GameObject Part(string name) { return Loading.GoFemale.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject; }
        static Mesh MeshOf(string name) { return GameObject.Find(name).GetComponent<SkinnedMeshRenderer>().sharedMesh; }
        /// <summary>
        /// Plays gives false, rather than throwing, while the female model has no Animation.
        /// </summary>
        static bool Plays(string clip) { return Loading.GoFemale.animation != null && Loading.GoFemale.animation.IsPlaying(clip); }
        static int Until(Func<bool> done)
        {
            int frames = 0;
            // The loop is capped at 2000 frames so that a condition which never holds still ends.
            // It returns the frames stepped: 0 if the condition held at once, 2000 if the cap was
            // hit.
            while (!done() && frames < 2000) { Engine.Step(); frames++; }
            return frames;
        }

        [Fact]
        public void ChangeClothDressesTheModelFromEncryptedBundlesThenAnimatesSpeaksAndTellsTheActivity()
        {
            Player.Scene("class_cloth");
            Dress("Female", "coat", "", "coat1");
            Assert.True(Loading.GoFemale.activeSelf);
            Assert.False(Loading.GoMale.activeSelf);
            Transform clothes = Loading.GoModel.transform.Find("ClothsObject");
            // The cloth's object sits under ClothsObject, with the bundle's coat1_mesh as its
            // first child.
            Assert.Equal("coat1_mesh", clothes.Find("coat1").GetChild(0).name);
            // The category's clip from the standby bundle, on the body and the head (tag Finish).
            Assert.True(Plays("Girl_Anim_Dress_Coat"));
            Assert.True(GameObject.Find("G_head").animation.IsPlaying("Girl_Anim_Dress_Coat"));
            AudioSource voice = GameObject.Find("ClothsVolume").GetComponent<AudioSource>();
            Assert.True(voice.isPlaying);
            // The voice clip is named Female_ followed by a digit from 1 to 8.
            Assert.Matches("^Female_[1-8]$", voice.clip.name);
            Assert.Single(Player.Calls("ChangeClothFinishFromUnity3D"));
            // The model JSON is read and let go, so the activity can write it again.
            foreach (string json in Directory.GetFiles(dir, "*.json")) using (File.Open(json, FileMode.Open, FileAccess.Write, FileShare.None)) { }
        }

        [Fact]
        public void ANewOutfitKeepsWornItemsDestroysDroppedOnesAndASexChangeRebuildsAll()
        {
            Player.Scene("class_cloth");
            Dress("Female", "all", "", "coat1", "pants1");
            GameObject coat = GameObject.Find("coat1"), clothes = GameObject.Find("ClothsObject");
            Dress("Female", "shoe", "", "coat1", "shoe1");
            // The coat worn in both outfits is the same object and is not rebuilt.
            Assert.Same(coat, GameObject.Find("coat1"));
            Assert.Null(GameObject.Find("pants1"));
            Assert.NotNull(GameObject.Find("shoe1"));
            Dress("Male", "all", "", "coat1");
            Assert.False(Loading.GoFemale.activeSelf);
            Assert.True(Loading.GoMale.activeSelf);
            // Unity's == reports both destroyed objects as null.
            Assert.True(clothes == null && coat == null);
            // The rebuilt ClothsObject holds only coat1.
            Assert.Single(GameObject.Find("ClothsObject").transform.Cast<Transform>());
            Assert.True(Loading.GoMale.animation.IsPlaying("Man_Anim_Standby_Tpose"));
            // Three Dress calls give three finish calls.
            Assert.Equal(3, Player.Calls("ChangeClothFinishFromUnity3D").Count);
        }

        [Fact]
        public void DisplayConfigsAndIntoTheBodyMaskWithUnderwearTextureAndNormals()
        {
            Player.Scene("class_cloth");
            // The coat hides part 1 (neck), the pants part 13 (hip_top); underwear codes 10 and 01.
            Dress("Female", "all", "", "coat1:0111111111111111111111,10,1", "pants1:1111111111110111111111,01,1");
            Assert.False(Part("neck").activeSelf);
            Assert.False(Part("hip_top").activeSelf);
            Assert.True(Part("body_top").activeSelf);
            Assert.Equal("Female_00", GameObject.Find("body_top").GetComponent<SkinnedMeshRenderer>().material.mainTexture.name);
            // The first normal of body_top and of skin must be (0, 0, 1).
            Assert.All(new[] { "body_top", "skin" }, p => Assert.Equal(new Vector3(0, 0, 1), MeshOf(p).normals[0]));
            // With the coat dropped the neck shows again, while the pants still hide hip_top.
            Dress("Female", "all", "", "pants1:1111111111110111111111,01,1");
            Assert.True(Part("neck").activeSelf);
            Assert.False(Part("hip_top").activeSelf);
            Assert.Equal("Female_01", GameObject.Find("neck").GetComponent<SkinnedMeshRenderer>().material.mainTexture.name);
        }

        [Fact]
        public void ACustomHeadLoadsItsVerticesAndSkinImageForEitherSexAndRefitsTheHair()
        {
            string head = Path.Combine(dir, "head") + "/";
            Directory.CreateDirectory(head);
            foreach (string f in new[] { "skin", "eyeL", "eyeR", "tongue", "teethUpper", "teethLower" })
                using (BinaryWriter w = new BinaryWriter(File.Create(head + "Bin" + f + "Obj2U3dOrder.txt")))
                {
                    // Int16 count, then x, y, z per vertex (in hundredths), then one more point (a pivot).
                    int n = f == "skin" ? Levels.SkinVertices : Levels.PartVertices;
                    // For example, with n vertices the loop writes n + 1 points, each (100, 50,
                    // 1000), which the head must read as (1, 0.5, 10).
                    w.Write((short)n);
                    for (int i = 0; i <= n; i++) { w.Write(100f); w.Write(50f); w.Write(1000f); }
                }
            using (FileStream jpg = File.Create(head + "skinImg.jpg"))
                new StbImageWriteSharp.ImageWriter().WriteJpg(new byte[3 * 2 * 3], 3, 2, StbImageWriteSharp.ColorComponents.RedGreenBlue, jpg, 90);
            Player.Scene("class_cloth");
            // With no custom head the hair stays as authored.
            Dress("Female", "all", "", "@G_hairstyle_01");
            // Before any custom head, the hair's first vertex is at the origin.
            Assert.Equal(Vector3.zero, MeshOf("G_hairstyle_01_h").vertices[0]);
            Dress("Female", "all", head, "@G_hairstyle_01");
            Assert.All(Levels.HeadParts, p => Assert.Equal(new Vector3(1, 0.5f, 10), MeshOf(p).vertices[0]));
            Assert.Equal(3, GameObject.Find("skin").GetComponent<SkinnedMeshRenderer>().material.mainTexture.width);
            // The hair's bottom bound moves from the reference head's 9.27352 to the new head's 10.
            Assert.Equal(10 - 9.27352f, MeshOf("G_hairstyle_01_h").vertices[0].z, 4);
            // Dressing again with the same head gives the same z, so the fit is not applied on top
            // of the last one.
            Dress("Female", "all", head, "@G_hairstyle_01");
            Assert.Equal(10 - 9.27352f, MeshOf("G_hairstyle_01_h").vertices[0].z, 4);
            // The other sex with the same head folder gets the head too.
            Dress("Male", "all", head);
            Assert.Equal(new Vector3(1, 0.5f, 10), MeshOf("skin").vertices[0]);
            // A head folder that lacks one part's file leaves that part out, and the change still finishes.
            File.Delete(head + "BintongueObj2U3dOrder.txt");
            // The finish count is taken before the head with the deleted tongue file is used.
            int finished = Player.Calls("ChangeClothFinishFromUnity3D").Count;
            Dress("Female", "all", head);
            Assert.Equal(finished + 1, Player.Calls("ChangeClothFinishFromUnity3D").Count);
        }


        [Fact]
        public void IdleInTheClothViewBreathesAndPlaysTheDressClipsAt300_900_1500ThenWraps()
        {
            Player.Scene("class_cloth");
            Dress("Female", "all", "", "coat1");
            Assert.True(Plays("Girl_Anim_Standby_Tpose"));
            Assert.InRange(Until(() => Plays("Girl_Anim_Standby_Breath")), 1, 40);
            // The dress clips here last longer than the gaps: a stop would start breath, which restarts the count.
            Assert.Equal(300, Until(() => Plays("Girl_Anim_Dress_Coat")));
            Assert.Equal(600, Until(() => Plays("Girl_Anim_Dress_Pants")));
            Assert.Equal(600, Until(() => Plays("Girl_Anim_Dress_Shoes")));
            Assert.Equal(300, Until(() => Plays("Girl_Anim_Dress_Coat")));
        }

        [Fact]
        public void IdleInTheFaceViewOnlyBreathes()
        {
            Player.Scene("class_face");
            Dress("Female", "all", "", "coat1");
            // 400 frames is past the 300 at which the cloth view plays the coat clip.
            Engine.Step(400);
            Assert.True(Plays("Girl_Anim_Standby_Breath"));
            // The indexer gives null, so the dress clip was never added to the model.
            Assert.Null(Loading.GoFemale.animation["Girl_Anim_Dress_Coat"]);
        }

        [Fact]
        public void AMissingJsonClearsTheOutfitAnUnreadableBundleIsLeftOutAndEachChangeFinishes()
        {
            Player.Scene("class_cloth");
            Dress("Female", "all", "", "coat1");
            // The JSON path does not exist.
            Phone.Do("functionName=ChangeCloth;clothsName=all;fileContent=" + dir + "/none.json");
            Engine.Step(4);
            // The error is logged with the path that was not found.
            Assert.Contains("log.GetJsonInfo_Error_Path=" + dir + "/none.json", Engine.Log);
            Assert.DoesNotContain(Engine.Log, l => l.StartsWith("NullReferenceException"));
            Assert.Null(GameObject.Find("coat1"));
            Assert.Equal(2, Player.Calls("ChangeClothFinishFromUnity3D").Count);
            // This path contains '/', so Bundle passes it as is, and that bundle is never written.
            Dress("Female", "all", "", "pants1", dir + "/missing/gone.unity3d");
            Assert.Null(GameObject.Find("gone"));
            Assert.NotNull(GameObject.Find("pants1"));
            Assert.Equal(3, Player.Calls("ChangeClothFinishFromUnity3D").Count);
            Dress("Female", "all", "", "coat1");
            Assert.NotNull(GameObject.Find("coat1"));
            Assert.Equal(4, Player.Calls("ChangeClothFinishFromUnity3D").Count);
        }
    }
}
