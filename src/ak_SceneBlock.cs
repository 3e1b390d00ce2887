using UnityEngine;

/// <summary>
/// Marks a scene block by its id.
/// </summary>
public class ak_SceneBlock : MonoBehaviour
{
    public string BlockId;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
