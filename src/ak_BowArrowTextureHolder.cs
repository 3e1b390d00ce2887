/*
 * Sends drags on the bow preview texture or the left upgrade area to the preview camera. The
 * camera rotates by the drag, and its idle spin turns toward the last horizontal drag direction.
 */
using UnityEngine;
using jalriNor.Unity;

public class ak_BowArrowTextureHolder : ak_NGUIPrefabHolder
{
    public ak_BowArrowTextureHolder(string prefabName)
        : base(prefabName)
    {
    }

    public override void Init()
    {
        base.Init();
    }
    public override void OnDrag(GameObject go, Vector2 delta)
    {
        base.OnDrag(go, delta);

        var name = go.name;
        switch (name)
        {
            case "bowArrowTexture":
            case "upgrade_left":
                SingletonScript<ak_BowArrowCamera>.Instance.Rotate(delta);
                // Keeps the spin speed but takes its sign from the drag: rightward gives positive,
                // leftward or zero gives negative.
                SingletonScript<ak_BowArrowCamera>.Instance.velocity.y = Mathf.Abs(SingletonScript<ak_BowArrowCamera>.Instance.velocity.y) * (delta.x > 0 ? 1 : -1);
                break;
        }
    }
}
