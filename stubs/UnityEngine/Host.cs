// Unity stand-in (not the engine): what a host (the example, a test) uses to drive the stand-in
// in place of the engine: advance frames, set the device state, fill the asset table, build a
// scene, set a stand-in's answer.
using System;
using GooglePlayGames;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        // Called with the scene's name to create its objects, at the start and on LoadScene.
        public static Action<string> SceneBuilder { get { return Engine.sceneBuilder; } set { Engine.sceneBuilder = value; } }

        public static bool QuitRequested { get { return Engine.quit; } }

        // Destroys every object and starts an empty world with its clock at 0.
        public static void Reset()
        {
            foreach (GameObject go in Engine.objects.ToArray())
                if (go.transform.parent == null) go.DestroyNow();
            Engine.Reset();
            Input.held.Clear();
            Input.released.Clear();
            Input.touches.Clear();
            Resources.assets.Clear();
            Shader.known.Clear();
            UltimateJoystick.joysticks.Clear();
            EventSystem.pointerOverUI = false;
            Application.language = SystemLanguage.English;
            Advertisement.initialized = false;
            Advertisement.result = ShowResult.Skipped;
            Social.Active = null;
            PlayGamesPlatform.Reset();
        }

        public static void LoadScene(string name)
        {
            Engine.sceneBuilder(name);
        }

        public static void Frame() { Engine.Frame(); }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0 && !Engine.quit; i--) Engine.Frame();
        }

        // ---- device state
        public static SystemLanguage Language { set { Application.language = value; } }
        public static string PersistentDataPath { set { Application.dataPath = value; } }
        public static bool PointerOverUI { set { EventSystem.pointerOverUI = value; } }

        public static void HoldKey(KeyCode key, bool held)
        {
            if (held) Input.held.Add(key);
            else if (Input.held.Remove(key)) Input.released.Add(key);
        }

        // A key pressed and let go: GetKeyUp answers true in the next frame.
        public static void TapKey(KeyCode key) { Input.released.Add(key); }

        public static void Touch(Vector2 position, TouchPhase phase)
        {
            Input.touches.Clear();
            Input.touches.Add(new Touch { fingerId = 0, position = position, phase = phase });
        }

        public static void LiftTouch() { Input.touches.Clear(); }

        // A stick let go springs back to the middle.
        public static void Joystick(string name, Vector2 position, bool held)
        {
            UltimateJoystick joystick = UltimateJoystick.joysticks[name];
            joystick.position = held ? position : Vector2.zero;
            joystick.held = held;
        }

        public static void Pause(bool paused) { Engine.SendToAll("OnApplicationPause", paused); }

        // ---- assets
        public static GameObject Prefab(string name) { return new GameObject(name, typeof(Transform), true); }

        public static void AddAsset(string path, params Object[] assets) { Resources.assets[path] = assets; }

        public static void AddShader(string name) { Shader.known.Add(name); }

        // ---- the outside services' answers
        public static ShowResult AdResult { set { Advertisement.result = value; } }
        public static string PlayGamesPlayer { set { PlayGamesPlatform.playerId = value; } }
        public static bool PlayGamesSignInFails { set { PlayGamesPlatform.signInFails = value; } }
    }
}
