// Stand-in for the Unity community ScaleParticles script: it would scale the particle systems under it by ScaleSize; nothing is drawn here.
using UnityEngine;

public class ScaleParticles : MonoBehaviour
{
    public float ScaleSize = 1f;
}
