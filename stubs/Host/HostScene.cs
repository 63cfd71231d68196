// Stand-in for the Unity player (not part of the game): builds the bare scene objects that Main looks up,
// as the game's scene would hold them, adds Main and runs the first frames.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class HostScene
{
    public static void Build(string prefsFile = null)
    {
        if (prefsFile != null)
        {
            PlayerPrefs.FilePath = prefsFile;
        }
        GameObject camera = new GameObject("Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraMove>();
        camera.transform.position = new Vector3(0, 0, -10);
        GameObject prompt = new GameObject("prompt");
        prompt.AddComponent<Animator>();
        prompt.AddComponent<Image>();
        new GameObject("Canvas").AddComponent<Canvas>();
        new GameObject("skill");
        new GameObject("effect");
        new GameObject("drop");
        new GameObject("instructions").transform.SetParent(new GameObject("pran").transform);
        new GameObject("tagPos");

        // One source for each AudioType and one clip for each Sound, in enum order.
        GameObject audio = new GameObject("Audio");
        AudioControl audioControl = audio.AddComponent<AudioControl>();
        foreach (AudioType type in Enum.GetValues(typeof(AudioType)))
        {
            audioControl.listSource.Add(audio.AddComponent<AudioSource>());
        }
        // The background source loops, as the scene sets it.
        audioControl.listSource[(int)AudioType.EBack].loop = true;
        foreach (Sound sound in Enum.GetValues(typeof(Sound)))
        {
            audioControl.sound.Add(Resources.Load<AudioClip>("audio/" + sound));
        }

        GameObject myApi = new GameObject("MyAPI");
        new GameObject("Pointer").transform.SetParent(myApi.transform);
        myApi.transform.Find("Pointer").gameObject.AddComponent<Canvas>();
        myApi.AddComponent<AndroidAdmobAPI>();
        myApi.AddComponent<MyAPI>();
        myApi.AddComponent<InputManage>();
        myApi.AddComponent<Main>();
        Runner.Frames(2);
    }
}
