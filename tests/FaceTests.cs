/*
 * The face commands CallFace, ResetCallFace, AnimFace and ActionPlay are driven through phone
 * messages whose files the helpers write into the player's folder, and the head meshes are then
 * read back. Morph writes binary morph files, Face and CallFace build the JSON face list, and
 * AnimFace builds the animation file with its resting morph and expression list. Results show in
 * the shared meshes of the head parts and in the ReceiveMessages and AnimatorPlay statics.
 * FaceView is needed wherever normals or face-view-only behaviour are checked.
 */
using System.IO;
using System.Linq;
using Host;
using SolraTec;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class FaceTests
    {
        /// <summary>A morph file as LoadMorphFileByBinary reads it: an Int32 count, then per vertex an
        /// Int16 index and x, y, z as Singles at 100 times model scale; vertices from index on.</summary>
        static string Morph(string dir, string name, int index, params Vector3[] offsets)
        {
            string path = Path.Combine(dir, name);
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                // The count comes first so the reader knows how many records follow.
                w.Write(offsets.Length);
                foreach (Vector3 offset in offsets)
                {
                    // Post-increment gives consecutive vertices: Morph(dir, "smile", 1, a, b)
                    // writes count 2, then index 1 with a times 100 and index 2 with b times 100.
                    w.Write((short)index++);
                    w.Write(offset.x * 100); w.Write(offset.y * 100); w.Write(offset.z * 100);
                }
            }
            return path;
        }

        /// <summary>
        /// Writes the text to a file in dir, replacing any file of that name, and returns its path.
        /// </summary>
        static string Write(string dir, string name, string text)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>One face of a face-capture file: its morph file and its eye and teeth values.</summary>
        static string Face(string name, string morph, string eyerX, string teethuX)
        {
            return "{\"faceName\":\"" + name + "\",\"facePath\":\"" + morph + "\",\"eyerRotate_x\":\"" + eyerX + "\",\"eyerRotate_y\":\"0\","
                 + "\"eyelRotate_x\":\"0\",\"eyelRotate_y\":\"0\",\"teethuRotate_x\":\"" + teethuX + "\",\"teethdRotate_x\":\"0\"}";
        }

        static void CallFace(string dir, params string[] faces)
        {
            // Every call writes the same faces.json, so only the last list is on disk; the faces
            // are joined into one JSON array.
            Phone.Do("functionName=CallFace;path=" + Write(dir, "faces.json", "[" + string.Join(",", faces) + "]"));
        }

        /// <summary>AnimFace with the female resting morph Skin_Smile_G and an expression file.</summary>
        static void AnimFace(string dir, string morph, string faceInt, string expressions)
        {
            // Only animGirlFace holds a face; animManFace is empty, and loadExpressions is empty
            // when no expression file is used.
            string anim = "{\"standbyPath\":\"" + dir + "/\",\"loadExpressions\":\"" + expressions + "\",\"animGirlFace\":[{\"faceName\":\"Skin_Smile_G\","
                        + "\"facePath\":\"" + morph + "\",\"faceInt\":\"" + faceInt + "\"}],\"animManFace\":[]}";
            Phone.Do("functionName=AnimFace;path=" + Write(dir, "anim.json", anim));
        }

        /// <summary>
        /// GameObject.Find returns only active objects, so the part must be worn and shown before
        /// this is called.
        /// </summary>
        static Mesh Head(string part) { return GameObject.Find(part).GetComponent<SkinnedMeshRenderer>().sharedMesh; }

        /// <summary>
        /// Launches and changes to class_face, the view in which normals are recalculated after a
        /// morph.
        /// </summary>
        static void FaceView()
        {
            Player.Launch();
            Player.Scene("class_face");
        }

        [Fact]
        public void CallFaceMorphsSkinWithEveryFaceItListsEyesAndTeethAndTheFaceViewRecalculatesSkinNormals()
        {
            FaceView();
            string dir = Player.Folder();
            // Wearing all puts the female head parts in place so Head can find them.
            Player.Wear("Female", "all");
            // One triangle on the placeholder skin, so that its normal follows the morphed vertices.
            Head("skin").triangles = new[] { 0, 2, 1 };
            // The second face's morph file registers after the first face's value is set; that value stays.
            CallFace(dir, Face("Skin_Smile_G", Morph(dir, "smile", 1, new Vector3(1, 0, 0), new Vector3(0, 1, 0)), "0.75", "1"),
                          Face("Skin_Cheek_G", Morph(dir, "cheek", 3, new Vector3(0, 0, 1)), "0.75", "1"));
            // Both faces apply in full: smile sets vertices 1 and 2, and cheek sets vertex 3, each
            // offset brought back from the 100 scale of the file.
            Assert.Equal(new Vector3(1, 0, 0), Head("skin").vertices[1]);
            Assert.Equal(new Vector3(0, 0, 1), Head("skin").vertices[3]);
            // Worked normal: triangle 0, 2, 1 has vertex 0 at the origin, vertex 2 at (0, 1, 0)
            // and vertex 1 at (1, 0, 0); crossing (0, 1, 0) with (1, 0, 0) gives (0, 0, -1).
            Assert.Equal(new Vector3(0, 0, -1), Head("skin").normals[0]);
            // eyerRotate_x and teethuRotate_x are nonzero, so the right eye and upper teeth leave
            // their source shape.
            Assert.NotEqual(Vector3.zero, Head("eye_r").vertices[0]);
            Assert.NotEqual(Vector3.zero, Head("teeth_u").vertices[0]);
            // A value of 0 leaves a part at its source shape.
            Assert.Equal(Vector3.zero, Head("eye_l").vertices[0]);
            Assert.Equal(Vector3.zero, Head("teeth_d").vertices[0]);
        }

        [Fact]
        public void CallFaceResetsTheLastFaceKeepsNormalsOutsideTheFaceViewAndIgnoresAMissingFile()
        {
            Player.Launch();
            string dir = Player.Folder();
            Player.Wear("Female", "all");
            // Outside the face view, the skin normals must stay as they were before the morph.
            Vector3[] normals = Head("skin").normals;
            CallFace(dir, Face("Skin_Smile_G", Morph(dir, "smile", 1, new Vector3(1, 0, 0)), "0", "0"));
            Assert.Equal(new Vector3(1, 0, 0), Head("skin").vertices[1]);
            Assert.Equal(normals, Head("skin").normals);
            // A new CallFace first puts back the previous face, so vertex 1 from smile returns to
            // zero while frown sets vertex 3.
            CallFace(dir, Face("Skin_Frown_G", Morph(dir, "frown", 3, new Vector3(0, 0, 1)), "0.75", "0"));
            Assert.Equal(Vector3.zero, Head("skin").vertices[1]);
            Assert.Equal(new Vector3(0, 0, 1), Head("skin").vertices[3]);
            // The face file is read and let go, so the activity can write it again.
            using (File.Open(Path.Combine(dir, "faces.json"), FileMode.Open, FileAccess.Write, FileShare.None)) { }
            Vector3[] eye = Head("eye_r").vertices;
            // A path with no file is logged with the log.FaceJson_Error_Path= prefix and changes
            // no mesh, neither the skin nor the right eye.
            Phone.Do("functionName=CallFace;path=" + Path.Combine(dir, "missing.json"));
            Assert.Contains(Engine.Log, l => l.StartsWith("log.FaceJson_Error_Path="));
            Assert.Equal(new Vector3(0, 0, 1), Head("skin").vertices[3]);
            Assert.Equal(eye, Head("eye_r").vertices);
        }

        [Fact]
        public void ResetCallFacePutsTheHeadMeshesBackToTheirSource()
        {
            Player.Launch();
            string dir = Player.Folder();
            Player.Wear("Female", "all");
            // Keep each part's normals from before any morph, to compare after the reset.
            var source = Levels.HeadParts.ToDictionary(p => p, p => Head(p).normals);
            CallFace(dir, Face("Skin_Smile_G", Morph(dir, "smile", 1, new Vector3(1, 0, 0)), "0.75", "1"));
            // ResetCallFace takes no arguments; every head part must return to all-zero vertices
            // and its first normals.
            Phone.Do("functionName=ResetCallFace");
            foreach (string part in Levels.HeadParts)
            {
                Assert.True(Head(part).vertices.All(v => v == Vector3.zero), part);
                Assert.Equal(source[part], Head(part).normals);
            }
        }

        [Fact]
        public void AnimFaceKeepsTheStandbyPathAndSetsTheRestingMorph()
        {
            FaceView();
            string dir = Player.Folder();
            // A bundle named after the coat clip, placed in the folder that AnimFace sends as
            // standbyPath.
            Bundles.Plain(Path.Combine(dir, "Girl_Anim_Dress_Coat.unity3d"), ("Girl_Anim_Dress_Coat.anim", "1"));
            AnimFace(dir, Morph(dir, "smile", 1, new Vector3(0, 1, 0)), "0.5", "");
            Assert.Equal(dir + "/", ReceiveMessages.standbyPath);
            Player.Wear("Female", "coat");
            Engine.Step(2);
            Assert.True(Loading.GoFemale.animation.IsPlaying("Girl_Anim_Dress_Coat"));
            // With faceInt 0.5, the resting morph Skin_Smile_G is applied at half: (0, 1, 0) times
            // 0.5 gives (0, 0.5, 0).
            Assert.Equal(new Vector3(0, 0.5f, 0), Head("skin").vertices[1]);
        }

        [Fact]
        public void MorphsFollowTheTrackedClipThroughItsFramesAndTheLoopsFraction()
        {
            FaceView();
            string dir = Player.Folder();
            Bundles.Plain(Path.Combine(dir, "Girl_Anim_Dress_Coat.unity3d"), ("Girl_Anim_Dress_Coat.anim", "1"));
            Bundles.Plain(Path.Combine(dir, "Girl_Anim_Standby_Breath.unity3d"), ("Girl_Anim_Standby_Breath.anim", "0.2"));
            float[] values = Enumerable.Range(0, 10).Select(i => i / 10f).ToArray();
            string frames = string.Join("\n", values);
            // The expression file gives a clip count of 2, then for each clip its name, 10 frames,
            // 1 morph named Skin_Smile_G and the ten values 0 to 0.9.
            string expressions = Write(dir, "expressions.txt", "2\nGirl_Anim_Dress_Coat\n10\n1\nSkin_Smile_G\n" + frames + "\nGirl_Anim_Standby_Breath\n10\n1\nSkin_Smile_G\n" + frames + "\n");
            // faceInt 0 keeps the resting morph out, so the y of skin vertex 1 equals the
            // expression value alone.
            AnimFace(dir, Morph(dir, "smile", 1, new Vector3(0, 1, 0)), "0", expressions);
            Player.Wear("Female", "coat");
            Engine.Step(10);
            Assert.Equal("Girl_Anim_Dress_Coat", AnimatorPlay.annimaitonNames);
            float first = Head("skin").vertices[1].y;
            Assert.True(AnimatorPlay.annimaitonTime > 0);
            // The frame index is the tracked time times ten, truncated: a time of 0.35 reads index
            // 3, value 0.3.
            Assert.Equal(values[(int)(10 * AnimatorPlay.annimaitonTime)], first);
            Engine.Step(10);
            Assert.True(Head("skin").vertices[1].y > first);
            // The coat ends; breath loops, and its time past each loop is what counts.
            Engine.Step(40);
            Assert.Equal("Girl_Anim_Standby_Breath", AnimatorPlay.annimaitonNames);
            // Only the time past each whole loop is tracked: a normalizedTime of 1.4 gives a
            // tracked time of 0.4 and the value 0.4.
            Assert.True(Loading.GoFemale.animation["Girl_Anim_Standby_Breath"].normalizedTime > 1);
            Assert.True(AnimatorPlay.annimaitonTime < 1);
            Assert.Equal(values[(int)(10 * AnimatorPlay.annimaitonTime)], Head("skin").vertices[1].y);
            // A second AnimFace reads its expressions anew, and the clip still drives the morphs.
            AnimFace(dir, Morph(dir, "smile", 1, new Vector3(0, 1, 0)), "0", expressions);
            Engine.Step(3);
            Assert.DoesNotContain(Engine.Log, l => l.StartsWith("ArgumentException"));
            Assert.Equal(values[(int)(10 * AnimatorPlay.annimaitonTime)], Head("skin").vertices[1].y);
        }

        [Fact]
        public void AnimFaceLogsAMissingOrOversizedExpressionFile()
        {
            Player.Launch();
            string dir = Player.Folder();
            string morph = Morph(dir, "smile", 1, new Vector3(0, 1, 0));
            // A path to no file logs log.LoadAnimationFile_Error_Path.
            AnimFace(dir, morph, "0", Path.Combine(dir, "missing.txt"));
            Assert.Contains("log.LoadAnimationFile_Error_Path", Engine.Log);
            // A count of 999 with no clip blocks after it logs log.LoadAnimationFile_Error_Count.
            AnimFace(dir, morph, "0", Write(dir, "big.txt", "999\n"));
            Assert.Contains("log.LoadAnimationFile_Error_Count", Engine.Log);
        }

        [Fact]
        public void ActionPlayMovesTheCameraFromItsHomeAndPlaysThePoseNamedAfterTheBundle()
        {
            Player.Launch();
            string dir = Player.Folder();
            Player.Wear("Female", "all");
            Bundles.Plain(Path.Combine(dir, "Girl_Pose_1.unity3d"), ("Girl_Pose_1.anim", "1"));
            // ActionPlay takes the keys Path and Postion, spelt as here; the pose played is named
            // after the bundle file without its extension.
            Phone.Do("functionName=ActionPlay;Path=" + Path.Combine(dir, "Girl_Pose_1.unity3d") + ";Postion=1,2,3");
            // After one frame the camera sits at the sent position, and the pose plays on both the
            // body and the head.
            Engine.Step(1);
            Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("Main Camera").transform.position);
            Assert.True(Loading.GoFemale.animation.IsPlaying("Girl_Pose_1"));
            Assert.True(GameObject.Find("G_head").animation.IsPlaying("Girl_Pose_1"));
            // Away from (0, 9, 22) the camera stays where it is.
            Phone.Do("functionName=ActionPlay;Path=" + Path.Combine(dir, "Girl_Pose_1.unity3d") + ";Postion=4,5,6");
            Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("Main Camera").transform.position);
        }

        [Fact]
        public void CallFaceTurnsTheEyesTeethAndTongueAboutTheirPivotsWithoutChangingTheirDistance()
        {
            Player.Launch();
            string dir = Player.Folder();
            Player.Wear("Female", "all");
            // Both eyes get x 0.75 and y 0.25, and both teeth rows get 1, so every turned part
            // moves.
            CallFace(dir, "{\"faceName\":\"Skin_Smile_G\",\"facePath\":\"" + Morph(dir, "smile", 1, new Vector3(1, 0, 0)) + "\",\"eyerRotate_x\":\"0.75\",\"eyerRotate_y\":\"0.25\","
                        + "\"eyelRotate_x\":\"0.75\",\"eyelRotate_y\":\"0.25\",\"teethuRotate_x\":\"1\",\"teethdRotate_x\":\"1\"}");
            // The placeholder parts sit at the origin; a turn about a pivot keeps their distance to it.
            MorphTargets morph = ReceiveMessages.morphObjs;
            // The tongue turns about the lower teeth's pivot, teethLowerOri, not one of its own.
            foreach (var part in new[] { ("eye_l", morph.eyeLOri), ("eye_r", morph.eyeROri), ("teeth_u", morph.teethUpperOri), ("teeth_d", morph.teethLowerOri), ("tongue", morph.teethLowerOri) })
            {
                Assert.NotEqual(Vector3.zero, Head(part.Item1).vertices[0]);
                // Each vertex 0 starts at the origin, so its distance to the pivot equals the
                // pivot's magnitude, and a pure turn about the pivot keeps that distance to four
                // places.
                Assert.Equal(part.Item2.magnitude, (Head(part.Item1).vertices[0] - part.Item2).magnitude, 4);
            }
        }

        [Fact]
        public void EachCallFaceReleasesTheMeshesTheLastOneMade()
        {
            Player.Launch();
            string dir = Player.Folder();
            Player.Wear("Female", "all");
            string smile = Morph(dir, "smile", 1, new Vector3(1, 0, 0));
            CallFace(dir, Face("Skin_Smile_G", smile, "0.75", "1"));
            // Hold the skin mesh that the first call made, to check what the second call does with
            // it.
            Mesh last = ReceiveMessages.morphObjs.meshDic["skin"];
            CallFace(dir, Face("Skin_Smile_G", smile, "0.75", "1"));
            Engine.Step(1);
            // Unity's overloaded == reports a destroyed object as null, which a reference check
            // such as Assert.Null would not; the old mesh is gone one frame after the next
            // CallFace, while the new one lives.
            Assert.True(last == null);
            Assert.False(ReceiveMessages.morphObjs.meshDic["skin"] == null);
        }
    }
}
