// Stand-ins for the two image effects of the engine's standard assets that ToggleEffects switches:
// plain behaviours, whose on and off the engine's stand-in prints.
using UnityEngine;

public class GrayscaleEffect : MonoBehaviour {
}

public class NoiseEffect : MonoBehaviour {
}
