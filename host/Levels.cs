// The levels (Unity scenes) that the program's scripts run in, built from code: the objects the
// scripts look up by name, with the program's components where the code expects them. The scenes
// themselves are not written; the art is blank placeholders in Resources/.
using System.Linq;
using SolraTec;
using UnityEngine;
using Vuforia;

namespace Host
{
    public static class Levels
    {
        public const string Start = "Loading";
        public static readonly string[] HeadParts = { "skin", "eye_l", "eye_r", "tongue", "teeth_d", "teeth_u" };
        public static readonly string[] BodyParts =
        {
            "neck", "shoulder_left", "shoulder_right", "arm_up_left", "arm_up_right", "arm_down_left", "arm_down_right",
            "hand_left", "hand_right", "body_top", "body_middle", "body_bottom", "hip", "hip_top", "hip_bottom",
            "leg_up_left", "leg_up_right", "leg_down_left", "leg_down_right", "foot_front_left", "foot_front_right",
            "foot_behind_left", "foot_behind_right", "foot_heel_front_left", "foot_heel_front_right",
            "foot_heel_behind_left", "foot_heel_behind_right",
        };
        /// <summary>Vertices of the placeholder meshes: the skin has as many as the code indexes.</summary>
        public const int SkinVertices = 6700, PartVertices = 8;

        /// <summary>Registers the levels with the player.</summary>
        public static void Register()
        {
            Engine.RegisterLevel(Start, BuildStart);
            Engine.RegisterLevel("class_cloth", BuildCloth);
            Engine.RegisterLevel("class_ar", BuildAr);
        }

        /// <summary>A fresh player that has opened the start level.</summary>
        public static void Boot()
        {
            Engine.Reset();
            Register();
            Engine.LoadLevel(Start);
        }

        static GameObject Make(string name, Transform parent = null, string tag = null)
        {
            GameObject g = new GameObject(name);
            if (parent != null) g.transform.parent = parent;
            if (tag != null) g.tag = tag;
            return g;
        }
        static GameObject Box(string name, Vector3 position, Vector3 size, Transform parent = null)
        {
            GameObject g = Make(name, parent);
            g.transform.position = position;
            g.AddComponent<BoxCollider>().size = size;
            return g;
        }
        static void Skinned(GameObject g, int vertices)
        {
            g.AddComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh
            {
                name = g.name,
                vertices = new Vector3[vertices],
                normals = Enumerable.Repeat(Vector3.up, vertices).ToArray(),
            };
        }

        static void BuildStart()
        {
            Make("Loading").AddComponent<Loading>();
            GameObject model = Make("Model");
            model.AddComponent<Model>();
            model.AddComponent<AmendNormals>();
            BuildSex("Female", "G_head", model.transform);
            BuildSex("Male", "B_head", model.transform);
            GameObject receiver = Make("ReceiveMessages");
            receiver.AddComponent<ReceiveMessages>();
            // The scene holds the public list empty, as Unity's serializer gives it.
            receiver.AddComponent<MorphTargets>().attributes = new System.Collections.Generic.List<string>();
            receiver.AddComponent<CreateCloth>();
        }

        static void BuildSex(string sex, string headName, Transform model)
        {
            GameObject body = Make(sex, model, "Finish");
            GameObject head = Make(headName, body.transform, "Finish");
            foreach (string part in HeadParts) Skinned(Make(part, head.transform), part == "skin" ? SkinVertices : PartVertices);
            foreach (string part in BodyParts) Skinned(Make(part, body.transform), PartVertices);
            // In front of the model's body, where a tap on the model lands.
            Box(sex + "_Touch", new Vector3(0, 9, 1), new Vector3(4, 16, 2), body.transform);
        }

        /// <summary>A camera looking from (0, 9, 22) down the z axis at the model.</summary>
        static GameObject Eye(string name, string tag, Transform parent = null)
        {
            GameObject cam = Make(name, parent, tag);
            cam.transform.position = new Vector3(0, 9, 22);
            cam.transform.rotation = Quaternion.Euler(0, 180, 0);
            cam.AddComponent<Camera>();
            return cam;
        }

        static void BuildAudio()
        {
            GameObject audio = Make("Audio");
            MusicPlayer player = audio.AddComponent<MusicPlayer>();
            player.SoundCloths = Make("ClothsVolume", audio.transform).AddComponent<AudioSource>();
            player.SoundMusic = Make("MusicVolume", audio.transform).AddComponent<AudioSource>();
            player.SoundAR = Make("MusicAR", audio.transform).AddComponent<AudioSource>();
        }

        static void BuildCloth()
        {
            Eye("Main Camera", "MainCamera").AddComponent<MoveBehaviour>();
            GameObject plane = Make("Plane");
            plane.transform.position = new Vector3(0, 9, -20);
            plane.AddComponent<MeshRenderer>();
            Make("Light");
            Make("Isolation");
            // The face view's pan area behind the model, and the swipe area on the model.
            Box("TouchCollider", new Vector3(0, 9, -10), new Vector3(200, 200, 1));
            Box("Boxrouth", new Vector3(0, 9, 3), new Vector3(12, 20, 1));
            Make("ReceiveCloth").AddComponent<ReceiveCloth>();
            Make("GUI").AddComponent<GUISkinStyle>();
            BuildAudio();
        }

        static void BuildAr()
        {
            GameObject arCamera = Make("ARCamera");
            arCamera.AddComponent<QCARBehaviour>();
            ReceiveAR receiver = arCamera.AddComponent<ReceiveAR>();
            receiver.createThis = Enumerable.Range(0, 11).Select(i => Engine.AsPrefab(new GameObject("Effect_" + i))).ToArray();
            Eye("Camera", "MainCamera", arCamera.transform);
            Make("Effects");
            foreach (string marker in new[] { "001", "002", "003", "004", "005" })
            {
                GameObject target = Make(marker);
                target.AddComponent<ImageTargetBehaviour>();
                target.AddComponent<DefaultTrackableEventHandler>();
            }
            // The swipe area behind the model; a tap on the model hits its touch collider first.
            Box("Boxrouth", new Vector3(0, 9, -3), new Vector3(40, 40, 1));
            Make("TouchDetect").AddComponent<TouchDetect>();
            GuiArStyle gui = Make("GuiArStyle").AddComponent<GuiArStyle>();
            gui.tex = (Texture)Resources.Load("texture/scan_line", typeof(Texture2D));
            gui.texImage = (Texture)Resources.Load("texture/scan_frame", typeof(Texture2D));
            BuildAudio();
        }
    }
}
