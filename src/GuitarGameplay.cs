using UnityEngine;

/// <summary>
/// The guitar's gameplay in the gameplay scene; PauseMenu only holds a reference to it.
/// </summary>
public class GuitarGameplay : MonoBehaviour {

}
