/*
 * Feeds synthetic touches and activity messages through Phone.Do and measures the results by where
 * the Main Camera is and the model's y rotation. The face view's on-screen buttons send ClothsMove
 * and RoationMove, the same messages the activity can send, and the camera z they move is clamped
 * between 10 and 55. Drags pan or turn depending on whether they start beside or over the model,
 * and pinches zoom. Those gestures are only taken in the face view, while taps and swipes on a
 * worn model work in AR.
 */
using Host;
using SolraTec;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TouchTests
    {
        static Transform Eye() { return GameObject.Find("Main Camera").transform; }
        /// <summary>
        /// eulerAngles.y comes back inside 0 to 360, so a turn of 30 degrees to one side reads as
        /// 330.
        /// </summary>
        static float Turn() { return Loading.GoModel.transform.eulerAngles.y; }

        [Fact]
        public void FaceViewButtonsMoveTheCameraAndTurnTheModelWhileHeld()
        {
            Player.Launch();
            Player.Scene("class_face");
            Phone.Do("hold 950 483 6");         // Custom0: ClothsMove MoveType=1, six frames held
            // Six held frames move the camera from its start at z 22 to z 20, and the opposite
            // button moves it back to 22.
            Assert.Equal(20f, Eye().position.z, 3);
            Phone.Do("hold 950 388 6");         // Custom1: MoveType=2
            Assert.Equal(22f, Eye().position.z, 3);
            Phone.Do("hold 950 440 6");         // where Custom0 and Custom1 overlap, the first takes the press
            Assert.Equal(20f, Eye().position.z, 3);
            Phone.Do("hold 75 553 3");          // Custom2: RoationType=1, 300 degrees a second
            Assert.Equal(330f, Turn(), 2);
            Phone.Do("hold 950 568 3");         // Custom3: RoationType=2
            // The rotation is taken modulo 360 because turning back from 330 can land on 0 or 360.
            Assert.Equal(0f, Turn() % 360f, 2);
            Assert.Contains("SendMessages = functionName=RoationMove;RoationType=2", Engine.Log);
            // The press has to begin on the button for it to count, and sliding onto the button
            // later does not start a turn.
            Phone.Do("drag 300 553 75 553");    // a press that began outside Custom2 does not turn the model
            Assert.Equal(0f, Turn() % 360f, 2);
        }

        [Fact]
        public void ClothsMoveFromTheActivityKeepsTheCameraBetweenTenAndFiftyFive()
        {
            Player.Launch();
            Player.Scene("class_face");
            for (int i = 0; i < 50; i++) Phone.Do("functionName=ClothsMove;MoveType=1");
            // Fifty steps toward the near end stop at 10, and the lower bound leaves room for a
            // last step that goes at most 0.4 past the limit.
            Assert.InRange(Eye().position.z, 9.6f, 10.001f);
            for (int i = 0; i < 150; i++) Phone.Do("functionName=ClothsMove;MoveType=2");
            Assert.InRange(Eye().position.z, 54.999f, 55.4f);
            Phone.Do("functionName=RoationMove;RoationType=1");
            // One RoationMove from the activity turns the model 10 degrees, which reads as 350.
            Assert.Equal(350f, Turn(), 2);
        }

        [Fact]
        public void OutsideTheFaceViewTheButtonsAreHiddenAndMovesIgnored()
        {
            Player.Launch();
            Player.Scene("class_cloth");
            Phone.Do("hold 950 483 6");
            Phone.Do("functionName=ClothsMove;MoveType=1");
            Phone.Do("pinch 512 384 100 300");
            // The camera stays at its start position (0, 9, 22) because the button, the message
            // and the pinch are all ignored in class_cloth.
            Assert.Equal(new Vector3(0, 9, 22), Eye().position);
            // The direct message is logged exactly once, so the held press outside the face view
            // sent nothing more.
            Assert.Single(Engine.Log, l => l == "SendMessages = functionName=ClothsMove;MoveType=1");
        }

        [Fact]
        public void DragOverTheTouchColliderPansAndPinchZooms()
        {
            Player.Launch();
            Player.Scene("class_face");
            Phone.Do("drag 150 300 250 300 10");   // beside the model: the pan area
            // Ten frames of a 10 pixel step pan by 10 × 10 / 30 ≈ 3.333 in x, and y stays at 9.
            Assert.Equal(10 * 10f / 30f, System.Math.Abs(Eye().position.x), 3);
            Assert.Equal(9f, Eye().position.y, 3);
            float x = Eye().position.x;
            Phone.Do("drag 512 384 612 384 10");   // over the model: the swipe area, no pan
            Assert.Equal(x, Eye().position.x, 3);
            Phone.Do("pinch 512 384 100 300 10");  // fingers spread: the camera comes in
            // Spreading the fingers over ten frames brings z in by 10 × 13 / 30 ≈ 4.333, from 22
            // to about 17.667.
            Assert.Equal(22f - 10 * 13f / 30f, Eye().position.z, 3);
        }

        [Fact]
        public void SwipeOverBoxrouthTurnsTheWornModel()
        {
            Player.Launch();
            Phone.Do("drag 462 384 562 384 10");
            // Nobody is wearing anything at this point, so the same swipe over the model leaves it
            // unturned.
            Assert.Equal(0f, Turn(), 3);             // nothing worn: nothing turns
            Player.Wear("Female");
            Phone.Do("drag 100 384 200 384 10");     // beside the model: no turn
            Assert.Equal(0f, Turn(), 3);
            Phone.Do("drag 462 384 562 384 10");     // Mouse X 1 a frame, 120 deg/s, ten frames
            // A rightward swipe of ten frames turns the model 40 degrees, which reads as 320.
            Assert.Equal(320f, Turn(), 2);
        }

        [Fact]
        public void SwipeBesideTheModelInArTurnsItThroughTheArCamera()
        {
            Player.Launch();
            Player.Scene("class_ar");
            Player.Wear("Female");
            Engine.Step(40);
            Phone.Do("drag 300 384 200 384 10");     // beside the model: a tap on it hits its touch collider
            // A leftward drag in AR turns it 40 degrees the other way, so it reads 40.
            Assert.Equal(40f, Turn(), 2);
        }

        [Fact]
        public void TapOnTheModelInArMakesItDizzyAndTheFifthTapMakesItFall()
        {
            Player.Launch();
            Player.Scene("class_ar");
            Player.Wear("Female");
            MusicPlayer audio = GameObject.Find("Audio").GetComponent<MusicPlayer>();
            Animation body = Loading.GoFemale.animation;
            Phone.Do("tap 100 384");                 // beside the model
            // A tap beside the model leaves the female tap count at 0 and starts no animation.
            Assert.Equal(0, TouchDetect.intCountF);
            Assert.False(body.IsPlaying("Female_Touch_touyun"));
            Phone.Do("tap 512 384");
            Assert.True(body.IsPlaying("Female_Touch_touyun"));
            Assert.Equal("Female_TouYun", audio.SoundAR.clip.name);
            Assert.True(audio.SoundAR.isPlaying);
            for (int i = 0; i < 3; i++) Phone.Do("tap 512 384");
            Assert.Equal(4, TouchDetect.intCountF);
            Phone.Do("tap 512 384");
            Assert.True(body.IsPlaying("Female_Touch_yundao"));
            // AnimatorPlay.annimaitonNames follows the AR clip that is playing.
            Assert.Equal("Female_Touch_yundao", AnimatorPlay.annimaitonNames);   // the AR clip it tracks
            Assert.Equal("Female_XiangJiaoPi", audio.SoundAR.clip.name);
            // The fifth tap plays the fall, swaps the sound, and sets both the female and the male
            // tap counts back to 0.
            Assert.Equal(0, TouchDetect.intCountF);
            Assert.Equal(0, TouchDetect.intCountM);
        }
    }
}
