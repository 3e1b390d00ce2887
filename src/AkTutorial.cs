using System;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Unity;

/// <summary>
/// A tutorial step on the AkTutorialManager overlay. Copies of the controls it points at sit on the
/// overlay, above the mask, and send their clicks to OnClick; they go when the step ends.
/// </summary>
public abstract class AkTutorial : TutorialBase
{
    public Action callback;

    private List<GameObject> copies = new List<GameObject>();

    protected override void onStart()
    {
    }

    protected override void onEnd()
    {
        for (int i = 0; i < copies.Count; i++)
        {
            UnityEngine.Object.Destroy(copies[i]);
        }
        copies.Clear();
        if (callback != null)
        {
            callback();
        }
    }

    public GameObject copy(GameObject go)
    {
        GameObject clone = UnityEngine.Object.Instantiate(go) as GameObject;
        clone.name = go.name;
        clone.transform.parent = SingletonScript<AkTutorialManager>.Instance.panel;
        clone.transform.position = go.transform.position;
        clone.transform.localScale = go.transform.localScale;
        foreach (NGUIClick click in clone.GetComponentsInChildren<NGUIClick>())
        {
            click.ClearListener();
            click.onClick += OnClick;
        }
        copies.Add(clone);
        return clone;
    }

    public T GetState<T>() where T : ak_NGUIState
    {
        return SingletonScript<ak_NGUIManager>.Instance.GetState<T>();
    }

    public virtual void OnClick(GameObject go, object obj)
    {
    }
}
