using UnityEngine;

namespace Player
{
    /// <summary>
    /// What a scene file holds, made in code: objects under a parent, NGUI widgets with their
    /// values, buttons that forward a tap, placeholder clips. Used by every scene builder.
    /// </summary>
    public static class Kit
    {
        public static GameObject Obj(string name, GameObject parent = null, bool active = true)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            if (!active) go.SetActive(false);
            return go;
        }

        public static GameObject Obj(string name, GameObject parent, Vector3 localPosition)
        {
            GameObject go = Obj(name, parent);
            go.transform.localPosition = localPosition;
            return go;
        }

        public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
        {
            return Obj(name, parent, active).AddComponent<T>();
        }

        public static UILabel Label(string name, GameObject parent, string text = "")
        {
            UILabel label = Add<UILabel>(name, parent);
            label.text = text;
            return label;
        }

        public static UISprite Sprite(string name, GameObject parent, string spriteName = "")
        {
            UISprite sprite = Add<UISprite>(name, parent);
            sprite.spriteName = spriteName;
            return sprite;
        }

        /// <summary>A button: a tap sends function to target (NGUI's UIButtonMessage).</summary>
        public static GameObject Button(string name, GameObject parent, GameObject target, string function, string text = null)
        {
            GameObject go = Obj(name, parent);
            go.AddComponent<BoxCollider>();
            UIButtonMessage msg = go.AddComponent<UIButtonMessage>();
            msg.target = target;
            msg.functionName = function;
            if (text != null) Label("Label", go, text);
            return go;
        }

        /// <summary>A button that sends function(value) to target (UISendIntMessageOnClick).</summary>
        public static GameObject IntButton(string name, GameObject parent, GameObject target, string function, int value, string text = null)
        {
            GameObject go = Obj(name, parent);
            go.AddComponent<BoxCollider>();
            UISendIntMessageOnClick msg = go.AddComponent<UISendIntMessageOnClick>();
            msg.target = target;
            msg.functionName = function;
            msg.valueToSend = value;
            if (text != null) Label("Label", go, text);
            return go;
        }

        /// <summary>A placeholder clip: a name and a length, no sound.</summary>
        public static AudioClip Clip(string name, float length = 1f)
        {
            return new AudioClip(name, length);
        }

        public static AudioClip[] Clips(string name, int count, float length = 1f)
        {
            AudioClip[] clips = new AudioClip[count];
            for (int i = 0; i < count; i++) clips[i] = Clip(name + i, length);
            return clips;
        }

        /// <summary>A one-sprite effect prefab that the factory removes after its time.</summary>
        public static GameObject Effect(string name, string spriteObject, string sprite, float time)
        {
            GameObject go = Prefab(name);
            go.AddComponent<TimedFactoryDestruction>().delayTime = time;
            Sprite(spriteObject, go, sprite);
            return go;
        }

        /// <summary>What the player does at start: the boot objects, their first frame (GameManager.Start
        /// loads the settings and starts the managers), then the first screen and its first frames.</summary>
        public static void Boot(System.Action buildBoot, string firstScene)
        {
            Host.Build(buildBoot);
            Host.Frame();
            Host.LoadScene(firstScene);
            Host.Frame();
            Host.Frame();
        }

        /// <summary>An object that belongs to no scene and is only cloned.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            Host.MakePrefab(go);
            return go;
        }
    }
}
