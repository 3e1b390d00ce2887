/*
 * Exposes Inspector fields for a GameObject, a Transform and a UISprite. It has no behaviour of
 * its own.
 */
using UnityEngine;

public class TestComponentBinder : MonoBehaviour
{
    public GameObject testGo;
    public Transform testTrans;
    public UISprite testSprite;
}
