// Stand-in for Unity's audio (plain: an audible Play prints "[audio] <clip name>"), scenes
// (LoadScene at the frame's end, then sceneLoaded), WWW (a real HTTP post; the frame waits for its answer) and
// AndroidJavaClass (the static methods of the C# class with that full name, in stubs/Plugins).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
        public AudioMixerGroup parent;
        /// <summary>The exposed parameter that holds this group's volume in dB.</summary>
        public string volumeParameter;
    }

    /// <summary>Exposed parameters in dB; a group at -80 dB or below, or under one, is silent.</summary>
    public class AudioMixer : Object
    {
        Dictionary<string, float> values = new Dictionary<string, float>();
        List<AudioMixerGroup> groups = new List<AudioMixerGroup>();

        /// <summary>Builds a group as Unity's mixer editor would.</summary>
        public AudioMixerGroup AddGroup(string groupName, string exposedVolumeParameter, AudioMixerGroup parentGroup = null)
        {
            var g = new AudioMixerGroup { name = groupName, audioMixer = this, parent = parentGroup, volumeParameter = exposedVolumeParameter };
            groups.Add(g);
            values[exposedVolumeParameter] = 0f;
            return g;
        }

        public bool SetFloat(string name, float value)
        {
            if (!values.ContainsKey(name)) return false;
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }

        internal bool Audible(AudioMixerGroup group)
        {
            for (AudioMixerGroup g = group; g != null; g = g.parent)
            {
                float v;
                if (values.TryGetValue(g.volumeParameter, out v) && v <= -80f) return false;
            }
            return true;
        }
    }
}

namespace UnityEngine
{
    using UnityEngine.Audio;

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;
        public float spatialBlend;
        public AudioMixerGroup outputAudioMixerGroup;
        [NonSerialized] float startedAt = -1;

        bool Audible(AudioClip c)
        {
            return c != null && enabled && gameObject.activeInHierarchy && !mute && volume > 0 && AudioListener.volume > 0
                && (outputAudioMixerGroup == null || outputAudioMixerGroup.audioMixer.Audible(outputAudioMixerGroup));
        }

        public bool isPlaying
        {
            get { return startedAt >= 0 && clip != null && (loop || Time.realtimeSinceStartup < startedAt + clip.length); }
        }

        public void Play()
        {
            startedAt = Time.realtimeSinceStartup;
            if (Audible(clip)) Debug.Log("[audio] " + clip.name);
        }

        public void Stop() { startedAt = -1; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;

        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static void Reset()
        {
            sceneLoaded = null;
            active = new Scene { name = "Main" };
        }

        /// <summary>At the frame's end the scene's objects go, except those kept; then sceneLoaded.</summary>
        public static void LoadScene(string sceneName) { Engine.RequestSceneLoad(sceneName); }

        internal static void Loaded(string sceneName)
        {
            active = new Scene { name = sceneName };
            if (sceneLoaded != null) sceneLoaded(active, LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    /// <summary>Posts its form over HTTP and waits for the answer (or the failure) before going on,
    /// so that no post is lost when the run goes faster than the network or ends right after.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;

        public string url { get; private set; }
        public string text { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return task.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }

        public WWW(string url)
        {
            this.url = url;
            (task = Send(() => client.GetAsync(url))).Wait();
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            (task = Send(() => client.PostAsync(url, new FormUrlEncodedContent(form.fields)))).Wait();
        }

        async Task Send(Func<Task<HttpResponseMessage>> request)
        {
            try
            {
                using (HttpResponseMessage response = await request().ConfigureAwait(false))
                {
                    text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) error = ((int)response.StatusCode) + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public void Dispose() { }
    }

    /// <summary>Calls the static methods of the C# class whose full name is the Java class's name.</summary>
    public class AndroidJavaClass : IDisposable
    {
        readonly Type type;

        public AndroidJavaClass(string className)
        {
            type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null)
                ?? Type.GetType(className + ", Plugins");
            if (type == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
        }

        MethodInfo Method(string name)
        {
            MethodInfo m = type.GetMethod(name, BindingFlags.Static | BindingFlags.Public);
            if (m == null) throw new Exception("java.lang.NoSuchMethodError: no static method \"" + name + "\"");
            return m;
        }

        public void CallStatic(string methodName, params object[] args) { Method(methodName).Invoke(null, args); }

        public T CallStatic<T>(string methodName, params object[] args) { return (T)Method(methodName).Invoke(null, args); }

        public void Dispose() { }
    }
}
