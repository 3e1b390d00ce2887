/*
 * Turns this object by Rotation and the arrow models' root by SelfRotation each frame, both
 * multiplied by 8 and by RealTime.deltaTime. ShowSelectedArrow shows one arrow model chosen by
 * index.
 */
using UnityEngine;
using jalriNor.Unity;

public class ak_DisplayModels : SingletonScript<ak_DisplayModels>
{
    public Transform BowModel;
    public Transform ArrowModelsRoot;
    public Transform[] ArrowModels;

    public Vector3 Rotation;
    public Vector3 SelfRotation;

    void Update()
    {
        var dt = RealTime.deltaTime;

        var amount = 8 * Rotation * dt;
        this.transform.Rotate(amount.x,amount.y,amount.z);

        if (ArrowModelsRoot!=null)
        {
            amount = 8 * SelfRotation * dt;
            ArrowModelsRoot.Rotate(amount.x, amount.y, amount.z);
        }
        
        
    }

    public void ShowSelectedArrow(int index)
    {
        // Out-of-range indexes are ignored, so whatever model is visible stays visible.
        if (index < 0 || index >= ArrowModels.Length)
        {
            return;
        }
        // All models are hidden first, so this call leaves only the chosen one active.
        HideAllArrowModels();
        ArrowModels[index].gameObject.SetActiveRecursively(true);
    }
    public void HideAllArrowModels()
    {
        for (int i = 0; i < ArrowModels.Length; i++)
        {
            Transform model = ArrowModels[i];
            if (model.gameObject.active)
            {
                model.gameObject.SetActiveRecursively(false);
            }
        }
    }
}
