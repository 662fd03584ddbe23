/*
 * The screen and background commands CaptureScreenshot, CaputerScreen and changeBackground are
 * covered here, plus BackGround.TexturesLoad called directly. Paint writes colours into
 * Screen.pixels so a cut can be checked pixel by pixel. Png writes a one-colour image to load as a
 * background, and Read decodes a written PNG back into a texture.
 */
using System.IO;
using System.Linq;
using Host;
using SolraTec;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ScreenTests
    {
        /// <summary>
        /// Two opaque colours, painted side by side so the cut can tell them apart.
        /// </summary>
        static readonly Color Red = new Color(1, 0.2f, 0.2f, 1), Blue = new Color(0.2f, 0.4f, 1, 1);

        /// <summary>Paints the display's pixel at x, y (origin bottom left).</summary>
        static void Paint(int x, int y, Color c)
        {
            // The buffer is made on first use at the screen's size, width times height, stored row
            // by row from the bottom.
            if (Screen.pixels == null) Screen.pixels = new Color[Screen.width * Screen.height];
            // The index is y * width + x: (101, 50) lands at 50 * width + 101.
            Screen.pixels[y * Screen.width + x] = c;
        }

        static Texture2D Read(string file)
        {
            // LoadImage resizes the texture to the image, so the 1 by 1 start size does not
            // matter.
            Texture2D t = new Texture2D(1, 1);
            Assert.True(t.LoadImage(File.ReadAllBytes(file)));
            return t;
        }

        /// <summary>A w x h PNG file of one colour.</summary>
        static string Png(int w, int h, Color c)
        {
            Texture2D t = new Texture2D(w, h);
            for (int x = 0; x < w; x++) for (int y = 0; y < h; y++) t.SetPixel(x, y, c);
            // Always bg.png, so each call replaces the previous image.
            string file = Path.Combine(Player.Folder(), "bg.png");
            File.WriteAllBytes(file, t.EncodeToPNG());
            return file;
        }

        static Renderer Plane() { return GameObject.Find("Plane").renderer; }

        [Fact]
        public void CaptureScreenshotWritesTheScreenAndKeepsArDrawing()
        {
            Player.Launch();
            Phone.Do("functionName=ChangeScene;SceneName=class_ar");
            Phone.Do("functionName=ScanTexture");
            // ScanTexture in the AR level turns drawing on, and the screenshot must leave it on.
            Assert.True(ReceiveAR.bolDrawTexture);
            string name = Path.Combine(Player.Folder(), "shot");
            Phone.Do("functionName=CaptureScreenshot;fileName=" + name);
            Texture2D shot = Read(name + ".png");
            Assert.Equal(new[] { Screen.width, Screen.height }, new[] { shot.width, shot.height });
            Assert.True(ReceiveAR.bolDrawTexture);
        }

        [Fact]
        public void CaputerScreenCutsTheRectWithoutPlaneAndButtonsAndClearsRedOne()
        {
            Player.Launch();
            Player.Scene("class_face");
            Paint(100, 50, Red);
            Paint(101, 50, Blue);
            GameObject plane = GameObject.Find("Plane");
            string name = Path.Combine(Player.Folder(), "cut");
            // rectValue is x, y, width and height; between this message and the next frame the
            // plane is hidden and capdiaplay is off, and one frame later both are back.
            Engine.SendMessage("ReceiveMessages", "getmessages", "functionName=CaputerScreen;fileName=" + name + ";rectValue=100,50,3,2");
            Assert.False(plane.activeSelf);
            Assert.False(GUISkinStyle.capdiaplay);
            Engine.Step();
            Assert.True(plane.activeSelf);
            Assert.True(GUISkinStyle.capdiaplay);
            // The 3 by 2 cut starts at (100, 50): its pixel (0, 0) was the red one and comes out
            // fully transparent, (1, 0) is the blue one, and the unpainted (2, 1) stays opaque.
            Texture2D cut = Read(name + ".png");
            Assert.Equal(new[] { 3, 2 }, new[] { cut.width, cut.height });
            Assert.Equal(0f, cut.GetPixel(0, 0).a);
            Assert.Equal(1f, cut.GetPixel(1, 0).a);
            Assert.Equal(1f, cut.GetPixel(1, 0).b);
            Assert.Equal(1f, cut.GetPixel(2, 1).a);
        }

        [Fact]
        public void CaputerScreenWithABadRectIsLoggedAndWritesNothing()
        {
            Player.Launch();
            string name = Path.Combine(Player.Folder(), "cut");
            // A width of ten is not a number: a FormatException is logged, no file is written, and
            // the plane is still active, since Find returns only active objects.
            Phone.Do("functionName=CaputerScreen;fileName=" + name + ";rectValue=0,0,ten,2");
            Assert.Contains(Engine.Log, l => l.StartsWith("FormatException"));
            Assert.False(File.Exists(name + ".png"));
            Assert.NotNull(GameObject.Find("Plane"));
        }

        [Fact]
        public void ChangeBackgroundPutsTheImageOnThePlaneAtTheViewsScale()
        {
            Player.Launch();
            Player.Scene("class_face");
            // Reset the scale so the assert below shows that changeBackground set the face view's
            // scale again.
            Plane().transform.localScale = Vector3.one;
            Phone.Do("functionName=changeBackground;path=" + Png(3, 2, Blue));
            Texture texture = Plane().material.mainTexture;
            Assert.Equal(new[] { 3, 2 }, new[] { texture.width, texture.height });
            Assert.Equal(1f, ((Texture2D)texture).GetPixel(2, 1).b);
            Assert.Equal(new Vector3(8.622502f, 7.176402f, 21.67193f), Plane().transform.localScale);
            // A missing file and an empty path log log.BackGround TexturesLoad bug once between
            // them and keep the texture already loaded.
            Phone.Do("functionName=changeBackground;path=" + Path.Combine(Player.Folder(), "none.png"));
            Phone.Do("functionName=changeBackground;path=");
            Assert.Single(Engine.Log, "log.BackGround TexturesLoad bug");
            Assert.Same(texture, Plane().material.mainTexture);
        }

        [Fact]
        public void BackGroundTexturesLoadUsesTheLoadedLevel()
        {
            Player.Launch();
            Plane().transform.localScale = Vector3.one;
            // Called without a message, it scales the plane for the loaded level, class_cloth, and
            // takes the 4 by 4 image.
            BackGround.TexturesLoad(Png(4, 4, Red));
            Assert.Equal(4, Plane().material.mainTexture.width);
            Assert.Equal(new Vector3(5.613757f, 4.672263f, 14.10971f), Plane().transform.localScale);
            // A missing file logs with its own prefix, and the 4-wide texture stays.
            BackGround.TexturesLoad(Path.Combine(Player.Folder(), "none.png"));
            Assert.Contains("_______BackGround TexturesLoad bug", Engine.Log);
            Assert.Equal(4, Plane().material.mainTexture.width);
        }
    }
}
