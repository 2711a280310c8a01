// Stand-in for FMOD for Unity (namespaces FMODUnity and FMOD.Studio), which cannot be had here.
// The emitter keeps each parameter's last value by name, where the host reads it; nothing is heard.
using System.Collections.Generic;
using UnityEngine;

namespace FMODUnity {
	public class StudioEventEmitter : MonoBehaviour {
		public readonly Dictionary<string, float> parameters = new Dictionary<string, float> ();

		public void SetParameter(string name, float value){
			parameters [name] = value;
		}
	}
}

namespace FMOD.Studio {
	public struct EventInstance {
	}

	public struct ParameterInstance {
	}
}
