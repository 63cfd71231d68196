// Stand-in for the Unity engine (not the engine): AudioSource, Animator, Camera, Canvas, and the Android
// bridge classes, which only compile here: the platform is never Android, so the game never reaches them.
using System;

namespace UnityEngine
{
    /// <summary>Plays nothing aloud: it keeps the clip, the play state and the play time.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool mute;
        public float time;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; time = 0; }
        public void Stop() { isPlaying = false; time = 0; }
        public void PlayOneShot(AudioClip c) { clip = c; Play(); }

        internal void Tick(float dt)
        {
            if (!isPlaying) return;
            time += dt;
            if (time < clip.length) return;
            if (loop) time = 0;
            else Stop();
        }
    }

    /// <summary>Plays no animation: it records the last state played and the last trigger set.</summary>
    public class Animator : Behaviour
    {
        public string lastState;
        public string lastTrigger;
        public void Play(string stateName) { lastState = stateName; }
        public void Play(string stateName, int layer, float normalizedTime = 0) { lastState = stateName; }
        public void CrossFade(string stateName, float transitionDuration) { lastState = stateName; }
        public void SetTrigger(string name) { lastTrigger = name; }
        public void SetBool(string name, bool value) { lastTrigger = name + "=" + value; }
    }

    /// <summary>An orthographic camera whose screen pixels are world units, centred on the camera.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 540f;
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float k = Screen.height / 2f / orthographicSize;
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) * k + Screen.width / 2f, (p.y - c.y) * k + Screen.height / 2f, p.z - c.z);
        }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { throw new NotSupportedException("Android only"); }
        public void Call(string methodName, params object[] args) { throw new NotSupportedException("Android only"); }
        public T Call<T>(string methodName, params object[] args) { throw new NotSupportedException("Android only"); }
        public T GetStatic<T>(string fieldName) { throw new NotSupportedException("Android only"); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
