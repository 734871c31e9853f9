/*
 * Logs the volume of every TG_SoundManager source, after the sound is muted or enabled again.
 */
using UnityEngine;
using System.Reflection;

public class TG_AudioDebugger : MonoBehaviour
{
	public static TG_AudioDebugger instance;

	void Awake ()
	{
		if (instance != null)
			Destroy (instance);

		instance = this;
	}

	public void DebugAudioStatus ()
	{
		foreach (FieldInfo field in typeof(TG_SoundManager).GetFields ())
		{
			AudioSource source = field.FieldType == typeof(AudioSource) ? (AudioSource)field.GetValue (TG_SoundManager.instance) : null;
			if (source != null)
				Debug.Log ("Audio " + field.Name + " volume " + source.volume);
		}
	}
}
