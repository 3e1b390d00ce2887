/*
 * Stores a fill value and writes it to the _FillAmount shader property of the fore object's
 * material. The renderer's material instance is fetched on first use and then cached.
 */
using UnityEngine;

public class ak_RpgWarnIndicator : MonoBehaviour
{
    private float mFillAmount = 1f;

    public GameObject fore;

    public Material Material
    {
        get
        {
            if (mat == null) {
                mat = fore.GetComponent<Renderer>().material;
            }
            
            return mat;
        }
    }

    public float FillAmount {
        get {
            return mFillAmount;
        }

        set {
            mFillAmount = value;
            this.Material.SetFloat("_FillAmount", mFillAmount);
        }
    }

    private Material mat;
}
